using Newtonsoft.Json;

namespace Dazzle.Model
{
    public class LaunchParamModel
    {
        /// <summary>
        /// Indicates whether to permit a lease launch of a remote published desktop, in cases where the launch of the resource being launched would 
        /// go to the remote published desktop - as in the case of Dazzle desktop. This can be cases of new/deleted apps, if the user somehow 
        /// manages to launch an app while connected to the desktop via CL.
        /// </summary>
        [JsonProperty(PropertyName = "preferLeaseLaunch")]
        public bool PreferLeaseLaunch { get; set; }

        /// <summary>
        /// Indicates whether if the app is a shared file.
        /// </summary>
        [JsonProperty(PropertyName = "shareFileData")]
        public string ShareFileData { get; set; }

        /// <summary>
        /// Details of the resource associated with the launch parameters.
        /// </summary>
        [JsonProperty(PropertyName = "resource")]
        public ResourceModel ResourceData { get; set; }
    }
}
