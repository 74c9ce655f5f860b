using System;
using System.Collections.Generic;
using Citrix.DeliveryServices.Clients.AuthManager;

namespace Dazzle.Model.Authentication {
    /// <summary>
    /// An Auth Manager request context: what a HTTP request to a store needs from the sign-in service.
    /// </summary>
    public interface IAuthRequestContext : IDisposable {
        string[] GetHeaders();
        string GetTranslatedUrl();
        AuthenticationResult Prepare();
        void ReportHttpResponse(uint responseStatus, IEnumerable<string> headers);
        void ReportHttpFailure(HttpFailureReason failReason);
        void SetReferenceUrl(string referenceurl);
    }
}
