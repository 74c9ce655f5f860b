using System;
using Microsoft.Win32;

namespace Dazzle.Model {
    /// <summary>Settings that affect one or more providers.</summary>
    public interface IProviderSettings {

#region General UI Related Settings
        bool UseCategoryAsStartMenuPath { get; }
        bool UseCategoryAsDesktopPath { get; }
        bool UseDifferentPathsforStartmenuAndDesktop { get; }
        bool UseLegacyIconForFTA { get; }
        string StartMenuRootUnderPrograms { get; }
        string DesktopRoot { get; }
        bool PutShortcutsInStartMenu { get; }
        bool PutShortcutsOnDesktop { get; }
        string DesktopNameFormatString { get; }// Needs a string like "%1 on 2" where %1 will be substituted by the actual desktopname
        string StartMenuNameFormatString { get; }
#endregion

        /// <summary>When true, it stops displaying UI if refresh results in removal of a provider or removal of attributes like SupportSubscription or EnabledByAdmin.</summary>
        bool SilentlyUninstallRemovedResources { get; }

        /// <summary>When true, it does not display UI if an unsubscribed application was found on resource refresh and silently installs it.</summary>
        bool AutoInstallSubscribedApps { get; }

        bool DontWarnOfRemovedResources { get; }
        bool DontCreateAddRemoveEntry { get; }
        bool AutoReinstallModifiedApps { get; }
        bool AutoRemoveUnsubscribedApps { get; }
        bool UseLegacyStore { get; }

        bool IsMandatory { get; set; } //When set to true, mandatory resources will be created hiding add/remove option.
        bool TreatAsMandatory { get; }

        bool UnsubscribeOnUninstall { get; }

        bool EnableStartMenuFolder { get; }

        /// <summary>
        /// Launch timeout.
        /// </summary>
        /// <remarks>
        /// This time span can be read from the store provider settings file.
        /// </remarks>
        TimeSpan LaunchTimeout { get; }

        bool ConnectionLeasingEnabled { get; }
    }
}
