using System.Globalization;

namespace ArcGIS.Core.Data.UtilityNetwork.NetworkDiagrams
{
  /// <summary>
  /// The parameters of a diagram layout: the layout's name and its parameters in the text form
  /// the native layout takes (entries of quoted keys and values, each after a comma).
  /// </summary>
  public abstract class DiagramLayoutParameters
  {
    /// <summary>Numbers are written in the invariant culture, whatever the user's locale.</summary>
    internal static readonly CultureInfo culture = CultureInfo.InvariantCulture;

    protected DiagramLayoutParameters(string layoutName)
    {
      LayoutName = layoutName;
    }

    /// <summary>The name of the layout.</summary>
    internal string LayoutName { get; }

    /// <summary>The parameters, as the native layout reads them.</summary>
    internal string LayoutParameters => GetLayoutParametersBody().TrimStart(',', ' ');

    /// <summary>The entries of the parameters, each starting with a comma.</summary>
    internal abstract string GetLayoutParametersBody();
  }
}
