using Microsoft.Win32;

namespace Dazzle.Model {
    /// <summary>
    /// The abstract factory for creating IProvider objects.
    /// </summary>
    public interface IProviderFactory {
        /// <summary>
        /// Loads an object from registry. Responsible for any migration logic based on version of persisted data.
        /// </summary>
        IProvider Load(IGlobalState state, RegistryKey key);

        /// <summary>
        /// Creates a new IProvider object from scratch.
        /// </summary>
        IProvider Create(IGlobalState state, RegistryKey parentKey, string name, string configURL, string fromAdmin, bool isCloudAccount = false);

        // Let UI ask if it is a valid URL
        bool ValidateURLFormat(string configURL);

        ValidateURLStatus ValidateURLEnteredByUser(string configURL, out string actualURLValidated, bool useNetwork);
    }
}
