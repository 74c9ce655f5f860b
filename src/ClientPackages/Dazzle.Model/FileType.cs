/*
 * Holds a file type's name, description and parameters, plus an icon and an extension list callers
 * fill in later; equality and hashing use only the name, compared case-sensitively.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Dazzle.Model
{
    /// <remarks>
    /// Copied from EE
    /// </remarks>
    public class FileType
    {
        public IIcon Icon;                  // Each file type may have its own icon (generic one is Icon).

        public FileType(string name, string description, string parameters)
        {
            Name = name;
            Description = description;
            Parameters = parameters;
            // Starts empty; with a private setter, extensions are added to this same list in
            // place.
            Extensions = new List<FileExtension>();
        }

        public string Name { get; private set; }
        public string Description { get; private set; }
        public IList<FileExtension> Extensions { get; private set; }
        public string Parameters { get; private set; }

        [SuppressMessage("Semmle", "CWE-581", Justification = "By design")]
        public override bool Equals(object obj)
        {
            return this.Equals(obj as FileType);
        }
        public bool Equals(FileType other)
        {
            if (other == null)
            {
                return false;
            }
            return string.Equals(Name, other.Name);
        }
        /// <summary>
        /// A null Name hashes to 0; string.Equals also treats two null names as equal.
        /// </summary>
        public override int GetHashCode() => Name?.GetHashCode() ?? 0;
    }
}
