// Stand-in for the Auth Manager SDK (the sign-in service), which cannot be had here:
// the types that its callers name.
using System;

namespace Citrix.DeliveryServices.Clients.AuthManager
{
    public enum AuthenticationResult
    {
        Success = 0,
        InternalError
    }

    [Flags]
    public enum AuthenticationFlags
    {
        None = 0
    }

    public enum LogonStatus
    {
        NotLoggedOn,
        PartiallyLoggedOn,
        FullyLoggedOn
    }

    public enum ConnectionResult
    {
        NullObject = 1,
        NotInitialized,
        IpcFailure = 65528
    }

    public enum WindowStatus
    {
        ShowWindow
    }

    public enum HttpFailureReason
    {
        ConnectionFailed
    }

    public interface IAMHttpRequest
    {
    }

    public delegate void UIStatusChangeDelegate(object sender, UIStatusEventArgs eventargs);

    public class UIStatusEventArgs : EventArgs
    {
        public UIStatusEventArgs(WindowStatus status, IntPtr windowHandle)
        {
            Status = status;
            WindowHandle = windowHandle;
        }

        public WindowStatus Status { get; private set; }
        public IntPtr WindowHandle { get; private set; }
    }

    public class ConnectionException : Exception
    {
        public ConnectionException(ConnectionResult reasonForFailure, Exception innerException)
            : base("Auth Manager connection failed: " + reasonForFailure, innerException)
        {
            ReasonForFailure = reasonForFailure;
        }

        public ConnectionResult ReasonForFailure { get; private set; }
    }

    /// <summary>Named by PassthroughClientHelper's using alias; no member of it is used.</summary>
    public class Advapi32
    {
    }
}
