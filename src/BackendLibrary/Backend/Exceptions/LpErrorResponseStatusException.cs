/*
 * Carries an HTTP status code for an error response; only the code constructor sets Code, while
 * the message constructors leave it at its default value.
 */
using System;
using System.Net;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpErrorResponseStatusException : Exception
    {
        public HttpStatusCode Code { get; }

        public LpErrorResponseStatusException(HttpStatusCode code) : base()
        {
            Code = code;
        }

        public LpErrorResponseStatusException(string message) : base(message) { }

        public LpErrorResponseStatusException(string message, Exception innerException) : base(message, innerException) { }
    }
}
