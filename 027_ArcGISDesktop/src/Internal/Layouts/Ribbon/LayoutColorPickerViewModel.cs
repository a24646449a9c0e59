/*
 * Color picker view models for the layout ribbon, each tied to one sub-style (Color, LineColor or
 * TextColor) and passing it to the base picker. Each one enables itself when the selected element
 * enables its sub-style, and the fill and line pickers also require the element to be unlocked.
 * The topographic variant adds a license check and applies colors through its own path: it
 * serializes the CIMColor on the QueuedTask worker, then applies that XML to the element with
 * SubStyle.All.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using System.Threading.Tasks;
using static ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseUtil;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{

  /// <summary>
  /// Does not override IsColorEnable, so the base class alone decides whether this picker is
  /// enabled.
  /// </summary>
  internal class DisabledLayoutColorPickerViewModel : LayoutColorPickerViewModelBase
  {
    public DisabledLayoutColorPickerViewModel()
      : base(ServiceContracts.SubStyle.Color, false)
    {
      // Uses the same group name as the other fill and line pickers in this file.
      this.SharedSizeGroup = "Fill/Line";
    }
  }

  internal class LayoutColorPickerViewModel : LayoutColorPickerViewModelBase
  {
    public LayoutColorPickerViewModel()
     : base(ServiceContracts.SubStyle.Color, false)
    {
      this.SharedSizeGroup = "Fill/Line";
    }
    public override bool IsColorEnable()
    {
      // Enabled only if the element enables the Color sub-style and is not locked; either
      // condition alone disables it.
      return Element.IsSubStyleEnabled(ServiceContracts.SubStyle.Color) && !IsLocked;
    }
  }

  internal class LineLayoutColorPickerViewModel : LayoutColorPickerViewModelBase
  {
    public LineLayoutColorPickerViewModel()
    : base(ServiceContracts.SubStyle.LineColor, false)
    {
      SharedSizeGroup = "Fill/Line";
    }

    public override bool IsColorEnable()
    {
      return Element.IsSubStyleEnabled(ServiceContracts.SubStyle.LineColor) && !IsLocked;
    }
  }

  internal class TextLayoutColorPickerViewModel : LayoutColorPickerViewModelBase
  {
    public TextLayoutColorPickerViewModel()
     : base(ServiceContracts.SubStyle.TextColor, true)
    {
      // The text picker shows no caption and joins no shared size group.
      ShowCaption = false;
    }

    public override bool IsColorEnable()
    {
      // Unlike the fill and line pickers, this ignores IsLocked, so a locked element still allows
      // text color edits.
      return Element.IsSubStyleEnabled(ServiceContracts.SubStyle.TextColor);
    }
  }

  internal class TopographicLayoutColorPickerViewModel : LineLayoutColorPickerViewModel
  {
    public TopographicLayoutColorPickerViewModel()
      : base()
    {
    }

    public override bool IsColorEnable()
    {
      // Keeps every line color condition, including the lock check, and adds the topographic
      // license.
      return base.IsColorEnable() && LicenseUtil.IsTopographicLicensed();
    }

    public override async Task ApplyColor(CIMColor color)
    {
      // A null color does nothing and the element stays unchanged.
      if (color == null)
        return;

      var xml = await QueuedTask.Run(() =>
      {
        return XmlUtil.SerializeCartoXObject(color);
      });

      // Altering the color of some symbols (e.g. 'Top10_MapGrid') causes errors in the renderer.
      // Setting the SubStyle type to ".All" seems to resolve the issue.
      await Element.ApplyStyleAsync(xml, ServiceContracts.SubStyle.All, false, "color");
    }
  }
}
