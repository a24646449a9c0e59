using ArcGIS.Desktop.Framework.Contracts;

using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal class SymbolEditingTemplateSelector : DataTemplateSelector
  {
    /// <summary>
    /// Gets or sets the template used when the symbol gallery is shown
    /// </summary>
    public DataTemplate SymbolPickerTemplate { get; set; }

    /// <summary>
    /// Gets or sets the template used when the symbol editor is shown
    /// </summary>
    public DataTemplate SymbolEditorTemplate { get; set; }

    /// <summary>
    /// Hidden gallery means the editor template; shown gallery means the picker template. Items
    /// that are not a SymbolPickerViewModel get null, so WPF uses its default presentation.
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var symPicker = item as SymbolPickerViewModel;
      if (symPicker != null)
      {
        if (!symPicker.ShowGallery)
          return SymbolEditorTemplate;
        else
          return SymbolPickerTemplate;
      }
      return null;
    }
  }
}
