using System.Diagnostics.CodeAnalysis;

namespace Dazzle.Model
{
    /// <summary>
    /// We need this class to standardize extension names: and extension name must start with a
    /// dot. For example, if ".doc" and "doc" are both added to an extensions HashSet, they will
    /// be treated as being different. Use this class will prepend a "." to the beginning of the
    /// name if it is no given.
    /// </summary>
    /// <remarks>
    /// Copied from EE
    /// </remarks>
    public class FileExtension
    {
        public FileExtension(string name)
        {
            if (!string.IsNullOrEmpty(name) && name[0] != '.')
            {
                name = "." + name;
            }
            Name = name;
        }
        public string Name { get; private set; }

        public override int GetHashCode() => Name.GetHashCode();

        [SuppressMessage("Semmle", "CWE-581", Justification = "By design")]
        public override bool Equals(object obj) => this.Equals(obj as FileExtension);
        public bool Equals(FileExtension e) => (e != null) && this.Name.Equals(e.Name);
    }
}
