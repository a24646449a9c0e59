using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal partial class ToolDialogPageViewModel
  {
    /// <summary>
    /// A tab of the tool's page: its header, what its view binds to, and what it does when it is made the active tab.
    /// </summary>
    internal abstract class TabContent : PropertyChangedBase
    {
      /// <summary>The tab's header (its id and text).</summary>
      public PanelHeader Header { get; set; }

      /// <summary>The object the tab's view binds to.</summary>
      public abstract object DataBinding { get; }

      /// <summary>Called when the tab becomes the active one.</summary>
      public virtual void OnActive() { }
    }
  }
}
