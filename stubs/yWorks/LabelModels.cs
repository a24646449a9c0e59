// Stand-in for the label models of the yFiles WPF graph library (yWorks.Graph.LabelModels; not served
// by the package registry), written from the link chart (023) calls: where a label sits relative to
// its edge, kept as values.
namespace yWorks.Graph.LabelModels
{
  /// <summary>Where one label sits, in terms of its model.</summary>
  public interface ILabelModelParameter
  {
  }

  /// <summary>Labels placed along the path of an edge, at a distance and angle to it.</summary>
  public class EdgePathLabelModel
  {
    public EdgePathLabelModel()
    {
    }

    public EdgePathLabelModel(double distance, double offset, double angle, bool autoRotation, EdgeSides sideOfEdge)
    {
      Distance = distance;
      Offset = offset;
      Angle = angle;
      AutoRotation = autoRotation;
      SideOfEdge = sideOfEdge;
    }

    public double Distance { get; set; }

    internal double Offset { get; set; }

    internal double Angle { get; set; }

    public bool AutoRotation { get; set; }

    public EdgeSides SideOfEdge { get; set; }

    /// <summary>A place at a ratio along the edge, on the given side of it.</summary>
    public ILabelModelParameter CreateRatioParameter(double edgePathRatio, EdgeSides sideOfEdge)
    {
      return new Parameter(this, edgePathRatio, sideOfEdge);
    }

    /// <summary>The middle of the edge, on the model's side.</summary>
    public ILabelModelParameter CreateDefaultParameter()
    {
      return CreateRatioParameter(0.5, SideOfEdge);
    }

    private sealed class Parameter : ILabelModelParameter
    {
      internal Parameter(EdgePathLabelModel model, double ratio, EdgeSides side)
      {
        Model = model;
        Ratio = ratio;
        Side = side;
      }

      internal EdgePathLabelModel Model { get; }

      internal double Ratio { get; }

      internal EdgeSides Side { get; }
    }
  }

  /// <summary>Which side of an edge a label takes; the members the callers name, numbered in the order of their names.</summary>
  public enum EdgeSides
  {
    AboveEdge,
    LeftOfEdge
  }
}
