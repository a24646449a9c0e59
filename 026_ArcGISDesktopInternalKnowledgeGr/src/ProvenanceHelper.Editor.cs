/*
 * Builds one editor for a provenance value cell, testing in order: a source whose source type maps
 * to a document, then a coded value domain, then the field type. Any case that yields no template,
 * or no FrameworkElement from it, ends in the two-way text box at the end, so every call returns
 * an editor.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using C1.WPF.Grid;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static partial class Utilities
  {
    internal static partial class ProvenanceHelper
    {
      /// <summary>
      /// The editor of a provenance value in the details grid, chosen as the provenance editing
      /// template selector chooses it: a document source gets the entity search control (its
      /// search manager bound at searchManagerPath of the row), a coded value domain its value list,
      /// a number, date or ID its edit box, anything else a text box; each bound to bindingPath.
      /// </summary>
      internal static FrameworkElement GetDynamicEditorControlBasedOnPropertyType(string name, esriFieldType type, string bindingPath,
        FlexGrid grid, GridCellRange range, KnowledgeGraphViewDetailsControlVM parent, InstanceProvenance data, string searchManagerPath)
      {
        // First throws InvalidOperationException when the row has no value with this name, so name
        // must be one of the row's provenance property names.
        var value = data.Values.First(p => p.Name == name);
        // May be null when the row has no source type entry; the null-conditional below then skips
        // the document branch.
        var sourceType = data.Values.FirstOrDefault(p => p.Name == parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType));
        // Only the Source property qualifies, and only when the row's source type is a string that
        // maps to Document; a null or non-string source type falls through to the other editors.
        if (name == parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source) && sourceType?.Value is string sourceTypeValue
          && parent.GetProvenanceSourceTypeValue(sourceTypeValue) == ProvenanceSourceType.Document)
        {
          var search = new EntitySearchControl { Height = 24.0, DataContext = data };
          // Bound one way with data as its source, so the control follows the search manager the
          // row exposes at searchManagerPath without writing back to it.
          search.SetBinding(EntitySearchControl.SearchManagerProperty, new Binding(searchManagerPath) { Source = data, Mode = BindingMode.OneWay });
          search.SetValue(EntitySearchControl.EntityTypeProperty, parent.DataModelDocumentTypeName);
          search.SetValue(EntitySearchControl.MaxPopupHeightProperty, 150.0);
          return search;
        }

        DataTemplate template = null;
        // A coded value domain wins over the field type; the reference comparison tells the domain
        // editor whether it is editing the row's source type entry itself.
        if (value.DomainDataHolder?.HasCodedValueDomain == true)
          template = CreateDomainValueEditorDataTemplate(value, sourceType == value, data);
        else
        {
          // Types with no case here, such as strings, leave template null and get the text box.
          switch (type)
          {
            case esriFieldType.esriFieldTypeSmallInteger:
            case esriFieldType.esriFieldTypeInteger:
              template = CreateIntegerEditBoxDataTemplate(bindingPath, data, name, type);
              break;
            case esriFieldType.esriFieldTypeSingle:
            case esriFieldType.esriFieldTypeDouble:
              template = CreateDoubleEditBoxDataTemplate(bindingPath, data, name, type);
              break;
            case esriFieldType.esriFieldTypeDate:
            case esriFieldType.esriFieldTypeDateOnly:
            case esriFieldType.esriFieldTypeTimeOnly:
            case esriFieldType.esriFieldTypeTimestampOffset:
              template = CreateDateTimePickerDataTemplate(bindingPath, data, name);
              break;
            case esriFieldType.esriFieldTypeOID:
            case esriFieldType.esriFieldTypeGUID:
            case esriFieldType.esriFieldTypeGlobalID:
              template = CreateGuidEditBoxDataTemplate(bindingPath, data, name);
              break;
            case esriFieldType.esriFieldTypeBigInteger:
              template = CreateBigIntegerEditBoxDataTemplate(bindingPath, data, name, type);
              break;
          }
        }
        // LoadContent instantiates the template's visual tree; a null template or a root that is
        // not a FrameworkElement falls through to the text box.
        if (template?.LoadContent() is FrameworkElement editor)
          return editor;

        var textBox = new TextBox { DataContext = data };
        // PropertyChanged pushes each keystroke to the source instead of waiting for focus loss.
        textBox.SetBinding(TextBox.TextProperty, new Binding(bindingPath) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        return textBox;
      }
    }
  }
}
