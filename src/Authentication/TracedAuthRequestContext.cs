using System;
using System.Collections.Generic;
using System.Linq;
using Citrix.DeliveryServices.Clients.AuthManager;
using Dazzle.Logger;
using Dazzle.BaseClassLibrary.Collections.Generic;

namespace Dazzle.Model.Authentication {
    /// <summary>
    /// This class is a wrapper for the RequestContext class (from AuthManager) and can only be obtained from AuthManager.CreateRequestContext (in the Connection class).
    /// This class can also be used to log all exceptions, trace problem sources etc.
    /// Callers should not hold any locks while calling the methods of this class.
    /// </summary>
    public sealed class TracedAuthRequestContext : IAuthRequestContext {
        private readonly RequestContext authRequestContext;

        public TracedAuthRequestContext(RequestContext authRequestContext) {
            this.authRequestContext = authRequestContext;
        }

        /// <summary>
        /// Disposes the TracedAuthRequestContext and the traced AuthManager RequestContext object.
        /// </summary>
        public void Dispose() {
            try {
                Tracer.AuthMan.Trace("Disposing AuthManager request context...");

                authRequestContext.Dispose();

                Tracer.AuthMan.Trace(TraceKind.Information, "Disposed AuthManager request context.");
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("Dispose threw an exception: {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Calls AuthManager's RequestContext or traced AuthRequestContext GetHeaders() method.
        /// </summary>
        /// <returns>HTTP cookies from AuthManager to be included in HTTP calls.</returns>
        public string[] GetHeaders() {
            try {
                Tracer.AuthMan.Trace(TraceKind.Information, "Getting headers from AuthManager request context...");

                var headers = authRequestContext.GetHeaders();
                if(Tracer.AuthMan.IsEnabled(TraceKind.CodeFlow))
                    Tracer.AuthMan.Trace(TraceKind.CodeFlow, "Got headers: {0}", headers != null ? (headers.Any() ? string.Join("; ", headers) : "<empty>") : "<null>");
                else
                    Tracer.AuthMan.Trace("Got {0} header(s) from AuthManager.", headers != null ? headers.Count() : 0);

                return headers;
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("GetHeaders threw an exception: {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Calls AuthManager's RequestContext or traced AuthRequestContext GetTranslatedUrl() method.
        /// </summary>
        /// <returns>Translated Url from AuthManager.</returns>
        public string GetTranslatedUrl() {
            try {
                Tracer.AuthMan.Trace(TraceKind.Information, "Getting translated url from AuthManager request context...");

                var translatedUrl = authRequestContext.GetTranslatedUrl();

                Tracer.AuthMan.Trace(TraceKind.InternalTrace, "Got translated url from AuthManager: {0}", translatedUrl);

                return translatedUrl;
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("GetTranslatedUrl threw an exception: {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Prepares the AuthManager request context for use.  Applies all necessary cookies to it.
        /// </summary>
        /// <returns>Returns Credential Check (used for authentication, etc.)</returns>
        public AuthenticationResult Prepare() {
            try {
                Tracer.AuthMan.Trace(TraceKind.Information, "Preparing AuthManager request context...");

                var result = authRequestContext.Prepare2();

                Tracer.AuthMan.Trace(TraceKind.InternalTrace, "Prepared AuthManager request context with result: {0}", result);

                return result;
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("Prepare threw an exception: {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Reports the HttpResponse request to AuthManager.
        /// </summary>
        /// <param name="responseStatus">Response status indicates whether or not connecting to the url from the response was successful or not.</param>
        /// <param name="headers">Contains all the response headers.</param>
        public void ReportHttpResponse(uint responseStatus, IEnumerable<string> headers) {
            try {
                Tracer.AuthMan.Trace(TraceKind.Information, "Reporting AuthManager http response with headers... {0} and response status = {1}", headers != null ? (headers.Any() ? headers.StringJoin("; ") : "<empty>") : "<null>", responseStatus);

                authRequestContext.ReportHttpResponse(responseStatus, headers);
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("ReportHttpResponse threw an exception: {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Reports the HttpFailure to AuthManager.
        /// </summary>
        /// <param name="failReason">The HttpFailure reason.</param>
        public void ReportHttpFailure(HttpFailureReason failReason) {
            try {
                Tracer.AuthMan.Trace(TraceKind.Information, "Reporting AuthManager failure...");

                authRequestContext.ReportHttpFailure(failReason);
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("ReportHttpFailure threw an exception: {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Sets the ReferenceUrl to use for CAS authentication.
        /// </summary>
        /// <param name="referenceurl">Uses the reference url to get claim token from cas using realm endpoint</param>
        public void SetReferenceUrl(string referenceurl)
        {
            try {
                Tracer.AuthMan.Trace(TraceKind.Information, "AuthManager begin SetReferenceUrl to url '{0}'", referenceurl);
                authRequestContext.SetReferenceUrl(referenceurl);
                Tracer.AuthMan.Trace(TraceKind.InternalTrace, "AuthManager end SetReferenceUrl ");
            }
            catch (Exception exception) {
                Tracer.AuthMan.Trace("SetReferenceUrl threw an exception: {0} (ignore for keynote)", exception.Message);
                throw;
            }
        }
    }
}
