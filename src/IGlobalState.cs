using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Dazzle.Model {
    public interface IGlobalState : INotifyPropertyChanged, IDisposable {
        ObservableCollection<IProvider> Providers { get; }
        ObservableCollection<IResource> Resources { get; }

        bool DownloadPaused { get; }
        bool HasDownloads { get; }

        RefreshInProgress IsRefreshInProgress { get; }

        bool Busy { get; }
        bool Initializing { get; }

        bool SecondaryDialogOpen { get; set; }
        UIState CurrentUiState { get; }
        IDispatcher Dispatcher { get; }
        IProgressInfo GlobalProgress { get; set; }

        string InitialSearch { get; }
        bool StartInStore { get; }

        /// <summary>
        /// If set to false, mandatory updates will raise UI dialog.
        /// </summary>
        bool AllowUIPrompts { get; }

        IProvider GetProviderById(string pid);
        IResource GetResourceById(string rid);

        IList<IResource> GetResourcesSubscribedButRemovedFromProvider();
        IList<IResource> GetResourcesWithUpdatesAvailable();
        IEnumerable<IResource> GetSyncableResourcesExceptRevoked();
        IList<IResource> GetApprovedResources();
        IList<IResource> GetDeniedResources();
        IList<IResource> GetRevokedResources();

        IList<IResource> InformedUpdates { get; }
        IList<IResource> InformedApprovals { get; }
        IList<IResource> InformedDenied { get; }
        IList<IResource> InformedDeletedOrRevoked { get; }

        bool HasPrimaryAccount { get; set; }
        bool IsPrimaryAccountLoggedOn { get; set; }
        bool IsAtLeastOneAccountLoggedOn { get; set; }
        string PrimaryStoreName { get; set; }
        string LoggedOnUser { get; set; }

        /// <summary>
        /// Returns helper object for Passthrough and Zerocage case.
        /// Classes should take action in respective functions based on the bool value returned by IsPassthroughClient.
        /// This object is created and set from CmdLine arguments
        /// </summary>
        IPassthroughClientHelper PassthroughHelper { get; set; }
        IProvider CurrentProvider { get; }

        bool EditStoreDialogClosed { get; }

    }
}
