using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Metadata
{
  /// <summary>
  /// The apply and save buttons of the metadata editor: enabled while the active metadata editor pane
  /// holds unsaved changes, they write them to the item; apply keeps the editor open, save closes it.
  /// The tool tip tells which of the two states the button is in.
  /// </summary>
  internal class MetadataButtonCmdBase : Button
  {
    private readonly bool _isApply;
    private readonly string _enabledToolTip;
    private readonly string _disabledToolTip;

    public MetadataButtonCmdBase(bool isApply, string enabledToolTip, string disabledToolTip)
    {
      _isApply = isApply;
      _enabledToolTip = enabledToolTip;
      _disabledToolTip = disabledToolTip;
    }

    protected override void OnUpdate()
    {
      var pane = FrameworkApplication.Panes.ActivePane as MetadataEditPaneViewModel;
      Enabled = pane != null && pane.IsDirty;
      Tooltip = Enabled ? _enabledToolTip : _disabledToolTip;
    }

    protected override async void OnClick()
    {
      if (!(FrameworkApplication.Panes.ActivePane is MetadataEditPaneViewModel pane))
        return;
      await pane.SaveAsync();
      if (!_isApply)
        pane.Close();
    }
  }
}
