/*
 * Makes one ribbon button stand for the selection tool used last. It looks up that tool's plug-in
 * wrapper by the ID MappingModule records, copies the tool's images and tooltips, follows its
 * enabled and checked state, and activates that tool when clicked.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  internal class SelectContext : Button
  {
    #region Member Data

    private string _wrapperID;
    private IPlugInWrapper _wrapper;

    #endregion

    protected override void OnUpdate()
    {
      // The lookup and the copy of images and tooltips run only when the recorded ID changes or no
      // wrapper is cached. Enabled and checked state are refreshed on every update, and with no
      // recorded tool the button is disabled and unchecked.
      if (_wrapper == null || MappingModule.Internal.LastSelectionTool != _wrapperID)
      {
        _wrapperID = MappingModule.Internal.LastSelectionTool;
        _wrapper = null;
        if (!string.IsNullOrEmpty(_wrapperID))
        {
          _wrapper = FrameworkApplication.GetPlugInWrapper(_wrapperID, true);
        }
        if (_wrapper != null)
        {
          this.DisabledTooltip = _wrapper.DisabledTooltip;
          this.LargeImage = _wrapper.LargeImage;
          this.SmallImage = _wrapper.SmallImage;
          this.Tooltip = _wrapper.Tooltip;
          this.TooltipHeading = _wrapper.TooltipHeading;
        }
      }
      if (_wrapper != null)
      {
        this.Enabled = _wrapper.Enabled;
        this.IsChecked = _wrapper.Checked;
      }
      else
      {
        this.Enabled = false;
        this.IsChecked = false;
      }
    }

    protected override void OnClick()
    {
      FrameworkApplication.SetCurrentToolAsync(MappingModule.Internal.LastSelectionTool);
    }
  }
}
