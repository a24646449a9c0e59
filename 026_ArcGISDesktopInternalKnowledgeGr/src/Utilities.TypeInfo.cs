/*
 * Supplies the knowledge graph investigation helpers for popup previews, type appearance, display
 * expressions and column configuration. Popup previews build a default table popup and sample
 * values, then format each sample through the field's number or date format, or through the field
 * type. Per-type appearance is read with GetTypeInfo, whose isNew output the UpdateOrCreate
 * methods use to choose between adding and updating the stored type info through
 * KnowledgeGraphModule. Each successful write marks the current project dirty, and most writes
 * also publish an InvestigationEvent. Several methods call ThreadHelper.EnsureWorkerThread and so
 * must run on a worker thread.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static partial class Utilities
  {
    #region Popup Content - Temp
    /// <summary>
    /// Builds a popup with a single table media item that lists the given property names in one
    /// grid column of width 100, with no border width and a black border color.
    /// </summary>
    internal static CIMPopupInfo GetDefaultPopupInfo(string[] propertyNames)
    {
      return new CIMPopupInfo
      {
        MediaInfos = new CIMMediaInfo[1]
        {
          new CIMTableMediaInfo
          {
            RefreshRateUnit = esriTimeUnits.esriTimeUnitsSeconds,
            RowSpan = 1,
            ColumnSpan = 1,
            Caption = "<div><p><span></span></p></div",
            Title = "<div><p><span></span></p></div",
            UseLayerFields = true,
            Fields = propertyNames
          }
        },
        GridLayout = new CIMPopupLayout
        {
          ColumnWidths = new double[1] { 100 },
          BorderWidth = 0,
          BorderColor = new CIMRGBColor
          {
            Values = new double[4] { 0, 0, 0, 100 }
          }
        }
      };
    }

    /// <summary>
    /// Runs on QueuedTask and returns a name-to-value map for the selected properties, taking each
    /// value from sampleValues when the name is present and otherwise from a type-based default
    /// string.
    /// </summary>
    internal static async Task<Dictionary<string, object>> GetSampleValues(List<PopupOptionsPropertiesSourcePropertyInfo> properties, CIMPopupInfo popupInfoSavedInInvestigation, Dictionary<string, object> sampleValues)
    {
      return await QueuedTask.Run(() =>
      {
        var propertiesToReturn = new Dictionary<string, object>();

        foreach (var template in properties)
        {
          // Unselected properties are skipped, and the first selected property with a given name
          // wins. For example, two selected entries named "Name" produce only one map entry.
          if (template.IsSelected == false || propertiesToReturn.ContainsKey(template.Name))
            continue;

          object value;

          // The fallback passes a null field description, so the type-based value is produced
          // without any number format.
          value = sampleValues.ContainsKey(template.Name) ? sampleValues[template.Name] : GetSampleValueStringByType(template.FieldType, null);

          switch (template.Name)
          {
            // The object ID property always gets 0, even when sampleValues holds a value for it.
            case ObjectIDPropName:
              value = 0; break;

            default:
              break;
          }
          propertiesToReturn.Add(template.Name, value);
        }

        return propertiesToReturn;
      });
    }

    /// <summary>
    /// Chooses formatting by the runtime type of the description's number format. Dates are parsed
    /// from the value's text, the numeric formats are parsed as double and handed to the mapping
    /// module, and anything else goes through the temporal-type helper. Any path that fails to
    /// parse ends at value.ToString().
    /// </summary>
    internal static string GetSampleValueStringByValue(object value, CIMPopupFieldDescription cfd, esriFieldType type)
    {
      string valueToReturn = string.Empty;
      bool hasNumberFormat = cfd != null && cfd.NumberFormat != null;
      // A null description or null format matches no type pattern, so it reaches the default
      // branch.
      switch (cfd?.NumberFormat)
      {
        case CIMDateFormat cifd:
          if (DateTime.TryParse(value.ToString(), out DateTime valueAsDateTimeUsingDateFormat))
          {
            if (hasNumberFormat)
              return valueAsDateTimeUsingDateFormat.ToString((cfd.NumberFormat as CIMDateFormat).Format);
            else
            {
              return valueAsDateTimeUsingDateFormat.ToString(GetFormatStringForDateTime());
            }
          }
          // Text that does not parse as a DateTime falls through to the plain ToString result.
          break;

        // numeric
        case CIMCurrencyFormat _:
        case CIMScientificNumberFormat _:
        case CIMAngleFormat _:
        case CIMDirectionFormat _:
        case CIMFractionFormat _:
        case CIMCustomNumberFormat _:
        case CIMLatLonFormat _:
        case CIMPercentageFormat _:
        case CIMRateFormat _:
          if (double.TryParse(value.ToString(), out double valueAsDouble))
            return KnowledgeGraphModule.MappingModule.InternalQueryStringFromNumberFormat(cfd?.NumberFormat, valueAsDouble);

          break;

        default:
          // The CIM field type is converted before the temporal check, because that helper takes
          // the converted enum.
          if (GetValueStringIfValueIsTemporalType(value, ConvertCimEsriFieldTypeToQuaraRelEsriFieldType(type), out string sampleValueString))
            return sampleValueString;
          break;
      }

      return value.ToString();
    }

    /// <summary>
    /// Starts from the sample object stored in sampleValues under the field type. A numeric number
    /// format is tried first, whatever the field type is. The field type then selects date, time or
    /// numeric formatting. The result is an empty string when the stored sample does not have the
    /// runtime type that the branch tests for.
    /// </summary>
    internal static string GetSampleValueStringByType(esriFieldType type, CIMPopupFieldDescription cfd)
    {
      string sampleValueString = string.Empty;
      bool hasNumberFormat = cfd != null && cfd.NumberFormat != null;
      object sampleValue = sampleValues[type];

      CIMNumberFormat numberFormat = cfd?.NumberFormat;
      if (numberFormat != null)
      {
        // Only the numeric format kinds are handled here; a CIMDateFormat, or a numeric format
        // whose sample does not parse, continues to the field-type switch.
        switch (numberFormat)
        {
          case CIMCurrencyFormat _:
          case CIMScientificNumberFormat _:
          case CIMAngleFormat _:
          case CIMDirectionFormat _:
          case CIMFractionFormat _:
          case CIMCustomNumberFormat _:
          case CIMLatLonFormat _:
          case CIMPercentageFormat _:
          case CIMRateFormat _:
            if (double.TryParse(sampleValue.ToString(), out double sampleValueAsDouble))
              return KnowledgeGraphModule.MappingModule.InternalQueryStringFromNumberFormat(cfd?.NumberFormat, sampleValueAsDouble);

            break;
        }
      }

      switch (type)
      {
        case esriFieldType.esriFieldTypeDate:
          // For the date-like types, a format on the description is used as a CIMDateFormat
          // pattern; otherwise the matching default format getter is used.
          if (sampleValue is DateTime sampleValueAsDateTimeUsingDateFormat)
          {
            if (hasNumberFormat)
              sampleValueString = sampleValueAsDateTimeUsingDateFormat.ToString((cfd.NumberFormat as CIMDateFormat).Format);
            else
            {
              sampleValueString = sampleValueAsDateTimeUsingDateFormat.ToString(GetFormatStringForDateTime());
            }
          }
          break;

        case esriFieldType.esriFieldTypeDateOnly:
          if (sampleValue is DateTime sampleValueAsDateTimeOnly)
          {
            if (hasNumberFormat)
              sampleValueString = sampleValueAsDateTimeOnly.ToString((cfd.NumberFormat as CIMDateFormat).Format);
            else
            {
              sampleValueString = sampleValueAsDateTimeOnly.ToString(GetFormatStringForDateOnly());
            }
          }
          break;

        case esriFieldType.esriFieldTypeTimeOnly:
          if (sampleValue is DateTime sampleValueAsTimeOnly)
          {
            if (hasNumberFormat)
              sampleValueString = sampleValueAsTimeOnly.ToString((cfd.NumberFormat as CIMDateFormat).Format);
            else
            {
              sampleValueString = sampleValueAsTimeOnly.ToString(GetFormatStringForTimeOnly());
            }
          }
          break;

        case esriFieldType.esriFieldTypeTimestampOffset:
          // Timestamp-offset fields expect a DateTimeOffset sample rather than a DateTime.
          if (sampleValue is DateTimeOffset sampleValueAsDateTimeOffset)
          {
            if (hasNumberFormat)
              sampleValueString = sampleValueAsDateTimeOffset.ToString((cfd.NumberFormat as CIMDateFormat).Format);
            else
            {
              sampleValueString = sampleValueAsDateTimeOffset.ToString(GetFormatStringForDateTimeOffset());
            }
          }
          break;

        // numeric
        case esriFieldType.esriFieldTypeBlob:
        case esriFieldType.esriFieldTypeDouble:
        case esriFieldType.esriFieldTypeGlobalID:
        case esriFieldType.esriFieldTypeGUID:
        case esriFieldType.esriFieldTypeInteger:
        case esriFieldType.esriFieldTypeOID:
        case esriFieldType.esriFieldTypeRaster:
        case esriFieldType.esriFieldTypeSingle:
          // These types, including GUID, blob and raster, are formatted only when their sample is
          // a double. Any other sample breaks out of the switch and leaves the empty string.
          if (sampleValue is double sampleValueAsDouble)
            if (hasNumberFormat)
              return KnowledgeGraphModule.MappingModule.InternalQueryStringFromNumberFormat(cfd?.NumberFormat, sampleValueAsDouble);
            else
              return sampleValueAsDouble.ToString();

          break;

        default:
          // Every field type not listed above is returned as the sample's ToString text, with no
          // formatting.
          sampleValueString = sampleValue.ToString();
          break;
      }

      return sampleValueString;
    }

    #endregion Popup Content - Temp

    #region Display Expression

    /// <summary>
    /// Returns an empty map for a null connection. Otherwise it serializes the workspace connection
    /// to XML and asks the knowledge graph service for the matching data connection XML. It then
    /// upgrades and deserializes that XML and stores the result under the KGGraphDataConnection
    /// key, where a failed cast stores null.
    /// </summary>
    internal static Dictionary<PopupPropertySourceArcadeObject, object> GetArcadePropertyObject(CIMWorkspaceConnection dataConnection)
    {
      var dict = new Dictionary<PopupPropertySourceArcadeObject, object>();
      if (dataConnection != null)
      {
        CIMKnowledgeGraphDataConnection cimKnowledgeGraphDataConnection = XmlUtil.UpgradeAndDeserializeCIMObject(KnowledgeGraphModule.KnowledgeGraphService.GetKnowledgeGraphDataConnectionFromWorkspaceConnection(XmlUtil.ToXml(dataConnection))) as CIMKnowledgeGraphDataConnection;
        dict[PopupPropertySourceArcadeObject.KGGraphDataConnection] = cimKnowledgeGraphDataConnection;
      }
      return dict;
    }

    #endregion Display Expression

    #region Knowledge Graph Source

    /// <summary>
    /// Shows a single-selection browse dialog limited to knowledge graph items, starting in online
    /// user content. The environment is returned so the caller can read the chosen item alongside
    /// the dialog result.
    /// </summary>
    internal static void BrowseForDataSource(out BrowseEnvironment browseEnv, out bool? dialogResult)
    {
      browseEnv = new BrowseEnvironment(KnowledgeGraphConstants.KnowledgeGraphItemBrowseFilter)
      {
        InitialLocation = "esri_browsePlaces_Online_UserContent",
        Title = Properties.Resources.BrowseDataSource,
        IsMultipleSelect = false,
        SaveLocation = true,
      };

      dialogResult = BrowseDialog.ShowDialog(browseEnv);
    }

    #endregion Knowledge Graph Source

    #region CIMDataConnection extension

    /// <summary>
    /// Returns null for null or empty XML; otherwise it deserializes a general CIMDataConnection
    /// and converts it into a workspace connection.
    /// </summary>
    internal static CIMWorkspaceConnection GetCIMWorkspaceConnection(string xml)
    {
      if (string.IsNullOrEmpty(xml))
        return null;

      var cimdataconnection = XmlUtil.DeserializeXMLEx<CIMDataConnection>(xml, false);
      return DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(cimdataconnection);
    }

    #endregion CIMDataConnection extension

    #region GetArcadeNode

    /// <summary>
    /// Re-indents JSON by parsing it into a JsonElement and serializing it again with
    /// WriteIndented. Input that is not valid JSON makes Deserialize throw a JsonException.
    /// </summary>
    internal static string FormatJson(string unformattedJson)
    {
      var options = new JsonSerializerOptions()
      {
        WriteIndented = true
      };

      var concreteObject = JsonSerializer.Deserialize<JsonElement>(unformattedJson);
      var formattedJson = JsonSerializer.Serialize(concreteObject, options);
      return formattedJson;
    }

    #endregion GetArcadeNode

    #region Type Symbology

    /// <summary>
    /// Renders a style-item preview of the symbol reference into a bitmap. Note that the preview
    /// call takes width before height, unlike this method's parameters. Returns null when the XML
    /// is blank or no preview buffer is produced.
    /// </summary>
    internal static ImageSource GetSymbolImageSourceFromSymbolReferenceXmlForSymbolPicker(string symbolReferenceXml, int height = 16, int width = 16)
    {
      if (string.IsNullOrWhiteSpace(symbolReferenceXml))
        return null;

      var previewBuffer = SymbolUtil.GenerateStyleItemPreviewBuffer(symbolReferenceXml, width, height, true);

      if (previewBuffer == null)
        return null;

      var source = Framework.Utilities.BitmapUtil.CreateBitmapFromBuffer(previewBuffer.GetBuffer(), previewBuffer.GetSize());
      // Freezing makes the bitmap read-only, so it can be used from a thread other than the one
      // that created it.
      if (source != null && source.CanFreeze && !source.IsFrozen)
        source.Freeze();
      return source;
    }

    /// <summary>
    /// Fetches the stored type info XML for the current project and investigation. Service
    /// exceptions are only traced, so a failed read is treated like a type with no stored info. In
    /// that case a fresh object carrying only the type name is returned with isNew set to true, and
    /// the caller must pass isNew on to the UpdateOrCreate methods.
    /// </summary>
    internal static void GetTypeInfo(string investigationCimPath, string typeName, out bool isNew, out CIMKnowledgeGraphInvestigationTypeInfo typeInfo)
    {
      ThreadHelper.EnsureWorkerThread();
      string typeInfoXml = string.Empty;
      try
      {
        typeInfoXml = KnowledgeGraphModule.KGService_GetTypeInfoXML(ArcGIS.Desktop.Core.Project.Current.ID, investigationCimPath, typeName);
      }
      catch (Exception ex)
      {
        Trace.TraceError(ex.Message);
      }

      isNew = false;
      if (!string.IsNullOrEmpty(typeInfoXml))
      {
        typeInfo = XmlUtil.FromXml<CIMKnowledgeGraphInvestigationTypeInfo>(typeInfoXml);
      }
      else
      {
        isNew = true;
        typeInfo = new CIMKnowledgeGraphInvestigationTypeInfo();
        typeInfo.TypeName = typeName;
      }
    }

    /// <summary>
    /// Replaces the type's symbol, clearing it when the XML is empty. The type info is then written
    /// with Add or Update according to isNew, the project is marked dirty, and UpdateSymbology is
    /// published with the type name and the raw symbol XML. Nothing happens when typeInfo is null.
    /// </summary>
    internal static void UpdateOrCreateSymbolRefInTypeInfo(string investigationCimPath, string typeName, string symbolReferenceXml, bool isNew, CIMKnowledgeGraphInvestigationTypeInfo typeInfo)
    {
      ThreadHelper.EnsureWorkerThread();

      CIMSymbolReference symbolRef = string.IsNullOrEmpty(symbolReferenceXml) ? null : XmlUtil.FromXml<CIMSymbolReference>(symbolReferenceXml);

      if (typeInfo != null)
      {
        // The in-memory assignment happens before the try, so if the service call throws, typeInfo
        // keeps the new symbol while the stored copy is unchanged.
        typeInfo.Symbol = symbolRef;
        try
        {
          if (isNew)
          {
            KnowledgeGraphModule.KGService_AddTypeInfo(ArcGIS.Desktop.Core.Project.Current.ID, investigationCimPath, XmlUtil.ToXml<CIMKnowledgeGraphInvestigationTypeInfo>(typeInfo));
          }
          else
          {
            KnowledgeGraphModule.KGService_UpdateTypeInfo(ArcGIS.Desktop.Core.Project.Current.ID, investigationCimPath, XmlUtil.ToXml<CIMKnowledgeGraphInvestigationTypeInfo>(typeInfo));
          }

          ArcGIS.Desktop.Core.Project.Current.SetDirty(true);
          InvestigationEvent.PublishAsync(new InvestigationEventArgs(investigationCimPath, new Tuple<string, string>(typeName, symbolReferenceXml), InvestigationEventAction.UpdateSymbology));
        }
        catch (Exception ex)
        {
          Trace.TraceError(ex.Message);
        }
      }
    }

    /// <summary>
    /// Works like the symbol update, but for the display expression. The published payload is the
    /// expression text, or null when the expression is cleared, rather than the XML.
    /// </summary>
    internal static void UpdateOrCreateDisplayExpressionInTypeInfo(string investigationCimPath, string typeName, string displayExpressionXml, bool isNew, CIMKnowledgeGraphInvestigationTypeInfo typeInfo)
    {
      var displayExpressionInfo = string.IsNullOrEmpty(displayExpressionXml) ? null : XmlUtil.FromXml<CIMExpressionInfo>(displayExpressionXml);
      if (typeInfo != null)
      {
        typeInfo.DisplayExpressionInfo = displayExpressionInfo;
        try
        {
          if (isNew)
          {
            KnowledgeGraphModule.KGService_AddTypeInfo(ArcGIS.Desktop.Core.Project.Current.ID, investigationCimPath, XmlUtil.ToXml<CIMKnowledgeGraphInvestigationTypeInfo>(typeInfo));
          }
          else
          {
            KnowledgeGraphModule.KGService_UpdateTypeInfo(ArcGIS.Desktop.Core.Project.Current.ID, investigationCimPath, XmlUtil.ToXml<CIMKnowledgeGraphInvestigationTypeInfo>(typeInfo));
          }

          ArcGIS.Desktop.Core.Project.Current.SetDirty(true);
          InvestigationEvent.PublishAsync(new InvestigationEventArgs(investigationCimPath, new Tuple<string, string>(typeName, displayExpressionInfo?.Expression), InvestigationEventAction.UpdateDisplayExpression));
        }
        catch (Exception ex)
        {
          Trace.TraceError(ex.Message);
        }
      }
    }

    /// <summary>
    /// This method stores the property info (which are merged with the latest data model properties for the provided type)
    /// in the provided <paramref name="typeInfo"/>, and updates the type info in the library.
    /// </summary>
    /// <param name="investigationCimPath"></param>
    /// <param name="typeName"></param>
    /// <param name="propInfos"></param>
    /// <param name="isNew"></param>
    /// <param name="typeInfo"></param>
    /// <param name="publishEvent">Can be used to specify whether or not to publish the updated event</param>
    internal static void UpdateOrCreatePropertyInfo(string investigationCimPath, string typeName, List<CIMKnowledgeGraphTypePropertyInfo> propInfos, bool isNew, CIMKnowledgeGraphInvestigationTypeInfo typeInfo, bool publishEvent = true)
    {
      if (typeInfo != null)
      {
        // A null list clears the stored property infos.
        typeInfo.PropertyInfos = propInfos?.ToArray();
        try
        {
          if (isNew)
          {
            // A new type info is serialized with SerializeCartoXObject, while an existing one uses
            // ToXml.
            KnowledgeGraphModule.KGService_AddTypeInfo(ArcGIS.Desktop.Core.Project.Current.ID, investigationCimPath, XmlUtil.SerializeCartoXObject(typeInfo));
          }
          else
          {
            KnowledgeGraphModule.KGService_UpdateTypeInfo(ArcGIS.Desktop.Core.Project.Current.ID, investigationCimPath, XmlUtil.ToXml(typeInfo));
          }

          // The project is marked dirty even when publishEvent is false; only the
          // UpdatePropertyInfos notification is skipped.
          ArcGIS.Desktop.Core.Project.Current.SetDirty(true);

          if (publishEvent)
          {
            InvestigationEvent.PublishAsync(new InvestigationEventArgs(investigationCimPath, new Tuple<string, List<CIMKnowledgeGraphTypePropertyInfo>>(typeName, propInfos), InvestigationEventAction.UpdatePropertyInfos));
          }
        }
        catch (Exception ex)
        {
          Trace.TraceError(ex.Message);
        }
      }
    }

    /// <summary>
    /// Shows the configure-columns dialog; in test mode it skips the dialog and uses
    /// mvvmTestHelper, which must be a boxed bool. Cancel restores the items cloned beforehand. On
    /// OK, the rows are converted into property infos and saved through the view model under the
    /// provenance type name.
    /// </summary>
    internal static async Task<bool> TryUpdateProvenanceColumnsCollectionAndSavePropertyInfos(
      ConfigureColumnsManagerViewModel configureColumnsManager,
      ProvenanceColumnCollection ProvenanceColumnsCollection,
      IKnowledgeGraphViewVM knowledgeGraphViewVM,
      string dataModelProvenanceTypeName,
      object mvvmTestHelper)
    {
      ConfigureColumnsManagerViewModel columnManagerViewModel = configureColumnsManager;
      // DialogResult is cleared first, so a result left over from an earlier showing is not read
      // as this one.
      columnManagerViewModel.DialogResult = null;
      List<object> iListBeforeShowingDialog = configureColumnsManager.CloneItems();

      // In test mode the return of the dialog should be TestHelper.ReturnDialogResult
      // so we needn't show the dialog
      if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
      {
        Internal.Framework.DialogManager.ShowDialog(configureColumnsManager);
      }
      else
      {
        configureColumnsManager.DialogResult = (bool)mvvmTestHelper;
      }

      bool? bResult = configureColumnsManager.DialogResult;
      // A null result and a false result are both handled as a cancel and return false.
      if (bResult == null || bResult == false)
      {
        configureColumnsManager.Restore(iListBeforeShowingDialog);
        return false;
      }

      // Save to propInfos
      var propInfos = new List<CIMKnowledgeGraphTypePropertyInfo>();
      // Only rows that implement ICustomColumn are saved, and their order in ItemsView becomes the
      // order of the saved list. The value column is stored under the localized value header
      // rather than its own name.
      foreach (var row in configureColumnsManager.ItemsView)
      {
        if (row is ICustomColumn customColumn)
        {
          propInfos.Add(new CIMKnowledgeGraphTypePropertyInfo()
          {
            PropertyName = customColumn.IsValueColumn ? Properties.Resources.Value_HeaderString : customColumn.Name,
            IsVisible = customColumn.IsVisible
          });
        }
      }

      knowledgeGraphViewVM.PropertyInfos[dataModelProvenanceTypeName] = propInfos;
      await knowledgeGraphViewVM.SavePropertyInfosAsync(dataModelProvenanceTypeName);

      ArcGIS.Desktop.Core.Project.Current.SetDirty(true);
      return true;
    }

    /// <summary>
    /// Recolors an existing symbol for a type and writes it back through
    /// UpdateOrCreateSymbolRefInTypeInfo. When the path is empty or no symbol is stored, nothing is
    /// written, so this never creates a symbol.
    /// </summary>
    internal static void UpdateSymbolColor(string investigationCimPath, string typeName, CIMColor color)
    {
      if (string.IsNullOrEmpty(investigationCimPath))
        return;

      // get the typeinfo
      GetTypeInfo(investigationCimPath, typeName, out bool isNew, out CIMKnowledgeGraphInvestigationTypeInfo existing);

      string symXml = null;
      if (existing != null && existing.Symbol != null && existing.Symbol.Symbol != null)
      {
        CIMSymbol sym = existing.Symbol.Symbol;
        sym.ApplySymbolColor(false, color);
        // create the new (or updated) symbol XML
        existing.Symbol.Symbol = sym;
        symXml = XmlUtil.SerializeCartoXObject(existing.Symbol);

        // update or write the type info with the new symbol xml
        UpdateOrCreateSymbolRefInTypeInfo(investigationCimPath, typeName, symXml, isNew, existing);
      }
    }

    #endregion Type Symbology

    #region Display

    /// <summary>
    /// Checks if the given string can be confirmed as a valid web url.
    /// </summary>
    /// <param name="text"></param>
    /// <param name="uri"></param>
    internal static bool IsTextNavigatable(string text, out Uri uri)
    {
      // True only when the text parses as an absolute URI and the hyperlink helper accepts that
      // URI.
      return Uri.TryCreate(text, UriKind.Absolute, out uri) && TableHyperlinkHelper.IsSafeUri(uri, true);
    }

    /// <summary>
    /// Returns true only when the trimmed expression is exactly "$feature." plus one field name,
    /// compared without regard to case. For example, " $feature.Name " gives true with "Name".
    /// "$feature.A + $feature.B" finds two fields and gives false. "Upper($feature.Name)" gives
    /// false, but leaves propertyName set to "Name".
    /// </summary>
    internal static bool TryGetSimplePropertyExpression(string expression, out string propertyName)
    {
      propertyName = null;
      if (string.IsNullOrEmpty(expression))
        return false;

      string[] fieldNames = null;
      expression = expression.Trim();

      var fieldNamesStr = TextExpressionUtils.QueryFieldNamesInExpression(expression, ",", LabelExpressionEngine.Arcade);
      if (!string.IsNullOrEmpty(fieldNamesStr))
        fieldNames = fieldNamesStr.Split(',');

      // check it only has one field
      if (fieldNames == null || fieldNames.Count() != 1)
        return false;

      // grab that field
      propertyName = fieldNames.FirstOrDefault();
      if (string.IsNullOrEmpty(propertyName))
        return false;

      // ensure it's got the feature prefix
      string exp = "$feature." + propertyName;
      if (!string.Equals(expression, exp, StringComparison.OrdinalIgnoreCase))
        return false;

      return true;
    }

    /// <summary>
    /// Fills the display value of a query result. When the selection affects the ribbon, it first
    /// tries the helper's display expression with the pane's domain-description setting and domain
    /// information. If that expression does not run, it falls back to GetDisplayExpressionValue
    /// with the same options. Otherwise it calls GetDisplayExpressionValue without the domain
    /// arguments.
    /// </summary>
    internal static async void SetDisplayExpression(esriDataSourcesGDB.IGraphNamedObjectValue graphNamedObjectValue, QueryResultsManager qrm, QueryResultValue_NamedObject qrv_no)
    {
      Utilities.ThreadHelper.EnsureWorkerThread();
      var isEntity = graphNamedObjectValue is esriDataSourcesGDB.IGraphEntityValue;
      if (qrm.SelectionAffectsRibbon)
      {
        var showDomainCodeDescription = false;
        if (qrm.AssociatedInvestigationInstanceID != null)
        {
          // The domain-description flag stays false when there is no associated pane or when the
          // pane is not a KnowledgeGraphViewVM.
          if (ArcGIS.Desktop.Framework.FrameworkApplication.Panes.FindPane(qrm.AssociatedInvestigationInstanceID.Value) is KnowledgeGraphViewVM kgVm)
          {
            showDomainCodeDescription = kgVm.ShowDomainCodeDescription;
          }
        }
        var domainDict = qrm.DomainHelper.GetDomainInformation(qrv_no.Type);

        var (executed, displayExpressionValue, domainCode) = await qrm.DisplayExpressionHelper.ExecuteDisplayExpressionAsync(qrv_no.Type, graphNamedObjectValue, showDomainCodeDescription, domainDict);
        if (!executed)
        {
          (qrv_no.DisplayExpressionValue, _, qrv_no.DisplayPropertyName) = GetDisplayExpressionValue(graphNamedObjectValue, qrm.DataConnection, isEntity ? KnowledgeGraphItemType.Entity : KnowledgeGraphItemType.Relationship, qrv_no.Type, showDomainCodeDescription, domainDict);
        }
        else
        {
          qrv_no.DisplayExpressionValue = displayExpressionValue;
          // DomainCode is assigned only on this path; the fallback paths set the display property
          // name instead.
          qrv_no.DomainCode = domainCode;
        }
      }
      else
      {
        (qrv_no.DisplayExpressionValue, _, qrv_no.DisplayPropertyName) = GetDisplayExpressionValue(graphNamedObjectValue, qrm.DataConnection, isEntity ? KnowledgeGraphItemType.Entity : KnowledgeGraphItemType.Relationship, qrv_no.Type);
      }
    }

    #endregion Display

    #region Document Preview

    /// <summary>
    /// Returns a frozen icon for the file extension. An empty extension, a missing image or an
    /// image that cannot be frozen all give the Text_File16 image instead.
    /// </summary>
    internal static ImageSource GetDocumentIcon(string fileExtension, bool largeSize = false)
    {
      Utilities.ThreadHelper.EnsureWorkerThread();
      const string fallBackIconSourceName = "Text_File16";
      if (string.IsNullOrEmpty(fileExtension))
        return GetImage(fallBackIconSourceName);

      var image = DocumentHelper.GetImageSource(fileExtension, largeSize);
      if (image != null)
      {
        if (image.CanFreeze)
        {
          image.Freeze();
          return image;
        }
        else
          return GetImage(fallBackIconSourceName);
      }
      else
        return GetImage(fallBackIconSourceName);
    }

    #endregion Document Preview

    #region Type Appearance - Web Link

    /// <summary>
    /// Stores or clears the type's popup and writes the type info as the other UpdateOrCreate
    /// methods do, but publishes no investigation event.
    /// </summary>
    internal static void UpdateOrCreatePopupInTypeInfo(string investigationCimPath, string typeName, string popupXml, bool isNew, CIMKnowledgeGraphInvestigationTypeInfo typeInfo)
    {
      ThreadHelper.EnsureWorkerThread();

      CIMPopupInfo popup = string.IsNullOrEmpty(popupXml) ? null : XmlUtil.FromXml<CIMPopupInfo>(popupXml);

      if (typeInfo != null)
      {
        typeInfo.PopupInfo = popup;
        try
        {
          if (isNew)
          {
            KnowledgeGraphModule.KGService_AddTypeInfo(ArcGIS.Desktop.Core.Project.Current.ID, investigationCimPath, XmlUtil.ToXml<CIMKnowledgeGraphInvestigationTypeInfo>(typeInfo));
          }
          else
          {
            KnowledgeGraphModule.KGService_UpdateTypeInfo(ArcGIS.Desktop.Core.Project.Current.ID, investigationCimPath, XmlUtil.ToXml<CIMKnowledgeGraphInvestigationTypeInfo>(typeInfo));
          }
          ArcGIS.Desktop.Core.Project.Current.SetDirty(true);
        }
        catch (Exception ex)
        {
          Trace.TraceError(ex.Message);
        }
      }
    }

    #endregion Type Appearance - Weblink

    #region Order Provenance List

    /// <summary>
    /// Sorts properties by the position of their first matching entry in propertyInfos, using
    /// exact, case-sensitive names, and then removes those marked invisible. Unmatched properties
    /// sort last with int.MaxValue, keep their relative order because OrderBy is stable, and stay
    /// visible. For example, infos [B visible, A hidden] and list [A, C, B] sort to [B, A, C] and
    /// filter to [B, C]. A null propertyInfos returns the list unchanged.
    /// </summary>
    internal static List<InstanceProperty> OrderListofPropertiesBasedonPropertyInfos(List<CIMKnowledgeGraphTypePropertyInfo> propertyInfos, List<InstanceProperty> list)
    {
      if (propertyInfos != null)
      {
        list =
          list.OrderBy(p =>
          {
            var pInfo = propertyInfos.FirstOrDefault(x => string.Equals(x.PropertyName, p.Name));
            if (pInfo == null)
            {
              return int.MaxValue;
            }
            return propertyInfos.IndexOf(pInfo);
          }).ToList();
        list = list.Where(p =>
        {
          var pInfo = propertyInfos.FirstOrDefault(x => string.Equals(x.PropertyName, p.Name));
          if (pInfo == null)
            return true;
          return pInfo.IsVisible;
        }).ToList();
      }

      return list;
    }

    #endregion Order Provenance List

    #region ProvenanceView

    /// <summary>
    /// Maps the visibility column header to the "IsVisible" property name and returns any other
    /// header's tag text as is. A null header, or a tag that is not a string, yields null.
    /// </summary>
    internal static string GetPropertyNameFromColumnHeader(GridViewColumnHeader headerClicked)
    {
      var tag = headerClicked?.Tag as string;
      return string.Equals(tag, Properties.Resources.ConfigureColumnsManagerView_Visibility) ? "IsVisible" : tag;
    }

    #endregion ProvenanceView
  }
}
