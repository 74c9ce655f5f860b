namespace Dazzle.Model
{
    /// <remarks>
    /// Copied from EE
    /// </remarks>
    public class StartMenuEntry
    {
        public string StartMenuName;        // File name in Start Menu. Name of it will be the resource's name in store.
        public string DesktopName;
        public IIcon Icon;
        public string PathUnderProgramsMenu; // DISPLAY_FOLDER_NAME in spec.
        public string PathUnderDesktop;
        public string Shortcut;         // DISPLAY_SHORTCUT_NAME in spec.
        public string ShortcutArgs;     // DISPLAY_SHORTCUT_ARGS in spec.
        public string Description;      // File name list separated by semicolon.
    }
}
