/*
 * Contract for refreshing packages from chosen providers, registering global state, reporting a
 * resource's launch package status and dumping data into XML.
 */
using System.Collections.Generic;
using System.Xml;

namespace Dazzle.Model {
    public interface IPackageDownloader {
        void Refresh(RefreshMode mode, bool foreground, IList<IProvider> providersToRefresh);
        void Register(IGlobalState state);
        PackageStatus GetPackageStatusForLaunch(IResource resource);
        void DbDump(XmlElement e, string options);
    }
}
