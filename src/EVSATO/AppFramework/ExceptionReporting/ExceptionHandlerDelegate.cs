/*
 * Callback given an exception; it returns true when it handled it.
 */
using System;

namespace EVSATO.AppFramework.ExceptionReporting
{
    public delegate bool ExceptionHandlerDelegate(Exception exception);

}
