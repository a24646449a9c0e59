using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>A contents node that shows a charm (an image or text beside its name) that its view gives it.</summary>
  public interface IAdornableTOCItem
  {
    ImageSource Charm { get; }

    string CharmString { get; }

    string CharmToolTip { get; }
  }
}
