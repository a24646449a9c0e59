using System.Collections.Generic;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping.Controls
{
  /// <summary>
  /// The transformations picker's settings as the transformation value control hands them to its dialog: the column
  /// names shown, whether coordinate systems and the list of transformations may be edited, the extent that filters the
  /// offered transformations, and the starting rows (no part holds the picker's own classes; these carry only what the
  /// callers set and read).
  /// </summary>
  public class TransformationsControlProperties
  {
    public bool ShowColumnNames { get; set; }
    public bool CanEditCoordinateSystems { get; set; }
    public bool CanEditTransformationCollection { get; set; }
    public Envelope SpatialFilter { get; set; }
    public List<TransformationInfo> TransformationsInfo { get; set; } = new List<TransformationInfo>();
  }

  /// <summary>One row of the picker: a source/target pair (horizontal and vertical well-known texts) and its transformation.</summary>
  public class TransformationInfo
  {
    public string SourceWkt { get; set; }
    public string TargetWkt { get; set; }
    public string SourceVcsWkt { get; set; }
    public string TargetVcsWkt { get; set; }
    public string TransformationName { get; set; }
  }

  /// <summary>The names of the transformations chosen in the picker, as its selection-changed command passes them.</summary>
  public class SelectedTransformationNamesChangedEventArgs : System.EventArgs
  {
    public SelectedTransformationNamesChangedEventArgs(IEnumerable<string> transformationNames) { TransformationNames = transformationNames; }
    public IEnumerable<string> TransformationNames { get; }
  }
}
