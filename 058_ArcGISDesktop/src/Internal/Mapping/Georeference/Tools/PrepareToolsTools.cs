/*
 * Binds each value of the prepare tool type to a map tool and to a button. The three tools only
 * pass Move, Scale or Rotate to PrepareToolBase. Each button opens a key-in dialog whose view
 * model is created with the same type. Interactive and typed input therefore share one type enum.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Button = ArcGIS.Desktop.Framework.Contracts.Button;

namespace ArcGIS.Desktop.Internal.Mapping.Georeference.Tools
{
  internal sealed class MoveTool : PrepareToolBase
  {
    public MoveTool() : base(GeorefPrepareToolType.Move) { }
  }

  internal sealed class ScaleTool : PrepareToolBase
  {
    public ScaleTool() : base(GeorefPrepareToolType.Scale) { }
  }

  internal sealed class RotateTool : PrepareToolBase    
  {
    public RotateTool() : base(GeorefPrepareToolType.Rotate) { }
  }

  internal class MoveToolInput : Button
  {
    protected override void OnClick()
    {
      // The view model receives the Move type, so the dialog is set up for the same operation as
      // MoveTool.
      DialogManager.ShowDialog(new KeyInViewModel(GeorefPrepareToolType.Move));
    }
  }

  internal class ScaleToolInput : Button
  {
    protected override void OnClick()
    {
      DialogManager.ShowDialog(new KeyInViewModel(GeorefPrepareToolType.Scale));
    }
  }

  internal class RotateToolInput : Button
  {
    protected override void OnClick()
    {
      DialogManager.ShowDialog(new KeyInViewModel(GeorefPrepareToolType.Rotate));
    }
  }
}
