using System;

namespace EVSATO.akkOmi
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            App.Instance.Run(args);
        }
    }
}
