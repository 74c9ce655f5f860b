/*
 * Declares what the client calls on the sign-in service: making request contexts and HTTP
 * requests, logging off one service URL or all of them, and clearing credentials.
 */
using System;
using Citrix.DeliveryServices.Clients.AuthManager;

namespace Dazzle.Model.Authentication {
    /// <summary>
    /// A connection to the Auth Manager (the sign-in service), as the client uses it.
    /// </summary>
    public interface IAuthManagerConnection : IDisposable {
        event UIStatusChangeDelegate StatusChanged;

        void CancelAllCalls();
        IAMHttpRequest CreateAMHttpRequest();
        IAuthRequestContext CreateRequestContext(string url, string displayName, AuthenticationFlags authenticationFlags);
        void ClearAllCredentials();
        void LogOff();
        void LogOffAuthService(string authTokenServiceUrl);
        bool IsLoggedOnToAuthService(string authTokenServiceUrl);
        /// <summary>
        /// The trampoline URL comes back through the ref parameter, and the return value carries
        /// the AuthenticationResult.
        /// </summary>
        AuthenticationResult GenerateTrampolineUrl(string serviceUrl, AuthenticationFlags authenticationFlags, string optionalReferenceUrl, ref string outTrampolineUrl);
        void SetClientWindow(IntPtr windowHandle);
    }
}
