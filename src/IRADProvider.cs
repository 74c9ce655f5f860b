/*
 * Gets a RAD file as a string, by private id or by resource, with credential UI allowed or not.
 */
namespace Dazzle.Model {
    public interface IRADProvider {
        string GetRadFile(string privateid, bool allowCredUi);
        string GetRadFile(IResource r, bool allowCredUi);
    }
}
