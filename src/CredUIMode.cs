/*
 * Sets when credential UI may appear: never, always, or only while the app picker is open.
 */
namespace Dazzle.Model {
    public enum CredUIMode {
        Disallow,
        OnlyIfAppPickerIsOpen,
        Allow,
    }
}
