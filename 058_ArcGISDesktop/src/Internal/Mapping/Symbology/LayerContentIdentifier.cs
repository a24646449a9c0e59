using System;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Identity rests only on _id, which is the project ID followed by the map URI and the layer URI.
  /// The map part is empty for a standalone layer, and a null layer gives an empty id.
  /// </summary>
  public class LayerContentIdentifier : IDockPaneContentsIdentifier
  {
    private int _projectID = -1;
    private string _id = string.Empty;
    private string _mapPath = string.Empty;
    private string _layerPath = string.Empty;

    public LayerContentIdentifier(Layer layer)
    {
      if (layer != null)
      {
        _projectID = layer.ProjectID;
        _layerPath = layer.URI;
        // layer has no map if its a standalone layer  
        string mapPath = String.Empty;
        if (layer.Map != null)
          mapPath = layer.Map.URI;

        _id = layer.ProjectID.ToString() + mapPath + layer.URI;
        _mapPath = mapPath;            
      }
    }

    // Constructor to add custom identification for the VoxelVariableProfile shared CIMLayer
    public LayerContentIdentifier(ArcGIS.Desktop.Mapping.Voxel.VoxelVariableProfile voxelVariableProfile) : this(voxelVariableProfile?.VoxelLayer)
    {
      // The variable name is appended so that profiles sharing one voxel layer get separate dock
      // pane contents. Nothing is appended when the layer is null.
      if (!string.IsNullOrEmpty(_id) && voxelVariableProfile != null)
      {
        _id += voxelVariableProfile.Variable;
      }
    }

    public string ID
    {
      get { return _id; }
    }

    public int ProjectID
    {
      get { return _projectID; }
    }
    public string MapPath
    {
      get { return _mapPath; }
    }

    public string LayerPath
    {
      get { return _layerPath; }
    }

    public override int GetHashCode()
    {
      return _id.GetHashCode();
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as LayerContentIdentifier);
    }
    public bool Equals(LayerContentIdentifier obj)
    {
      if (obj == null)
        return false;
      return (string.Compare(ID, obj.ID) == 0);
    }
  }
}
