/*
 * Exception type for errors raised while reading CSV data, carrying only a message.
 */
using System;

namespace EVSATO.AppFramework.Data
{
    public class CSVReaderException : System.ApplicationException
    {

        #region constructors
        public CSVReaderException(string message)
            : base(message)
        {
        }

        #endregion constructors

    }
}
