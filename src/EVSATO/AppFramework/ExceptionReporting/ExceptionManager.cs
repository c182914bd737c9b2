using System;
using System.Collections;
using System.Collections.Generic;


namespace EVSATO.AppFramework.ExceptionReporting
{
    /// <summary>
    /// Single shared instance that routes unhandled exceptions to handlers registered by exact
    /// exception type.
    /// </summary>
    public class ExceptionManager
    {
        private static ExceptionManager _instance = new ExceptionManager();
        private ExceptionManager()
        {
            // Handlers are created once and kept in fields, so the same delegate instances are the
            // ones attached to the events.
            _CurrentDomain_UnhandledException_Handler = new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            _Application_ThreadException_Handler = new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            _Application_Idle_Handler = new EventHandler(Application_Idle);
        }

        public static ExceptionManager Instance
        {
            get
            {
                return _instance;
            }

        }

        System.UnhandledExceptionEventHandler _CurrentDomain_UnhandledException_Handler;
        System.Threading.ThreadExceptionEventHandler _Application_ThreadException_Handler;
        System.EventHandler _Application_Idle_Handler;
        bool _isAppIdleWiredUp = false;

        Hashtable _exceptionHandlers = new Hashtable();





        /// <summary>SetupExceptionHandlers sets up the Exception Handlers for a Windows client application. It must be called from the beginning
        /// of the main method to register the exception handling of unmanaged and managed code.
        /// </summary>
        public void SetupExceptionHandlers()
        {
            //set up exception handling for non-UI exceptions
            System.AppDomain.CurrentDomain.UnhandledException += _CurrentDomain_UnhandledException_Handler;

            //set up exception handling for UI exceptions for windows applications
            System.Windows.Forms.Application.ThreadException += _Application_ThreadException_Handler;
        }

        public void RegisterTemporaryExceptionHandler(Type exceptionType, ExceptionHandlerDelegate handler)
        {
            // One handler per exception type. Registering again replaces the previous handler.
            _exceptionHandlers[exceptionType] = handler;
        }

        public void UnRegisterTemporaryExceptionHandler(Type exceptionType)
        {
            _exceptionHandlers.Remove(exceptionType);
        }

        public void DisplayException(Exception excp)
        {
            System.Windows.Forms.MessageBox.Show(excp.Message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        public static void DisplayFeedbackForm()
        {
        }

        private void HandleException(Exception excp)
        {
            bool wasHandled = false;
            foreach (Type type in _exceptionHandlers.Keys)
            {
                // Exact type match only. An exception derived from a registered type does not
                // reach that type's handler.
                if (type == excp.GetType())
                {
                    ExceptionHandlerDelegate del = (ExceptionHandlerDelegate)(_exceptionHandlers[type]);
                    // A handler returns true to mark the exception handled. False falls through to
                    // DisplayException.
                    wasHandled = del(excp);
                }
            }
            if (!wasHandled)
            {
                DisplayException(excp);
            }
        }

        /// <summary>All exceptions originating from UI controls are thrown by Application.Run method so we can catch them in this event handler.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Exception Info</param>
        private void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            HandleException(e.Exception);
        }

        /// <summary>Unhandled exceptions from non-GUI threads are thrown by AppDomain.UnhandledException so we need to
        /// catch them in the following event handler.
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Exception Info</param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject can be something other than an Exception when non-CLR code throws.
            // It is wrapped so handlers always receive an Exception.
            if (e.ExceptionObject is Exception)
            {
                HandleException((Exception)e.ExceptionObject);
            }
            else
            {
                HandleException(new ApplicationException("NON CLR Exception"));
            }
        }

        private void Application_Idle(object sender, EventArgs e)
        {
        }


    }
}
