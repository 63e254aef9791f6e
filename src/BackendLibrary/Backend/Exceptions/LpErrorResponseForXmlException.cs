/*
 * Raised for an XML-related error response; it holds only the message and inner exception passed
 * to Exception.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpErrorResponseForXmlException : Exception
    {
        public LpErrorResponseForXmlException() { }

        public LpErrorResponseForXmlException(string message) : base(message) { }

        public LpErrorResponseForXmlException(string message, Exception innerException) : base(message, innerException) { }
    }
}
