using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using CimField = ArcGIS.Core.Internal.CIM.Field;

namespace ArcGIS.Desktop.Internal.Mapping.Popups
{
  /// <summary>
  /// The pop-up of a map member as its authoring pages edit it: its CIM pop-up info, its fields and
  /// expressions, and the relationships whose fields it may show. Call on the MCT.
  /// </summary>
  public partial class PopupData
  {
    private readonly bool _isFeatureReductionPopup;

    public PopupData(MapMember mapMember, bool isFeatureReductionPopup = false)
    {
      MapMember = mapMember;
      _isFeatureReductionPopup = isFeatureReductionPopup;
      var service = ServiceManager.Find<IPopupService>();
      int layerId = ((IInternalMapMember)mapMember).ID;
      var description = new PopupInfoDescription();
      var fields = service.GetPopupInfo(mapMember.ProjectID, mapMember.Map.URI, layerId, isFeatureReductionPopup, ref description);
      PopupInfo = ArcGIS.Core.Internal.CIM.XmlUtil.FromXml<CIMPopupInfo>(description.popupInfoXml ?? description.defaultPopupInfoXml) ?? new CIMPopupInfo();
      FieldInfos = new ObservableCollection<PopupInfoField>((fields ?? Array.Empty<IFieldInfoInterop>()).Select(f => new PopupInfoField(f)));
      Expressions = (PopupInfo.ExpressionInfos ?? Array.Empty<CIMExpressionInfo>()).Select(e => new PopupInfoExpression(e)).ToList();
      var relates = service.GetRelateInfo(mapMember.ProjectID, layerId, mapMember.Map.URI, RelateRole.RelateRoleAny, true);
      AllRelationships = (relates ?? Array.Empty<IPopupRelateInfoInterop>()).Select(r => new PopupRelationship(r)).ToList();
    }

    public MapMember MapMember { get; }

    public CIMPopupInfo PopupInfo { get; }

    public ObservableCollection<PopupInfoField> FieldInfos { get; }

    public List<PopupInfoExpression> Expressions { get; }

    public List<PopupRelationship> AllRelationships { get; }

    /// <summary>The fields a data element shows when it uses the layer's fields: the pop-up's configured field descriptions, else every field.</summary>
    public IEnumerable<string> DefaultFields =>
      PopupInfo.FieldDescriptions?.Length > 0 ? PopupInfo.FieldDescriptions.Select(d => d.FieldName) : FieldInfos.Select(f => f.FieldName);

    /// <summary>The field that names a feature (the layer's display field), when the member's fields hold it.</summary>
    public PopupInfoField DisplayField
    {
      get
      {
        var name = (MapMember as BasicFeatureLayer)?.DisplayField ?? (MapMember as StandaloneTable)?.DisplayField;
        return string.IsNullOrEmpty(name) ? null : FieldInfos.FirstOrDefault(f => f.FieldName == name);
      }
    }

    /// <summary>Where the element stands among the pop-up's elements; -1 when it is not one of them.</summary>
    public int FindMediaInfoIndex(CIMMediaInfo mediaInfo) =>
      mediaInfo == null || PopupInfo.MediaInfos == null ? -1 : Array.IndexOf(PopupInfo.MediaInfos, mediaInfo);

    /// <summary>Puts newInfo in oldInfo's place, or after the pop-up's elements when oldInfo is not one of them.</summary>
    public void AddOrReplace(CIMMediaInfo oldInfo, CIMMediaInfo newInfo)
    {
      int index = FindMediaInfoIndex(oldInfo);
      if (index != -1)
        PopupInfo.MediaInfos[index] = newInfo;
      else
        PopupInfo.MediaInfos = (PopupInfo.MediaInfos ?? Array.Empty<CIMMediaInfo>()).Append(newInfo).ToArray();
    }

    /// <summary>Takes the element out of the pop-up.</summary>
    public void RemoveMediaInfo(CIMMediaInfo mediaInfo)
    {
      if (FindMediaInfoIndex(mediaInfo) != -1)
        PopupInfo.MediaInfos = PopupInfo.MediaInfos.Where(m => m != mediaInfo).ToArray();
    }

    /// <summary>
    /// Whether the pop-up is written over the fields it configures itself (its field descriptions)
    /// because its source gives none.
    /// </summary>
    public bool IsConfigFields => FieldInfos.Count == 0 && PopupInfo.FieldDescriptions?.Length > 0;

    /// <summary>The fields the pop-up configures, as its expressions are written over them.</summary>
    public ArcGIS.Core.Internal.CIM.Fields GetConfigFields() => new ArcGIS.Core.Internal.CIM.Fields
    {
      FieldArray = (PopupInfo.FieldDescriptions ?? Array.Empty<CIMPopupFieldDescription>())
        .Select(d => new CimField { Name = d.FieldName, AliasName = d.Alias ?? d.FieldName, Type = esriFieldType.esriFieldTypeString, IsNullable = true })
        .ToArray()
    };

    /// <summary>The expression and the configured fields it is validated against.</summary>
    public (string, ArcGIS.Core.Internal.CIM.Fields) GetConfigFieldsForValidate(string expression) => (expression, GetConfigFields());

    /// <summary>Writes the pop-up info back to the map member; message names the edit.</summary>
    public System.Threading.Tasks.Task CommitPopupInfo(string message)
    {
      if (_optionsSource != null)
        return _optionsSource.Commit(message);
      var popupInfoXml = PopupInfo.ToXml();
      return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
        ServiceManager.Find<IPopupService>().UpdatePopupInfo(MapMember.ProjectID, ((IInternalMapMember)MapMember).ID, _isFeatureReductionPopup, popupInfoXml));
    }
  }

  /// <summary>A field a pop-up can show, of the member itself or of a related table ("relationships/name/field").</summary>
  public class PopupInfoField
  {
    public PopupInfoField(IFieldInfoInterop fieldInfo, string relationshipName = null)
    {
      var root = XDocument.Parse(fieldInfo.GetFieldXML()).Root;
      string Value(string name) => root?.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value;
      Enum.TryParse(Value("Type"), out esriFieldType type);
      Field = new CimField { Name = Value("Name"), AliasName = Value("AliasName"), Type = type };
      string descriptionXml = fieldInfo.GetCIMFieldDescriptionXML();
      Description = string.IsNullOrEmpty(descriptionXml) ? null : ArcGIS.Core.Internal.CIM.XmlUtil.FromXml<CIMFieldDescription>(descriptionXml);
      FieldName = relationshipName == null ? Field.Name : $"relationships/{relationshipName}/{Field.Name}";
    }

    public CimField Field { get; }

    public CIMFieldDescription Description { get; }

    /// <summary>The name text uses for the field, with its relationship where it has one.</summary>
    public string FieldName { get; }

    public string EncodedField => "{" + FieldName + "}";

    public bool IsNumeric => Field.Type is esriFieldType.esriFieldTypeSmallInteger or esriFieldType.esriFieldTypeInteger
      or esriFieldType.esriFieldTypeBigInteger or esriFieldType.esriFieldTypeSingle or esriFieldType.esriFieldTypeDouble;

    public bool IsRaster => Field.Type == esriFieldType.esriFieldTypeRaster;

    /// <summary>The encoded name of a statistic of a related field, as "{relationships/name/field:SUM}".</summary>
    internal string GetEncodedFunctionFieldName(PopupFieldFunction function) => "{" + FieldName + ":" + function.ToString().ToUpperInvariant() + "}";

    public override string ToString() => $"{Field.AliasName ?? Field.Name} {EncodedField}";
  }

  /// <summary>A relationship of a pop-up's member whose related fields the pop-up may show.</summary>
  public class PopupRelationship
  {
    public PopupRelationship(IPopupRelateInfoInterop relateInfo)
    {
      Name = relateInfo.GetName();
      TableName = relateInfo.GetTableName();
      Cardinality = (RelationshipCardinality)((int)relateInfo.GetCardinality() + 1);
      IsAttachmentRelationship = relateInfo.IsAttachmentRelationship();
      FieldInfos = new ObservableCollection<PopupInfoField>((relateInfo.GetFields() ?? Array.Empty<IFieldInfoInterop>()).Select(f => new PopupInfoField(f, Name)));
    }

    public string Name { get; }

    /// <summary>The related table.</summary>
    public string TableName { get; }

    /// <summary>The relationship as its list shows it: its name, with its related table where that is known.</summary>
    public string DisplayName => string.IsNullOrEmpty(TableName) ? Name : $"{Name} ({TableName})";

    public RelationshipCardinality Cardinality { get; }

    public bool IsAttachmentRelationship { get; }

    public ObservableCollection<PopupInfoField> FieldInfos { get; }
  }

  /// <summary>The statistics a pop-up offers on the fields of a to-many relationship.</summary>
  internal static class PopupFieldFunctionHelper
  {
    public static readonly PopupFieldFunction[] RelationshipFunctions =
      { PopupFieldFunction.Count, PopupFieldFunction.Min, PopupFieldFunction.Max, PopupFieldFunction.Sum, PopupFieldFunction.Mean, PopupFieldFunction.StdDev };

    public static string GetDisplayText(PopupFieldFunction function) => function switch
    {
      PopupFieldFunction.Count => PopupsDockPaneRes.FunctionCount,
      PopupFieldFunction.Min => PopupsDockPaneRes.FunctionMin,
      PopupFieldFunction.Max => PopupsDockPaneRes.FunctionMax,
      PopupFieldFunction.Sum => PopupsDockPaneRes.FunctionSum,
      PopupFieldFunction.Mean => PopupsDockPaneRes.FunctionMean,
      PopupFieldFunction.StdDev => PopupsDockPaneRes.FunctionStdDev,
      _ => function.ToString()
    };
  }
}
