/*
 * Data contract for a call-home request: it identifies the endpoint device by id, JsonWebKey
 * public key, client type and name, address, OS type and version string, and carries an array of
 * lease type and version pairs.
 */
using Dazzle.BaseClassLibrary.Cryptography;

namespace Dazzle.Model
{
    public class CallHomeRequestModel
    {
        public ConnectionLeaseTypes[] connectionLeaseTypes { get; set; }
        public string endpointDeviceId { get; set; }
        public JsonWebKey endpointDevicePublicKey { get; set; }
        public string endpointDeviceClientType { get; set; }
        public string endpointDeviceClientName { get; set; }
        public string endpointDeviceAddress { get; set; }
        public string endpointDeviceOSType { get; set; }
        public string endpointCWAVersion { get; set; }
    }

    public class ConnectionLeaseTypes
    {
        public string leaseType { get; set; }
        public string leaseVersion { get; set; }
    }
}
