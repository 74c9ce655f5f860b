/*
 * Data contract for a lease properties response: properties holds leasing and telemetry settings,
 * and policies lists per-service entries, each pairing a service name with a policy whose
 * frequency gives a minimum interval in minutes.
 */
using System.Collections.Generic;

namespace Dazzle.Model
{
    public class LeasePropertiesResponseModel
    {
        public LeasePropertiesModel properties { get; set; }
        public IEnumerable<LeasePoliciesModel> policies { get; set; }
    }

    public class LeasePropertiesModel
    {
        public bool bypassAuthForCachedResources { get; set; }
        public bool deleteResourceLeasesOnLogOff { get; set; }
        public bool resourceLeasingEnabled { get; set; }
        public int resourceLeaseValidityPeriodInDays { get; set; }
        public bool telemetryHeadlessLaunchEnabled { get; set; }
        public int telemetryLaunchShadowDelayMins { get; set; }
        public int telemetryLaunchMinTimeIntervalMins { get; set; }
    }

    public class LeasePoliciesModel
    {
        public LeasePolicyModel policy { get; set; }
        public string serviceName { get; set; }
    }

    public class LeasePolicyModel
    {
        public FrequencyModel frequency { get; set; }
    }

    public class FrequencyModel
    {
        /// <summary>
        /// Non-nullable, so a frequency object built without this value holds 0, and
        /// LeasePropertiesHelper then returns 0 rather than its default.
        /// </summary>
        public int minimumInMinutes { get; set; }
    }
}
