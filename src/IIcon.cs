namespace Dazzle.Model {
    public interface IIcon {
        /// <summary>Write the icon to a file in the specified directory. Shortcuts to Application resource files refer to these files for their icons.</summary>
        /// <param name="directory">The target directory.</param>
        void WriteToFile(string directory);

        /// <summary>The filename of the icon file.</summary>
        string Filename { get; }
    }
}
