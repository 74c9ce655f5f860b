namespace Dazzle.Model
{
    public static class IResourceExtensions
    {
        public static bool IsStateOutOfSync(this IResource resource)
        {
            return SyncLogic.ResolveRequiredSync(resource.State, resource.ServerState) != InstallerJob.Status.Cancel;
        }
    }
}
