/*
 * Names the direction of one sync step, server or host, with predicates that sort actions by side;
 * NoChange satisfies neither predicate.
 */
namespace Dazzle.Model
{
   public enum SyncAction
   {
      NoChange,
      AddToServer,
      RemoveFromServer,
      AddToHost,
      RemoveFromHost
   }

   public static class SyncActionExtensions
   {
      public static bool IsServerChange(this SyncAction action)
      {
         return (action == SyncAction.AddToServer || action == SyncAction.RemoveFromServer);
      }

      public static bool IsLocalChange(this SyncAction action)
      {
         return (action == SyncAction.AddToHost || action == SyncAction.RemoveFromHost);
      }

   }
}
