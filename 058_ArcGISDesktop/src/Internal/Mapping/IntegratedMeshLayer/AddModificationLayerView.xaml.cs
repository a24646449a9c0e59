/*
 * Code-behind for a metro-style window, plus two small item types it can list: one pairs a map
 * layer with a path, the other pairs an import modification operation type with a display name.
 */
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Mapping.MaskingAndModification;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.IntegratedMeshLayer
{
  /// <summary>
  /// Logic for AddModificationLayerView.xaml
  /// </summary>
  internal partial class AddModificationLayerView : MetroWindow
  {
    public AddModificationLayerView()
    {
      InitializeComponent();
    }
  }
  public class cboBoxLayerItem
  {
    public cboBoxLayerItem(Layer layer, string path)
    {
      this.Layer = layer;
      // Name is copied once from the layer here, so a later layer rename is not reflected unless
      // Name is set again.
      Name = layer.Name;
      Path = path;
    }

    public string Name { get; set; }

    public string Path { get; set; }

    public Layer Layer { get; }
  }

  internal class Operation
  {
    public readonly ImportIMModificationOperationType OperationType;
    public readonly string Name;
    public Operation(ImportIMModificationOperationType operationType, string name)
    {
      this.OperationType = operationType;
      this.Name = name;
    }

    /// <summary>
    /// Returning Name lets a list or combo box that shows items through ToString display the
    /// operation's name.
    /// </summary>
    public override string ToString()
    {
      return Name;
    }
  }
}
