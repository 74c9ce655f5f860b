using System;
using Advapi32 = Citrix.DeliveryServices.Clients.AuthManager.Advapi32;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Text;
using Dazzle.Logger;

namespace Dazzle.Model
{
    public class PassthroughClientHelper : IPassthroughClientHelper
    {
        private string _publishedName;

        public string PublishedAppName => _publishedName;

        public bool IsPassthroughClient => !string.IsNullOrEmpty(_publishedName);

        public PassthroughClientHelper()
        {
            // The session lookup runs once, so the published name is fixed for the helper's
            // lifetime.
            initPassthroughStatus();
        }

        /// <summary>
        /// Any failure here is logged and leaves _publishedName null, so the helper then reports a
        /// non-passthrough client.
        /// </summary>
        private void initPassthroughStatus()
        {
            try
            {
                uint currentProcessId = Native.GetCurrentProcessId();
                uint sessionId;
                Native.ProcessIdToSessionId(currentProcessId, out sessionId);
                // For example, session 2 reads Software\Citrix\Ica\Session\2\Connection.
                string subKeyName = string.Format(@"Software\Citrix\Ica\Session\{0}\Connection", sessionId);
                using (RegistryKey subKey = Registry.LocalMachine.OpenSubKey(subKeyName))
                {
                    if (subKey != null)
                    {
                        // A value that is not a string throws on the cast and is caught below.
                        _publishedName = (string)subKey.GetValue("PublishedName", null);
                    }
                    else
                    {
                        // W1-34464 64-bit only registry key
                        _publishedName = RegistryWOW6432.GetRegKey64(RegHive.HKEY_LOCAL_MACHINE, subKeyName, "PublishedName");
                    }

                    if (_publishedName != null && _publishedName.Length > 0)
                    {
                        Tracer.PassthroughClient.Trace("Currently running in a passthrough session.  Name is: {0}", _publishedName);
                    }
                }
            }
            catch (Exception e)
            {
                Tracer.PassthroughClient.Error(e, "Failed to check if running in passthrough session.");
            }
        }

        public bool IsConnectionToResourceAllowed(IResource resource)
        {
            if (!this.IsPassthroughClient)
                return true;

            // The match is a suffix test on RID, not an equality test.
            if (resource.RID != null && resource.RID.EndsWith(_publishedName))
            {
                // If served by an RDP client VDA, attempting to connect to the currently-running 
                // desktop will do no good.
                // fixes support case #70803
                Tracer.PassthroughClient.Trace("Resource: {0} corresponds to the published desktop that is currently running, and is not allowed.", resource.FriendlyName);
                return false;
            }

            return true;
        }

        public bool IsAppLaunchAllowed(string appName)
        {
            if (!this.IsPassthroughClient)
                return true;

            // Exact, case-sensitive comparison against the published name.
            if (string.Equals(appName, _publishedName))
            {
                // If served by an RDP client VDA, attempting to launch the currently-running 
                // desktop will do no good.
                Tracer.PassthroughClient.Trace("App: {0} corresponds to the published desktop that is currently running, and is not allowed.", appName);
                return false;
            }

            return true;
        }

        public static class RegHive
        {
            public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
            public static UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001u);
        }


        /// <summary>
        /// The Win32 RegOpenKeyEx API by default opens the 32-bit registry for our 32-bit app
        /// There is a flag to allow 32-bit apps on 64-bit OS to open the 64-bit registry
        /// </summary>
        /// <remarks>
        /// From http://msdn.microsoft.com/en-us/library/ms724897(v=VS.85).aspx: "We strongly recommend rewriting 
        /// applications to use the native registry on 64-bit platform."  Also, "Sharing registry information 
        /// between 32-bit and 64-bit applications can lead to errors that are difficult to diagnose. 
        /// Microsoft recommends against this kind of sharing."
        /// </remarks>
        public static class RegistryWOW6432
        {
            [DllImport("Advapi32.dll")]
            static extern uint RegOpenKeyEx(UIntPtr hKey, string lpSubKey, uint ulOptions,
                int samDesired, out int phkResult);

            [DllImport("Advapi32.dll")]
            static extern uint RegCloseKey(int hKey);

            [DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx")]
            public static extern int RegQueryValueEx(
                int hKey, string lpValueName, int lpReserved, ref uint lpType, StringBuilder lpData, ref uint lpcbData);

            /// <summary>
            /// The WOW64_64Key flag makes a 32-bit process read the 64-bit registry view.
            /// </summary>
            public static string GetRegKey64(UIntPtr inHive, string inKeyName, string inPropertyName)
            {
                return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_64Key, inPropertyName);
            }

            public static string GetRegKey32(UIntPtr inHive, string inKeyName, string inPropertyName)
            {
                return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_32Key, inPropertyName);
            }

            public static string GetRegKey64(UIntPtr inHive, string inKeyName, RegSAM in32or64key, string inPropertyName)
            {
                int hkResult = 0;                               // handle to registry key

                try
                {
                    // Any nonzero status means the key could not be opened, and null is returned.
                    uint lResult = RegOpenKeyEx(inHive, inKeyName, 0, (int)RegSAM.QueryValue | (int)in32or64key, out hkResult);
                    if (lResult != 0)
                    {
                        return null;
                    }

                    uint lpType = 0;
                    uint lpcbData = 1024;                          // Ensure buffer is big enough fro max reg value
                    StringBuilder lpData = new StringBuilder(1024);
                    // The query status is not checked, so a missing value yields an empty string
                    // rather than null; IsPassthroughClient treats both as no published name.
                    RegQueryValueEx(hkResult, inPropertyName, 0, ref lpType, lpData, ref lpcbData);
                    return lpData.ToString();
                }
                finally
                {
                    // hkResult stays zero when the open fails, so only an opened handle is closed.
                    if (hkResult != 0)
                        RegCloseKey(hkResult);
                }
            }
        }

        public enum RegSAM
        {
            QueryValue = 0x00000001,
            SetValue = 0x00000002,
            CreateSubKey = 0x00000004,
            EnumerateSubKeys = 0x00000008,
            Notify = 0x00000010,
            CreateLink = 0x00000020,
            WOW64_32Key = 0x00000200,
            WOW64_64Key = 0x00000100,
            /// <summary>
            /// This is the two view flags combined: 0x100 | 0x200 = 0x300.
            /// </summary>
            WOW64_Res = 0x00000300,
            Read = 0x00020019,
            Write = 0x00020006,
            Execute = 0x00020019,
            AllAccess = 0x000f003F
        }

        private static class Native
        {
            [DllImport("kernel32.dll")]
            public static extern uint GetCurrentProcessId();

            [DllImport("kernel32.dll")]
            public static extern bool ProcessIdToSessionId(uint dwProcessId, out uint pSessionId);
        }

    }
}
