namespace Dazzle.Model
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using BaseClassLibrary.Collections.Generic;

   public class SyncLogic
   {
      #region Resource sync functions

      public static SyncAction ResolveRequiredSync(SubscriptionState localState, ServerSubscriptionState serverState)
      {
         if (localState.IsATranssitionState())
            return SyncAction.NoChange;

         bool localSubscribed = localState.IsLogicallySubscribed();
         bool serverSubscribed = serverState.IsSubscribed();

         if (localSubscribed == serverSubscribed)
            return SyncAction.NoChange;

         // A revoked application gets reported back to the console to get it to remove.  We don't want to take any action based on it.
         if (serverState == ServerSubscriptionState.Revoked)
            return SyncAction.NoChange;

         return MatchServerState(serverState);
      }

      static SyncAction MatchLocalState(SubscriptionState localState)
      {
         if (!localState.IsLogicallySubscribed())
            return SyncAction.RemoveFromServer;

         return SyncAction.AddToServer;
      }

      static SyncAction MatchServerState(ServerSubscriptionState serverState)
      {
         if (!serverState.IsSubscribed())
            return SyncAction.RemoveFromHost;

         return SyncAction.AddToHost;
      }

   

      #endregion

      #region List handling
      /// <summary>
      /// Returns all items that are not on the server, but are on the machine, and not to be removed from the machine 'that is, none of the above'
      /// </summary>
      public static IEnumerable<T> GetItemsToAddToServer<T>(IEnumerable<T> localList, IEnumerable<T> serverList, IEnumerable<T> backupList)
      where T: IEquatable<T>
      {
         return localList.Where(item => !serverList.Contains(item))
            .Where(item => !backupList.Contains(item));
      }

      /// <summary>
      /// Returns all the items that are not on the machine, but are on the server, and are not to be added back to the machine 'that is, none of the above'
      /// </summary>
      public static IEnumerable<T> GetItemsToRemoveFromServer<T>(IEnumerable<T> localList, IEnumerable<T> serverList, IEnumerable<T> backupList)
      where T : IEquatable<T>
      {
         return serverList.Where(item => !localList.Contains(item))
            .Where(item => backupList.Contains(item));
      }

      public static IEnumerable<T> GetItemsToAddLocally<T>(IEnumerable<T> localList, IEnumerable<T> serverList)
      where T : IEquatable<T>
      {
         return serverList.Where(item => !localList.Contains(item));
      }

      public static IEnumerable<T> GetItemsToRemoveLocally<T>(IEnumerable<T> localList, IEnumerable<T> serverList)
      where T : IEquatable<T>
      {
         return localList.Where(item => !serverList.Contains(item));
      }

      #endregion

      #region playlist handling

      public static IEnumerable<string> ResolvePlaylists(IEnumerable<string> local, IEnumerable<string> server, IEnumerable<string> lastKnown)
      {
         IEnumerable<string> intersection = server.Intersect(local);

         IEnumerable<string> localOnly = local.Except(server).Except(lastKnown);
         IEnumerable<string> serverOnly = server.Except(local).Except(lastKnown);

         string[] result = intersection.Concat(localOnly).Concat(serverOnly).ToArray();
         return result;
      }

      public static IEnumerable<string> ResolvePlaylists(IEnumerable<string> local, IEnumerable<string> server)
      {
         if (server == null)
            return Enumerable.Empty<string>();

         return server.CopyShallow();
      }

      #endregion
   }
}
