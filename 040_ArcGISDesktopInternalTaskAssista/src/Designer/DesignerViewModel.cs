using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  /// <summary>The task designer's dock pane; the sub-panel index picks the panel shown (TaskAssistantModule.DesignerPanelTypes).</summary>
  internal partial class DesignerViewModel : DockPane
  {
    internal const string DockPaneID = "esri_taskassistant_DesignerViewModel";

    private int _subPanelIndex;
    public int SubPanelIndex
    {
      get { return _subPanelIndex; }
      set { SetProperty(ref _subPanelIndex, value, () => SubPanelIndex); }
    }
  }
}
