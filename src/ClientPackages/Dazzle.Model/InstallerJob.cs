using System;
using System.Collections.Generic;

namespace Dazzle.Model
{
    /// <summary>
    /// Job for installer (subscription/unsubscription).
    /// </summary>
    /// <remarks>
    /// Copied from EE
    /// </remarks>
    public class InstallerJob
    {
        // Common for both subscription and unsubscription.
        public bool IsInitialSubscribe;
        public string ProgramName;
        public string ProgramDescription;
        public IIcon ProgramIcon;
        public string CtxId;
        public string DisplayOrder;
        public string Publisher;
        public IList<string> ClientTypes;
        public string IDForICALaunch;
        public string IDForRadeLaunch;
        public string ContentAddress;
        public string ContentSSOAddress;
        public IResource Resource;
        public string AddRemoveProgramsRegistryKey;
        public bool StartVPN;
        public string StorefrontAddress;
        public bool Vprefer;

        // Back up info entries in registry for uninstaller.
        public string regLauncherKey;
        public string regLauncherValue;

        public string LauncherProgram;

        public bool CreateUninstallEntry = true;

        // Items may be added to the list later on, so cannot use auto property.
        public IList<FileType> FileTypes = new List<FileType>();
        public StartMenuEntry StartMenuEntry = new StartMenuEntry();
        public IList<string> LauncherProgramArgs = new List<string>();
        public IList<string> FilesToUninstall = new List<string>();
        public IList<System.Collections.Generic.KeyValuePair<string, object>> RegPropertiesToAdd = new List<System.Collections.Generic.KeyValuePair<string, object>>();

        // Only for subscription.
        public System.Action OnComplete;

        public override string ToString() => CtxId;

        public enum Status
        {
            Cancel,
            Error,
            Installed_NoDownload,
            Installed_DownloadRequired,
            LaunchNotInstall,
            NotApplicable
        }
    }
}
