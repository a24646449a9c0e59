using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class SAModelsUtil
  {
    /// <summary>
    /// The classes of a criterion's unique (category 0) or range (category 1) transform as the engine takes them: the
    /// unique classes' texts and values (from and to the class value), or the ranges' bounds; their suitability values;
    /// the transform's field. All null (the field empty) for another category or a transform with no classes.
    /// </summary>
    internal void GetValueRanges(SuitabilityParameters.SuitabilityRow row, out string[] inputStrings, out double[] inputFrom, out double[] inputTo, out int[] outputVals, out string transformFieldName)
    {
      inputStrings = null;
      inputFrom = inputTo = null;
      outputVals = null;
      transformFieldName = string.Empty;
      if (row?.TransformCategory == 0 && row.UniqueXFormValues?.Count > 0)
      {
        var rows = row.UniqueXFormValues;
        inputStrings = rows.Select(r => r.UniqueCategory).ToArray();
        inputFrom = rows.Select(r => (double)r.UniqueClass).ToArray();
        inputTo = rows.Select(r => (double)r.UniqueClass).ToArray();
        outputVals = rows.Select(r => (int)r.UniqueSuitValue).ToArray();
        transformFieldName = row.UniqueTransformField ?? string.Empty;
      }
      else if (row?.TransformCategory == 1 && row.RangeXFormValues?.Count > 0)
      {
        var rows = row.RangeXFormValues;
        inputFrom = rows.Select(r => r.RangeFrom).ToArray();
        inputTo = rows.Select(r => r.RangeTo).ToArray();
        outputVals = rows.Select(r => (int)r.RangeSuitValue).ToArray();
        transformFieldName = row.RangeTransformField ?? string.Empty;
      }
    }
  
    /// <summary>
    /// The property set that transforms a criterion by its unique (category 0) or range (category 1) classes, as the
    /// model's run on the portal builds it: the classes (GetValueRanges), the table and join, the field (a unique
    /// transform's by its type, 4 a string field) and the model's scale. Null without a model, its suitability panel,
    /// the service's set or classes, or with a unique field not among the row's fields.
    /// </summary>
    internal Task<INativePropertySet> GetDiscreteTransformProps(SuitabilityParameters.SuitabilityRow row)
    {
      var sp = GetPanelParameters("Suitability") as SuitabilityParameters;
      if (GetSuitabilityModelLayer() == null || sp == null || row == null)
        return Task.FromResult<INativePropertySet>(null);
      INativePropertySet props = GeoprocessingModule.SAService.CreateNativePropertySet();
      if (props == null)
        return Task.FromResult<INativePropertySet>(null);
      GetValueRanges(row, out string[] inputStrings, out double[] inputFrom, out double[] inputTo, out int[] outputVals, out string transformFieldName);
      if (inputStrings == null && (inputFrom == null || inputTo == null) || outputVals == null)
        return Task.FromResult<INativePropertySet>(null);
      bool useStringField = false;
      if (row.TransformCategory == 0)
      {
        int fieldIndex = row.UniqueTransformFieldItems?.IndexOf(transformFieldName) ?? -1;
        if (fieldIndex < 0)
          return Task.FromResult<INativePropertySet>(null);
        useStringField = row.UniqueTransformFieldTypes[fieldIndex] == 4;
      }
      props.AddKeyValue("HasJoins", row.HasJoin);
      props.AddKeyValue("TableConnection", row.XmltblConn);
      props.AddKeyValue("TransformCategory", row.TransformCategory);
      props.AddKeyValue("UseStringField", useStringField);
      props.AddKeyValue("StringValues", inputStrings);
      props.AddKeyValue("FromValues", inputFrom);
      props.AddKeyValue("ToValues", inputTo);
      props.AddKeyValue("OutValues", outputVals);
      props.AddKeyValue("FieldName", transformFieldName);
      props.AddKeyValue("FromScale", sp.FromScale);
      props.AddKeyValue("ToScale", sp.ToScale);
      return Task.FromResult(props);
    }
  }
}
