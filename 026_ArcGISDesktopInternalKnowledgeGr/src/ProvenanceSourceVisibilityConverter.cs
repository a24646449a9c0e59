using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Shows the add provenance editor that fits the chosen source type: with parameter true the document
  /// search (for a Document source), with false the text box (for any other source). Nothing shows
  /// while no source type is chosen.
  /// </summary>
  internal class ProvenanceSourceVisibilityConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is not ProvenanceSourceType sourceType)
        return Visibility.Collapsed;
      bool forDocument = parameter is true;
      return (sourceType == ProvenanceSourceType.Document) == forDocument ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
