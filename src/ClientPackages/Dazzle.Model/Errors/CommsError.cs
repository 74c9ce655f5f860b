/*
 * Exception for communication failures that keeps the object that raised it, a credentials failure
 * kind, and flags for certificate errors and for showing a could-not-contact-store message. The
 * shorter constructors chain, directly or through one another, into the four-argument one, and
 * each then sets at most one extra property. UpdateCredentialsAndRetry and WasCancelled are
 * derived from the credentials failure kind.
 */
using System;

namespace Dazzle.Model
{
    public class CommsError : Exception
    {
        /// <summary>
        /// Only the five-argument constructor sets this; every other constructor leaves it false.
        /// </summary>
        public bool ShowAsCouldNotContactStore { get; private set; }
        /// <summary>
        /// Stored as a plain object; Site exposes it only when it implements IProvider.
        /// </summary>
        private readonly object site;

        /// <summary>
        /// Calls the base directly instead of chaining, so it repeats the four-argument
        /// constructor's assignments itself.
        /// </summary>
        public CommsError(object site, string msg, CredentialsFailure credsProblem, Exception innerException, bool showAsCouldNotContactStore)
            : base(msg, innerException)
        {
            this.site = site;
            this.CredentialsProblem = credsProblem;
            this.ShowAsCouldNotContactStore = showAsCouldNotContactStore;
        }

        public CommsError(object site, string msg, CredentialsFailure credsProblem, Exception innerException)
            : base(msg, innerException)
        {
            this.site = site;
            this.CredentialsProblem = credsProblem;
        }

        public CommsError(object site, string msg)
            : this(site, msg, CredentialsFailure.None, (Exception)null)
        { }

        /// <summary>
        /// This constructor is required for compatibility with EE, where ErrorId is
        /// passed into the constructor instead of Message.
        /// </summary>
        public CommsError(object site, string msg, string errorId)
            : this(site, msg, CredentialsFailure.None, (Exception)null)
        {
            this.ErrorId = errorId;
        }

        public CommsError(object site, string msg, CredentialsFailure credentialsFailure)
            : this(site, msg, credentialsFailure, (Exception)null)
        { }
        public CommsError(object site, string msg, Exception innerException)
            : this(site, msg, CredentialsFailure.None, innerException)
        { }
        /// <summary>
        /// Chains with CredentialsFailure.None, so this kind of error never asks for updated
        /// credentials.
        /// </summary>
        public CommsError(object site, string msg, bool wasCertificateError)
            : this(site, msg)
        {
            this.WasCertificateError = wasCertificateError;
        }

        public CommsError(object site, string errMsg,CredentialsFailure credentialsFailure, ErrorType errType)
            : this(site, errMsg, credentialsFailure)
        {
            this.FailureType = errType;
        }
        
        public IProvider Site
        {
            get
            {
                return site is IProvider
                    ? (IProvider)site
                    : null;
            }
        }

        public CredentialsFailure CredentialsProblem
        {
            get;
            private set;
        }

        public ErrorType FailureType
        {
            get;
            set;
        }

        public bool UpdateCredentialsAndRetry
        {
            // False for None and Cancelled, true for every other failure kind; Cancelled instead
            // makes WasCancelled true.
            get { return this.CredentialsProblem != CredentialsFailure.None && this.CredentialsProblem != CredentialsFailure.Cancelled; }
        }

        public bool WasCancelled
        {
            get { return this.CredentialsProblem == CredentialsFailure.Cancelled; }
        }

        public bool WasCertificateError { get; private set; }

        public string ErrorId { get; private set; }
    }
}
