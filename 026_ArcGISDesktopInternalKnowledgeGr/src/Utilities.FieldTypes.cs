/*
 * Converts knowledge graph property values and field types into the forms the editing UI and the
 * CIM and Core data layers use, and builds the combo box used to edit coded-value domains.
 * Get_Value_FieldType_FromValue and ReplaceTimestampOffsetValueWithComObject work as a pair: the
 * first turns ITimestampOffset values into DateTimeOffset for display, and the second turns
 * DateTimeOffset values back into TimestampOffset objects in place before they are handed on.
 * GetDatabaseField builds a CIM field, with its coded or range domain, from an IGraphProperty. The
 * remaining switch methods translate between esriFieldType, the CIM and Core FieldType enums,
 * esriFieldTypeMap and SupportedEsriFieldType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using braroZo;
using quaraRel;
using esriDataSourcesGDB;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Editing;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static partial class Utilities
  {
    /// <summary>
    /// Builds the editor in code rather than XAML. The box is driven by its data context:
    /// SelectedItem binds to CurrentCodedValue, and ItemsSource binds to
    /// DomainDataHolder.CodedValues. Application.Current.FindResource throws if the ComboBox style
    /// or the "RegularText" resource is missing, so both must be in the application's resources
    /// before this is called.
    /// </summary>
    public static PreviewComboBox CreateDomainValueEditorTemplate(object dataContext)
    {
      PreviewComboBox comboBox = new PreviewComboBox
      {
        Name = "domainCodedValueComboBox",
        Height = 24,
        Margin = new Thickness(1.0),
        StaysOpenOnEdit = false,
        DataContext = dataContext
      };
      // Turns on the auto-commit attached behavior, so the box relies on
      // ComboBoxAutoCommitBehavior being in place.
      ComboBoxAutoCommitBehavior.SetIsEnabled(comboBox, true);
      // Bases the style on the application's ComboBox style, so the box keeps the app's look and
      // only adds the focus trigger below.
      Style style = new Style(typeof(PreviewComboBox), (Style)Application.Current.FindResource(typeof(ComboBox)));
      Trigger focusTrigger = new Trigger();
      focusTrigger.Property = UIElement.IsKeyboardFocusWithinProperty;
      focusTrigger.Value = true;
      // While keyboard focus is anywhere inside the box, the drop-down is forced open, so tabbing
      // into the editor shows the list at once.
      focusTrigger.Setters.Add(new Setter(ComboBox.IsDropDownOpenProperty, true));
      style.Triggers.Add(focusTrigger);
      // Stored under its type key, the style acts as the implicit PreviewComboBox style within the
      // box's own resource scope.
      comboBox.Resources.Add(typeof(PreviewComboBox), style);
      comboBox.SetBinding(Selector.SelectedItemProperty, "CurrentCodedValue");
      comboBox.SetBinding(ItemsControl.ItemsSourceProperty, "DomainDataHolder.CodedValues");
      DataTemplate dataTemplate = new DataTemplate();
      FrameworkElementFactory textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
      textBlockFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
      textBlockFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(1.0));
      textBlockFactory.SetValue(AutomationProperties.AutomationIdProperty, "DomainValueEditorTemplate_TextBlock");
      // Each item's TextBlock shows Description by default. The DataTrigger added below replaces
      // that with Value, and a style trigger's setter takes precedence over the style's plain
      // setter.
      Style textBlockStyle = new Style(typeof(TextBlock), (Style) Application.Current.FindResource("RegularText"));
      Binding binding = new Binding("Description");
      textBlockStyle.Setters.Add(new Setter(TextBlock.TextProperty, binding));
      // The trigger's binding climbs to the nearest PreviewComboBox ancestor and reads
      // ShowDomainCodeDescription from its DataContext. Each item's own DataContext is a coded
      // value, not the editor's view model.
      RelativeSource relativeSource = new RelativeSource(RelativeSourceMode.FindAncestor);
      relativeSource.AncestorType = typeof (PreviewComboBox);
      relativeSource.AncestorLevel = 1;
      DataTrigger showValueTrigger = new DataTrigger();
      Binding showDescriptionBinding = new Binding();
      showDescriptionBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
      showDescriptionBinding.Path = new PropertyPath("DataContext.ShowDomainCodeDescription");
      showDescriptionBinding.RelativeSource = relativeSource;
      showValueTrigger.Binding = (BindingBase) showDescriptionBinding;
      // Only an exact false switches the item to its code. True, null, or a binding that does not
      // resolve all leave the description showing.
      showValueTrigger.Value = false;
      showValueTrigger.Setters.Add(new Setter(TextBlock.TextProperty, new Binding("Value")));
      textBlockStyle.Triggers.Add(showValueTrigger);
      textBlockFactory.SetValue(FrameworkElement.StyleProperty, textBlockStyle);
      dataTemplate.VisualTree = textBlockFactory;
      comboBox.ItemTemplate = dataTemplate;
      return comboBox;
    }

    /// <summary>
    /// Decides from the field type whether a date part is shown. Date, DateOnly and TimestampOffset
    /// return true. TimeOnly, other types and null return false.
    /// </summary>
    internal static bool ShowDate(esriFieldType? type)
    {
      return type == esriFieldType.esriFieldTypeDate || type == esriFieldType.esriFieldTypeDateOnly || type == esriFieldType.esriFieldTypeTimestampOffset;
    }

    /// <summary>
    /// Decides whether a time part is shown. Date, TimeOnly and TimestampOffset return true,
    /// DateOnly does not, and a null type gives false.
    /// </summary>
    internal static bool GetShowTime(esriFieldType? fieldType)
    {
      return fieldType == esriFieldType.esriFieldTypeDate || fieldType == esriFieldType.esriFieldTypeTimeOnly || fieldType == esriFieldType.esriFieldTypeTimestampOffset;
    }

    /// <summary>
    /// Milliseconds are shown only for Date and TimestampOffset. DateOnly and TimeOnly never show
    /// them, and null gives false.
    /// </summary>
    internal static bool GetShowMilliseconds(esriFieldType? fieldType)
    {
      return fieldType == esriFieldType.esriFieldTypeDate || fieldType == esriFieldType.esriFieldTypeTimestampOffset;
    }

    /// <summary>
    /// Returns the value to display and its field type, with the type finally chosen by
    /// MapObjectTypeToFieldType. An empty name or a null property list gives (null, null) before
    /// anything is inspected.
    /// </summary>
    internal static
      (object value, esriFieldType? fieldType) Get_Value_FieldType_FromValue(string name, object value, esriGraphDataValueType dataValueType, List<IGraphProperty> propList)
    {
      if (string.IsNullOrEmpty(name) || propList == null)
        return (null, null);

      // String is the starting type whenever no property definition supplies one, including the
      // timestamp-offset branch, which never consults the list.
      var type = esriFieldType.esriFieldTypeString;
      if (dataValueType == esriGraphDataValueType.esriGraphDataValueTypeDateTime && value is ITimestampOffset offset)
      {
        // The OLE Automation date becomes the clock time and GetOffsetInMinutes becomes the
        // offset. For example, -300 minutes gives an offset of -05:00. DateTimeOffset throws
        // ArgumentOutOfRangeException if the offset is not within ±14 hours.
        value = new DateTimeOffset(DateTime.FromOADate(offset.TimeStamp), TimeSpan.FromMinutes(offset.GetOffsetInMinutes()));
      }
      else
      {
        // Matching is ordinal and case-sensitive, and the first property with that name wins if
        // names repeat.
        var definedProp = propList?.FirstOrDefault(p => string.Equals(p.Name, name));

        if (definedProp != null)
        {
          type = definedProp.Type;
          // For geometry properties, the incoming value is discarded and replaced by the string
          // that GetGeometryString produces from the property definition.
          if (definedProp.Type == esriFieldType.esriFieldTypeGeometry)
            value = GetGeometryString(definedProp);
        }
      }
      type = MapObjectTypeToFieldType(value, dataValueType, type);
      return (value, type);
    }

    /// <summary>
    /// Works in place, turning DateTimeOffset entries back into TimestampOffset objects, the
    /// reverse of the conversion in Get_Value_FieldType_FromValue. EnsureWorkerThread runs first,
    /// so the method must be called off the UI thread. A null or empty array, or a false flag,
    /// leaves the values untouched.
    /// </summary>
    internal static void ReplaceTimestampOffsetValueWithComObject(PropValue[] propValues, bool hasTimestampOffsetChange)
    {
      ThreadHelper.EnsureWorkerThread();
      if (propValues == null || propValues.Length == 0)
        return;

      if (hasTimestampOffsetChange)
      {
        for (int i = 0; i < propValues.Length; i++)
        {
          // Every entry's inner propValues array must be non-null, because its Length is read
          // without a check.
          for (int j = 0; j < propValues[i].propValues.Length; j++)
          {
            if (propValues[i].propValues[j] is DateTimeOffset value)
            {
              TimestampOffset timestamp = new TimestampOffset();
              // Uses value.DateTime, the clock time as written, so the offset is stored separately
              // rather than folded into the timestamp.
              timestamp.TimeStamp = value.DateTime.ToOADate();
              ITimestampOffset timestampOffset = timestamp;
              // Total minutes are cast to short, so an offset of +05:30 is stored as 330.
              timestampOffset.PutOffsetInMinutes((short)value.Offset.TotalMinutes);
              propValues[i].propValues[j] = timestampOffset;
            }
          }
        }
      }
    }

    /// <summary>
    /// Maps the supported subset to esriFieldType. Unlike the converters below, which fall back to
    /// String, both a null input and any value not listed return null.
    /// </summary>
    internal static esriFieldType? GetEsriFieldTypeFromSupportedEsriFieldType(SupportedEsriFieldType? type)
    {
      if (type == null)
        return null;

      switch (type)
      {
        case SupportedEsriFieldType.SmallInteger:
          return esriFieldType.esriFieldTypeSmallInteger;
        case SupportedEsriFieldType.Integer:
          return esriFieldType.esriFieldTypeInteger;
        case SupportedEsriFieldType.Single:
          return esriFieldType.esriFieldTypeSingle;
        case SupportedEsriFieldType.Double:
          return esriFieldType.esriFieldTypeDouble;
        case SupportedEsriFieldType.String:
          return esriFieldType.esriFieldTypeString;
        case SupportedEsriFieldType.Date:
          return esriFieldType.esriFieldTypeDate;
        case SupportedEsriFieldType.Guid:
          return esriFieldType.esriFieldTypeGUID;
        case SupportedEsriFieldType.BigInteger:
          return esriFieldType.esriFieldTypeBigInteger;
        case SupportedEsriFieldType.DateOnly:
          return esriFieldType.esriFieldTypeDateOnly;
        case SupportedEsriFieldType.TimeOnly:
          return esriFieldType.esriFieldTypeTimeOnly;
        case SupportedEsriFieldType.TimestampOffset:
          return esriFieldType.esriFieldTypeTimestampOffset;
        case SupportedEsriFieldType.GlobalID:
          return esriFieldType.esriFieldTypeGlobalID;
        default:
          break;
      }
      return null;
    }

    /// <summary>
    /// Formats temporal values as text and returns whether it did. On a false return, returnValue
    /// is always the empty string.
    /// </summary>
    internal static bool GetValueStringIfValueIsTemporalType(object value, esriFieldType? type, out string returnValue)
    {
      returnValue = string.Empty;
      if (value is DateTime)
      {
        var temp = (DateTime)value;
        // A DateTime is formatted only when the type is Date, DateOnly or TimeOnly, each with its
        // own format string. Any other type, including TimestampOffset or null, returns false.
        switch(type)
        {
          case esriFieldType.esriFieldTypeDate:
            returnValue = temp.ToString(Utilities.GetFormatStringForDateTime());
            break;
          case esriFieldType.esriFieldTypeDateOnly:
            returnValue = temp.ToString(Utilities.GetFormatStringForDateOnly());
            break;
          case esriFieldType.esriFieldTypeTimeOnly:
            returnValue = temp.ToString(Utilities.GetFormatStringForTimeOnly());
            break;
          default:
            return false;
        }
        return true;
      }
      // A DateTimeOffset is always formatted with the offset format, whatever type is passed.
      if (value is DateTimeOffset)
      {
        var temp = (DateTimeOffset)value;
        returnValue = temp.ToString(Utilities.GetFormatStringForDateTimeOffset());
        return true;
      }
      return false;
    }

    /// <summary>
    /// Builds a CIM field description from a graph property. The property's name is used for both
    /// Name and AliasName, and its type is converted by ConvertGeodatabaseTypeToCimType. The
    /// property must be non-null, since its members are read without a check.
    /// </summary>
    internal static ArcGIS.Core.Internal.CIM.Field GetDatabaseField(IGraphProperty property)
    {
      var cimField = new ArcGIS.Core.Internal.CIM.Field
      {
        Name = property.Name,
        AliasName = property.Name,
        Editable = property.Editable,
        DefaultValue = property.DefaultValue,
        DomainFixed = property.DomainFixed,
        IsNullable = property.IsNullable,
        Type = Utilities.ConvertGeodatabaseTypeToCimType(property.Type),
        Length = property.Length,
        Precision = property.Precision,
        Scale = property.Scale,
        GeometryDef = (ArcGIS.Core.Internal.CIM.GeometryDef)property.GeometryDef,
        Required = property.Required
      };
      if (property.Domain != null)
      {
        // A coded-value domain is tested before a range domain. A domain that is neither leaves
        // cimField.Domain unassigned.
        var codedValueDomain = property.Domain as ICodedValueDomain;
        if (codedValueDomain != null)
        {
          ArcGIS.Core.Internal.CIM.CodedValueDomain cimCodedValueDomain = new ArcGIS.Core.Internal.CIM.CodedValueDomain
          {
            DomainName = property.Domain.Name,
            Description = property.Domain.Description,
            Owner = property.Domain.Owner,
            CodedValues = new ArcGIS.Core.Internal.CIM.CodedValue[0]
          };
          // Codes are copied in index order, from 0 to CodeCount - 1. Each entry pairs
          // get_Value(index) as the Code with the indexer's text as the Name, and the array is
          // rebuilt by Append and ToArray on each pass.
          for (int index = 0; index < codedValueDomain.CodeCount; ++index)
            cimCodedValueDomain.CodedValues = cimCodedValueDomain.CodedValues.Append(new ArcGIS.Core.Internal.CIM.CodedValue()
            {
                Code = codedValueDomain.get_Value(index), 
                Name = codedValueDomain[index] } ).ToArray();
          cimField.Domain = cimCodedValueDomain;
        }
        else
        {
          var rangeDomain = property.Domain as IRangeDomain;
          if (rangeDomain != null)
          {
            cimField.Domain = new ArcGIS.Core.Internal.CIM.RangeDomain()
            {
              DomainName = property.Domain.Name,
              Description = property.Domain.Description,
              Owner = property.Domain.Owner,
              MinValue = rangeDomain.MinValue,
              MaxValue = rangeDomain.MaxValue,
              FieldType = Utilities.ConvertGeodatabaseTypeToCimType(property.Domain.FieldType), 
            };
          }
        }
      }
      else
        cimField.Domain = null;
      return cimField;
    }

    /// <summary>
    /// SumValues and any unlisted policy both map to esriMergeSum. AreaWeighted maps to
    /// esriMergeWeightedSum, and DefaultValue maps to esriMergeDefault.
    /// </summary>
    private static ArcGIS.Core.Internal.CIM.esriMergePolicyType ConvertGeodatabaseMergePolicyToCimMergePolicy(
      quaraRel.esriMergePolicyType mergePolicy)
    {
      switch (mergePolicy)
      {
        case quaraRel.esriMergePolicyType.esriMPTSumValues:
          return ArcGIS.Core.Internal.CIM.esriMergePolicyType.esriMergeSum;
        case quaraRel.esriMergePolicyType.esriMPTAreaWeighted:
          return ArcGIS.Core.Internal.CIM.esriMergePolicyType.esriMergeWeightedSum;
        case quaraRel.esriMergePolicyType.esriMPTDefaultValue:
          return ArcGIS.Core.Internal.CIM.esriMergePolicyType.esriMergeDefault;
        default:
          return ArcGIS.Core.Internal.CIM.esriMergePolicyType.esriMergeSum;
      }
    }

    /// <summary>
    /// Each listed CIM type maps to the esriFieldType member of the same name. String and any type
    /// not listed fall through to esriFieldTypeString.
    /// </summary>
    internal static esriFieldType ConvertCimEsriFieldTypeToQuaraRelEsriFieldType(ArcGIS.Core.CIM.esriFieldType type)
    {
      switch (type)
      {
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeBigInteger:
          return esriFieldType.esriFieldTypeBigInteger;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeBlob:
          return esriFieldType.esriFieldTypeBlob;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDate:
          return esriFieldType.esriFieldTypeDate;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDateOnly:
          return esriFieldType.esriFieldTypeDateOnly;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble:
          return esriFieldType.esriFieldTypeDouble;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGeometry:
          return esriFieldType.esriFieldTypeGeometry;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGlobalID:
          return esriFieldType.esriFieldTypeGlobalID;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGUID:
          return esriFieldType.esriFieldTypeGUID;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger:
          return esriFieldType.esriFieldTypeInteger;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeOID:
          return esriFieldType.esriFieldTypeOID;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeRaster:
          return esriFieldType.esriFieldTypeRaster;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSingle:
          return esriFieldType.esriFieldTypeSingle;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSmallInteger:
          return esriFieldType.esriFieldTypeSmallInteger;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeTimeOnly:
          return esriFieldType.esriFieldTypeTimeOnly;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeTimestampOffset:
          return esriFieldType.esriFieldTypeTimestampOffset;
        case ArcGIS.Core.CIM.esriFieldType.esriFieldTypeXML:
          return esriFieldType.esriFieldTypeXML;
        default:
          return esriFieldType.esriFieldTypeString;
      }
    }

    /// <summary>
    /// Translates esriFieldType to the Core data FieldType member of the same name. String and any
    /// type not listed become FieldType.String.
    /// </summary>
    internal static ArcGIS.Core.Data.FieldType ConvertGeodatabaseTypeToDataFieldType(esriFieldType type)
    {
      switch (type)
      {
        case esriFieldType.esriFieldTypeBigInteger:
          return ArcGIS.Core.Data.FieldType.BigInteger;
        case esriFieldType.esriFieldTypeBlob:
          return ArcGIS.Core.Data.FieldType.Blob;
        case esriFieldType.esriFieldTypeDate:
          return ArcGIS.Core.Data.FieldType.Date;
        case esriFieldType.esriFieldTypeDateOnly:
          return ArcGIS.Core.Data.FieldType.DateOnly;
        case esriFieldType.esriFieldTypeDouble:
          return ArcGIS.Core.Data.FieldType.Double;
        case esriFieldType.esriFieldTypeGeometry:
          return ArcGIS.Core.Data.FieldType.Geometry;
        case esriFieldType.esriFieldTypeGlobalID:
          return ArcGIS.Core.Data.FieldType.GlobalID;
        case esriFieldType.esriFieldTypeGUID:
          return ArcGIS.Core.Data.FieldType.GUID;
        case esriFieldType.esriFieldTypeInteger:
          return ArcGIS.Core.Data.FieldType.Integer;
        case esriFieldType.esriFieldTypeOID:
          return ArcGIS.Core.Data.FieldType.OID;
        case esriFieldType.esriFieldTypeRaster:
          return ArcGIS.Core.Data.FieldType.Raster;
        case esriFieldType.esriFieldTypeSingle:
          return ArcGIS.Core.Data.FieldType.Single;
        case esriFieldType.esriFieldTypeSmallInteger:
          return ArcGIS.Core.Data.FieldType.SmallInteger;
        case esriFieldType.esriFieldTypeTimeOnly:
          return ArcGIS.Core.Data.FieldType.TimeOnly;
        case esriFieldType.esriFieldTypeTimestampOffset:
          return ArcGIS.Core.Data.FieldType.TimestampOffset;
        case esriFieldType.esriFieldTypeXML:
          return ArcGIS.Core.Data.FieldType.XML;
        default:
          return ArcGIS.Core.Data.FieldType.String;
      }
    }

    /// <summary>
    /// Inverse of ConvertCimEsriFieldTypeToQuaraRelEsriFieldType for the types both switches list.
    /// Anything else becomes the CIM String type.
    /// </summary>
    internal static ArcGIS.Core.CIM.esriFieldType ConvertGeodatabaseTypeToCimType(esriFieldType type)
    {
      switch (type)
      {
        case esriFieldType.esriFieldTypeBigInteger:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeBigInteger;
        case esriFieldType.esriFieldTypeBlob:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeBlob;
        case esriFieldType.esriFieldTypeDate:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDate;
        case esriFieldType.esriFieldTypeDateOnly:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDateOnly;
        case esriFieldType.esriFieldTypeDouble:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble;
        case esriFieldType.esriFieldTypeGeometry:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGeometry;
        case esriFieldType.esriFieldTypeGlobalID:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGlobalID;
        case esriFieldType.esriFieldTypeGUID:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGUID;
        case esriFieldType.esriFieldTypeInteger:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger;
        case esriFieldType.esriFieldTypeOID:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeOID;
        case esriFieldType.esriFieldTypeRaster:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeRaster;
        case esriFieldType.esriFieldTypeSingle:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSingle;
        case esriFieldType.esriFieldTypeSmallInteger:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSmallInteger;
        case esriFieldType.esriFieldTypeTimeOnly:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeTimeOnly;
        case esriFieldType.esriFieldTypeTimestampOffset:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeTimestampOffset;
        case esriFieldType.esriFieldTypeXML:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeXML;
        default:
          return ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString;
      }
    }

    /// <summary>
    /// Each listed type maps to the esriFieldTypeMap member of the same name, and anything else
    /// becomes esriFieldTypeMap_String. Convert_esriFieldTypeMap_to_esriFieldType below lists the
    /// same members, so a listed value survives a round trip unchanged.
    /// </summary>
    internal static esriFieldTypeMap Convert_esriFieldType_to_esriFieldTypeMap(esriFieldType type)
    {
      switch (type)
      {
        case esriFieldType.esriFieldTypeBigInteger:
          return esriFieldTypeMap.esriFieldTypeMap_BigInteger;
        case esriFieldType.esriFieldTypeBlob:
          return esriFieldTypeMap.esriFieldTypeMap_Blob;
        case esriFieldType.esriFieldTypeDate:
          return esriFieldTypeMap.esriFieldTypeMap_Date;
        case esriFieldType.esriFieldTypeDateOnly:
          return esriFieldTypeMap.esriFieldTypeMap_DateOnly;
        case esriFieldType.esriFieldTypeDouble:
          return esriFieldTypeMap.esriFieldTypeMap_Double;
        case esriFieldType.esriFieldTypeGeometry:
          return esriFieldTypeMap.esriFieldTypeMap_Geometry;
        case esriFieldType.esriFieldTypeGlobalID:
          return esriFieldTypeMap.esriFieldTypeMap_GlobalID;
        case esriFieldType.esriFieldTypeGUID:
          return esriFieldTypeMap.esriFieldTypeMap_GUID;
        case esriFieldType.esriFieldTypeInteger:
          return esriFieldTypeMap.esriFieldTypeMap_Integer;
        case esriFieldType.esriFieldTypeOID:
          return esriFieldTypeMap.esriFieldTypeMap_OID;
        case esriFieldType.esriFieldTypeRaster:
          return esriFieldTypeMap.esriFieldTypeMap_Raster;
        case esriFieldType.esriFieldTypeSingle:
          return esriFieldTypeMap.esriFieldTypeMap_Single;
        case esriFieldType.esriFieldTypeSmallInteger:
          return esriFieldTypeMap.esriFieldTypeMap_SmallInteger;
        case esriFieldType.esriFieldTypeTimeOnly:
          return esriFieldTypeMap.esriFieldTypeMap_TimeOnly;
        case esriFieldType.esriFieldTypeTimestampOffset:
          return esriFieldTypeMap.esriFieldTypeMap_TimestampOffset;
        case esriFieldType.esriFieldTypeXML:
          return esriFieldTypeMap.esriFieldTypeMap_XML;
        default:
          return esriFieldTypeMap.esriFieldTypeMap_String;
      }
    }

    /// <summary>
    /// Reverse of Convert_esriFieldType_to_esriFieldTypeMap. Unlisted map values, like unlisted
    /// field types going the other way, become String.
    /// </summary>
    internal static esriFieldType Convert_esriFieldTypeMap_to_esriFieldType(esriFieldTypeMap type)
    {
      switch (type)
      {
        case esriFieldTypeMap.esriFieldTypeMap_BigInteger:
          return esriFieldType.esriFieldTypeBigInteger;
        case esriFieldTypeMap.esriFieldTypeMap_Blob:
          return esriFieldType.esriFieldTypeBlob;
        case esriFieldTypeMap.esriFieldTypeMap_Date:
          return esriFieldType.esriFieldTypeDate;
        case esriFieldTypeMap.esriFieldTypeMap_DateOnly:
          return esriFieldType.esriFieldTypeDateOnly;
        case esriFieldTypeMap.esriFieldTypeMap_Double:
          return esriFieldType.esriFieldTypeDouble;
        case esriFieldTypeMap.esriFieldTypeMap_Geometry:
          return esriFieldType.esriFieldTypeGeometry;
        case esriFieldTypeMap.esriFieldTypeMap_GlobalID:
          return esriFieldType.esriFieldTypeGlobalID;
        case esriFieldTypeMap.esriFieldTypeMap_GUID:
          return esriFieldType.esriFieldTypeGUID;
        case esriFieldTypeMap.esriFieldTypeMap_Integer:
          return esriFieldType.esriFieldTypeInteger;
        case esriFieldTypeMap.esriFieldTypeMap_OID:
          return esriFieldType.esriFieldTypeOID;
        case esriFieldTypeMap.esriFieldTypeMap_Raster:
          return esriFieldType.esriFieldTypeRaster;
        case esriFieldTypeMap.esriFieldTypeMap_Single:
          return esriFieldType.esriFieldTypeSingle;
        case esriFieldTypeMap.esriFieldTypeMap_SmallInteger:
          return esriFieldType.esriFieldTypeSmallInteger;
        case esriFieldTypeMap.esriFieldTypeMap_TimeOnly:
          return esriFieldType.esriFieldTypeTimeOnly;
        case esriFieldTypeMap.esriFieldTypeMap_TimestampOffset:
          return esriFieldType.esriFieldTypeTimestampOffset;
        case esriFieldTypeMap.esriFieldTypeMap_XML:
          return esriFieldType.esriFieldTypeXML;
        default:
          return esriFieldType.esriFieldTypeString;
      }
    }
  }
}
