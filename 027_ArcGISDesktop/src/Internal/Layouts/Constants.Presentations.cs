namespace ArcGIS.Desktop.Internal.Layouts
{
  static partial class Constants
  {
    /// <summary>The shortcut table of a presentation shown full screen (its page and media keys).</summary>
    internal const string COMMAND_FULLSCREEN_NAVIGATION_REF = "esri_presentations_fullScreenNavigationShortcuts";

    /// <summary>The presentation's mute button.</summary>
    internal const string COMMAND_TOGGLE_MUTE = "esri_presentations_toggleMute";
  }
}
