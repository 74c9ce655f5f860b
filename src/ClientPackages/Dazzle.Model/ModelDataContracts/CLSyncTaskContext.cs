namespace Dazzle.Model
{
    /// <summary>
    /// Leasing sync task context is the data that the leasing sync needs to make the fetch call to the leasing service to get the gelusions file and return it to be processed and stored.
    /// It contains urls to the leasing server plus identity.
    /// </summary>
    public class CLSyncTaskContext
    {
        public string customerId { get; set; }
        public string deviceId { get; set; }
        public LeaseSyncEndpoints endpoints { get; set; }
        public string dsAuthToken { get; set; }
        public string username { get; set; }
        public string store { get; set; }
        public long syncFrequency { get; set; }
        public long initialSyncDelay { get; set; }
    }

    /// <summary>
    /// Endpoints for leasing server synchronization
    /// </summary>
    public class LeaseSyncEndpoints
    {
        public string getRootMetadata { get; set; }
        public string getChildrenMetadata { get; set; }
        public string getFile { get; set; }
    }
}
