using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace Dazzle.Model
{
    /// <summary>
    /// Base of the observable model objects: property change notification and diagnostics dump.
    /// </summary>
    public abstract class ObservableBase : INotifyPropertyChanged, IDbDump
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public abstract void DbDumpChild(XmlElement parent, string options);

        /// <summary>Writes the object's public readable properties as attributes of <paramref name="self"/>.</summary>
        public virtual void DbDumpSelf(XmlElement self, string options)
        {
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    self.SetAttribute(property.Name, System.Convert.ToString(property.GetValue(this), CultureInfo.InvariantCulture));
                }
            }
        }
    }
}
