using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.Win32;

namespace Dazzle.Model {
    /// <summary>A provider that knows how to enumerate resources.</summary>
    public interface IProvider : INotifyPropertyChanged, IDisposable, IDbDump {
        string ID { get; }
        IProviderSettings Settings { get; }
        IProviderFactory Factory { get; }

        string FriendlyName { get; set; }
        string Description { get; set; }
        string ConfigURL { get; set; }
        string ServiceRecordId { get; set; }

        string UserName { get; set; }

        double LastLoginTimeForCloud{ get; set; }

        /// <summary>
        /// Can only be set from Window thread using Invoke
        /// </summary>
        bool Enabled { get; }
        bool MayChangeNameOrConfig { get; }
        bool SupportsSubscription { get; }
        bool LastEnemerationWasPartial { get; }

        StoreType StoreType { get; }

        ObservableCollection<string> Categories { get; }

        bool EnabledByAdmin { get; set; }
        bool? EnabledUserOverride { get; set; }
        string ConfiguredByAdministator { get; set; }

        LastRefreshStatus LastRefreshStatus { get; set; }

        NetworkLocation NetworkLocation { get; set; }

        /// <summary>Should check if authentication domain changed in the store site.</summary>
        bool ChangeInAuthDomainObserved { get; }

        /// <summary>Set this to true if we get an error that indicates auth domain has changed.</summary>
        void NotifyAboutAuthDomainChange(bool isAuthDomainChanged = true);

        /// <summary>Update the online status of this store provider.</summary>
        string OnlineStatus { get; set; }

        /// <summary>Get/set the ID of the parent provider</summary>
        string IsSubProviderOf { get; set; }

        string EndpointKeyId { get; set; }

        /// <summary>Result of the last connection (so we do not need to read log).</summary>
        string Lease_LastLeaseSyncStatus { get; set; }

        /// <summary>
        /// Determines whether we need to prepare native stuff during account setup/store refresh.
        /// This lets the app to launch in offline scenario as well later on as we already have a cached config.
        /// </summary>
        /// <remarks>
        /// This is updated from window thread only
        /// </remarks>
        bool OfflineWebStoreReady { get; set; }

        /// <summary>If the previous logout was explicit</summary>
        bool IsPreviousLogoutExplicit { get; set; }

        /// <summary>
        /// Gets or sets the last time this provider has been successfully refreshed.
        /// </summary>
        DateTime LastRefreshTime { get; set; }

        DateTime Lease_LastCallHomeTime { get; set; }

        Uri GetStoreURL();
        Uri GetAnalyticsStoreURL();
        Uri GetNgsPolicyURL();
        Uri GetNgsPolicyURLSecure();
        Uri GetNgsPublicCertUrl();
        string GetTokenExpiryValue();
        string GetAuthEndpointUrl();
        string GetTokenServiceUrl();

        /// <summary>Get web cookies for default storefront page.</summary>
        /// <param name="allowCredUi"></param>
        /// <returns>Indicates whether or not loading the default storefront page successfully.</returns>
        bool GetWebCookies(bool allowCredUi);

        bool? IsCloudAccount();

        bool DisconnectAllUserSessions();

        bool DisconnectUserSessions(string username, string domain = "");
        bool LogoffUserSessions();

        /// <summary>Fetches the discovery document from the server and checks if its actually an updated file.</summary>
        /// <param name="discoveryDoc">The updated discovery document.</param>
        /// <returns>Returns true if server's file is updated otherwise false.</returns>
        bool CheckForUpdatedDiscoveryDocument(ref string discoveryDoc, bool allowCredUi);

        /// <summary>Caches the resource list. (We get an updated resource list by refreshing it from the server)</summary>
        void CacheResourceList(bool overrideIfAlreadyExists, System.Collections.Generic.IEnumerable<IResource> rlist);

        bool RefreshResources(System.Collections.Generic.IList<IResource> localResources, RefreshMode refreshMode, bool allowCredUi, Action actionOnNetwork, UserIntent intent);

        bool IsLoggedOnToAuthService(string authTokenServiceUrl);
        string GetCASTokenInfo(bool allowCredUi);
        LeasePropertiesResponseModel GetLeasePropertiesResponse(bool allowCredUi, int minimumFrequencyInHours, bool cachedOnly);
        void RefreshLeaseEndpoints(bool allowCredUi);
        void Delete();

        void ChangeDeliveryServiceSetForCloudStores();

        /// <summary>Gets called when refresh fails.</summary>
        void FlushCredentials(bool keepUsername);

        void SetTokenExpiryValue(string value);

        void Reset(bool clearPersistentCaches);

        /// <summary>Sends ShareFile information to the service.<summary>
        void SendShareFileInformation(ref STFMessage sfmsg);

        /// <summary>Sends logged in user information to the service.<summary>
        void SendLoggedInUserInformation(ref STFMessage sfmsg);

        /// <summary>Sends CEM information to the service.<summary>
        void SendCemInformation(ref STFMessage sfmsg, string primaryStoreId, bool waitingUserLogin = false);

        void SendSaasContextInformation(ref CBMessage sfmsg, string storeId, string url);

        /// <summary>Sets SaaS context information to the service.<summary>
        void SetSaasContextInformation(string authDomain, string ngsPolicyUrl, string storeId, string ssoUrl, string contenturl);

        /// <summary>Gets any ICA Client call home response on a store.</summary>
        CallHomeResponseState GetCallHomeResponse(bool allowCredUi, string jsonPayload, int minimumFrequencyInMinutes);

        /// <summary>Method used by other apps to make HTTP call to the underlying store</summary>
        Task<System.Collections.Generic.Dictionary<string, string>> SendAndReceiveAsync(bool allowCredUi, Uri requestUri,
                                          System.Collections.Generic.Dictionary<string, string> packedHeaders, string data,
                                          string method, string saveasfile);

        /// <summary>Reconnects user sessions on the store.</summary>
        ReconnectStatus ReconnectUserSessions(bool allowCredUi, string internalAppToLookFor);

        UserInfo GetUserInfo(bool allowCredUi);

        /// <summary>Merge changes from newVersion in to this provider.
        /// (This is used during a refresh operation so we can work with a newly composed set of providers</summary>
        IProvider MergeChanges(IProvider newVersion);
    }
}
