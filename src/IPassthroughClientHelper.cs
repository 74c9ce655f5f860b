namespace Dazzle.Model {
    /// <summary>
    /// This helper class is to check if the application is launched by executing externally in a remote desktop session
    /// And in those cases checks if the given resource can be launched.
    /// This can be used in case of Passthrough (Cat-1 and cat-3) workflows and downloadfirst ZeroCage.
    /// </summary>
    public interface IPassthroughClientHelper {
        /// <summary>
        /// Checks if this instance is used in Passthrough mode. These are the supported cases:
        /// 
        /// Cat1:
        /// There are no Account and Provider in the hive, except a disabled Cat-1 provider with customized name
        /// 
        /// Cat3:
        /// But with clientSelectTrust flag = false (and not specifying a storename)
        /// Or
        /// With CacheKey specified and the name of the concerned provider is Windows App
        /// 
        /// ZeroCage Download First
        /// Account Enabled and Provider disabled, Only the resources provided on the command line are available from provider.
        /// ZeroCage and a Disabled provider (not to be confused with ZeroCage OneClickPVSFarm) are required to launch an app through PNAgent.exe when not running in StoreFront
        /// </summary>
        bool IsPassthroughClient { get; }

        /// <summary>
        /// Gets the Published application name which is launched in the current desktop
        /// </summary>
        string PublishedAppName { get; }

        /// <summary>
        /// This method matches the Publish Application Name with the resource passsed and returns true if there is a match.
        /// </summary>
        bool IsConnectionToResourceAllowed(IResource resource);

        bool IsAppLaunchAllowed(string appName);
    }
}
