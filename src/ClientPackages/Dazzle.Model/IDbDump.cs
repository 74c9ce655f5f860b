using System.Xml;

namespace Dazzle.Model
{
    /// <summary>
    /// An object that can dump its state into an XML diagnostics document.
    /// </summary>
    public interface IDbDump
    {
        /// <summary>Appends an element for this object under <paramref name="parent"/> and fills it.</summary>
        void DbDumpChild(XmlElement parent, string options);

        /// <summary>Writes this object's own state into <paramref name="self"/>.</summary>
        void DbDumpSelf(XmlElement self, string options);
    }
}
