/*
 * Pairs a resource's client subscription state with its server state; IsStateOutOfSync is true
 * whenever SyncLogic resolves any action other than NoChange for the pair.
 */
namespace Dazzle.Model
{
    public interface IResource
    {
        SubscriptionState State { get; set; }
        ServerSubscriptionState ServerState { get; }
        string RID { get; }
        string FriendlyName { get; }
    }

    public static class IResourceExtensions
    {
        public static bool IsStateOutOfSync(this IResource resource)
        {
            return SyncLogic.ResolveRequiredSync(resource.State, resource.ServerState) != SyncAction.NoChange;
        }
    }
}
