using System;
using System.Linq;

namespace Dazzle.Model
{
    public static class LeasePropertiesHelper
    {
        private const string leasingService = "leasingservice";
        private const string leasingSyncService = "leasingSyncService";

        /// <summary>
        /// Gets the call home frequency in minutes.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public static int GetCallHomeFrequencyInMinutes(LeasePropertiesResponseModel model, int defaultValue)
        {
            if (model?.policies != null)
            {
                LeasePolicyModel leasePolicy = model.policies.Where(policy => !string.IsNullOrEmpty(policy.serviceName) && policy.serviceName.Equals(leasingService, StringComparison.OrdinalIgnoreCase))?.FirstOrDefault()?.policy;
                int? policyFrequency = leasePolicy?.frequency?.minimumInMinutes;
                return policyFrequency != null ? policyFrequency.GetValueOrDefault() : defaultValue;
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the frequency of connection lease sync based on the remote policy sent by the endpoint.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>policy value if exists otherwise the default value.</returns>
        public static int GetCLSyncFrequencyInMinutes(LeasePropertiesResponseModel model, int defaultValue)
        {
            if (model?.policies != null)
            {
                LeasePolicyModel leasePolicy = model.policies.Where(policy => !string.IsNullOrEmpty(policy.serviceName) && policy.serviceName.Equals(leasingSyncService, StringComparison.OrdinalIgnoreCase))?.FirstOrDefault()?.policy;
                int? policyFrequency = leasePolicy?.frequency?.minimumInMinutes;
                return policyFrequency != null ? policyFrequency.GetValueOrDefault() : defaultValue;
            }

            return defaultValue;
        }
    }
}
