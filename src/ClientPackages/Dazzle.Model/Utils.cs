using System.Xml;

namespace Dazzle.Model
{
    public static class Utils
    {
        /// <summary>Creates an element named <paramref name="name"/>, appends it to <paramref name="parent"/> and returns it.</summary>
        public static XmlElement AppendChild(XmlElement parent, string name)
        {
            XmlElement child = parent.OwnerDocument.CreateElement(name);
            parent.AppendChild(child);
            return child;
        }
    }
}
