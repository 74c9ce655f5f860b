/*
 * Exception that carries the AuthenticationResult that caused it, so callers can branch on the
 * result instead of parsing the message.
 */
using System;
using Citrix.DeliveryServices.Clients.AuthManager;

namespace Dazzle.Model.Authentication
{
    public class DSAuthException : Exception
    {
        public AuthenticationResult AuthenticationResult { get; private set; }
        public DSAuthException(AuthenticationResult authenticationResult)
            : base("Authentication result is " + authenticationResult)
        {
            AuthenticationResult = authenticationResult;
        }

        /// <summary>
        /// The message embeds the inner exception's message, and the inner exception itself is
        /// kept.
        /// </summary>
        public DSAuthException(AuthenticationResult authenticationResult, Exception innerException)
            : base("Exception during authentication: " + innerException.Message, innerException)
        {
            AuthenticationResult = authenticationResult;
        }
    }
}
