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
  public class PopupData
  {
    public PopupData(MapMember mapMember, bool isFeatureReductionPopup = false)
    {
      MapMember = mapMember;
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
      Cardinality = (RelationshipCardinality)((int)relateInfo.GetCardinality() + 1);
      IsAttachmentRelationship = relateInfo.IsAttachmentRelationship();
      FieldInfos = new ObservableCollection<PopupInfoField>((relateInfo.GetFields() ?? Array.Empty<IFieldInfoInterop>()).Select(f => new PopupInfoField(f, Name)));
    }

    public string Name { get; }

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
