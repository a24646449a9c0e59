/*
 * Chooses which data template shows an item by the item's view model type: feature class, symbol
 * picker or annotation class, with a blank template for anything else. For annotation classes, the
 * IsFeatureLinked flag decides between the label class properties template and the simple one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Mapping.Labeling;

namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  internal class AnnnotationFeatureClassTemplateSelector : DataTemplateSelector
  {
    public AnnnotationFeatureClassTemplateSelector()
    {
      // The label class properties template comes from a shared resource dictionary. If the key is
      // missing or is not a DataTemplate, the property stays null until something sets it.
      var r = new ArcGIS.Desktop.Mapping.SharedResourceDictionary() { Source = new Uri("pack://application:,,,/ArcGIS.Desktop.Mapping;component/Labeling/LabelClassViewResourceDictionary.xaml") };
      var temp = r["LabelClassViewTemplate"] as DataTemplate;
      if (temp != null)
        LabelClassPropertiesTemplate = temp;
    }

    public DataTemplate Blank { get; set; }

    public DataTemplate AnnotationFeatureClassTemplate { get; set; }

    public DataTemplate SymbolSelectionTemplate { get; set; }

    public DataTemplate LabelClassPropertiesTemplate { get; set; }

    public DataTemplate SimpleAnnotationClassTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item is AnnoFeatureClassViewModel)
        return AnnotationFeatureClassTemplate;
      else if ((item is ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolPickerViewModel))
        return SymbolSelectionTemplate;
      else if (item is AnnoClassViewModel)
      {
        // Feature-linked classes reuse the labeling properties view.
        if ((item as AnnoClassViewModel).IsFeatureLinked)
          return LabelClassPropertiesTemplate;

        return SimpleAnnotationClassTemplate;
      }

      // Items of any other type, including null, get Blank.
      return Blank;
    }
  }
}
