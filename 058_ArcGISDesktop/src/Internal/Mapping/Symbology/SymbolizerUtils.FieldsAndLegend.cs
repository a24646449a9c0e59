using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    private static readonly Regex SingleFieldArcade =
      new Regex(@"^\s*\$feature(?:\.(?<name>[A-Za-z_][A-Za-z0-9_]*)|\[\s*(?<q>['""])(?<name>[^'""]+)\k<q>\s*\])\s*;?\s*$");

    /// <summary>
    /// The Arcade expression reading one field: $feature.NAME, or $feature['NAME'] when the layer has
    /// joins (its field names are qualified by their table) or the name is no plain identifier.
    /// </summary>
    internal static string MakeArcadeExpressionFromFieldName(this string fieldName, bool layerHasJoins = false)
    {
      if (string.IsNullOrEmpty(fieldName))
        return string.Empty;
      if (layerHasJoins || !Regex.IsMatch(fieldName, "^[A-Za-z_][A-Za-z0-9_]*$"))
        return $"$feature['{fieldName}']";
      return $"$feature.{fieldName}";
    }

    /// <summary>
    /// The field an Arcade expression reads when it reads nothing but one field of the layer, with the
    /// field's type (the layer's own fields, which every renderer target reads); null when the expression does
    /// more or names no field of the layer.
    /// </summary>
    internal static Task<Tuple<string, esriFieldType>> GetFieldNameFromArcadeExpression(Layer layer, string expression, RendererTarget rendererTarget) =>
      GetFieldOfLayer(layer, SingleFieldArcade.Match(expression ?? string.Empty));

    /// <summary>A VBScript expression that reads nothing but one field: [NAME].</summary>
    private static readonly Regex SingleFieldVB = new Regex(@"^\s*\[(?<name>[^\[\]]+)\]\s*$");

    /// <summary>The VBScript expression reading one field: [NAME]; empty for no field.</summary>
    internal static string MakeVBExpressionFromFieldName(string fieldName) =>
      string.IsNullOrEmpty(fieldName) ? string.Empty : $"[{fieldName}]";

    /// <summary>
    /// The field a VBScript expression reads when it reads nothing but one field of the layer, with the
    /// field's type; null when the expression does more or names no field of the layer.
    /// </summary>
    internal static Task<Tuple<string, esriFieldType>> GetFieldNameFromVBExpression(Layer layer, string expression, RendererTarget rendererTarget) =>
      GetFieldOfLayer(layer, SingleFieldVB.Match(expression ?? string.Empty));

    /// <summary>The field name that an Arcade expression reading one field names (whether the layer has it or not); null for any other expression.</summary>
    internal static string CheckForInvalidFieldNameInArcadeExpression(string expression) =>
      FieldNameOf(SingleFieldArcade.Match(expression ?? string.Empty));

    /// <summary>The field name that a VBScript expression reading one field names (whether the layer has it or not); null for any other expression.</summary>
    internal static string CheckForInvalidFieldNameInVBExpression(string expression) =>
      FieldNameOf(SingleFieldVB.Match(expression ?? string.Empty));

    private static string FieldNameOf(Match match) => match.Success ? match.Groups["name"].Value : null;

    private static async Task<Tuple<string, esriFieldType>> GetFieldOfLayer(Layer layer, Match match)
    {
      if (!match.Success || layer is not IInternalMapMember mapMember)
        return null;
      var name = match.Groups["name"].Value;
      var fields = await mapMember.GetFieldDescriptions();
      var field = fields?.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
      return field == null ? null : Tuple.Create(field.Name, (esriFieldType)(int)field.Type);
    }

    /// <summary>
    /// The layer's feature draw order (its definition's feature sort infos) as XML, kept with a renderer
    /// change so undo restores it; empty when the layer sorts none. Runs on the worker thread.
    /// </summary>
    internal static string GetFeatureSortInfoXML(Layer layer)
    {
      var sortInfos = (layer?.GetDefinition() as CIMBasicFeatureLayer)?.FeatureSortInfos;
      return sortInfos == null || sortInfos.Length == 0 ? string.Empty : XmlUtil.SerializeCartoXObject(sortInfos);
    }

    /// <summary>The groups of the layer's legend that show the renderer of the target, loaded anew from the engine.</summary>
    internal static Task<List<LegendGroup>> QueryLayerLegendGroupsBasedOnRendererTarget(Layer layer, RendererTarget rendererTarget)
    {
      return QueuedTask.Run(() =>
        (MappingModule.Current.MapAuthoringService.LoadLayerLegend(layer.ProjectID, layer.Map.URI, layer.URI) ?? Array.Empty<ILegendGroupInterop>())
          .Select(g => new LegendGroup(g)).Where(g => g.RendererTarget == rendererTarget).ToList());
    }

    /// <summary>
    /// The index of a legend group of the layer (legendGroupIndex counts all its groups) among the groups of
    /// the renderer of the target, which is the group's index in that renderer; -1 when it shows another renderer.
    /// </summary>
    internal static int GetCIMUniqueValueGroupIndexFromLegendGroupIndex(Layer layer, int legendGroupIndex, RendererTarget rendererTarget)
    {
      var groups = layer?.LegendGroups;
      if (groups == null || legendGroupIndex < 0 || legendGroupIndex >= groups.Count)
        return -1;
      return groups.Where(g => g.RendererTarget == rendererTarget).ToList().IndexOf(groups[legendGroupIndex]);
    }

    /// <summary>The preview of a symbol drawn in the patch with the color settings; on the worker thread.</summary>
    internal static IPreviewBufferInterop GenerateSymbolPreviews_Sync(CIMSymbolReference symbolReference, PatchShapeArgs patchShapeArgs,
      bool useRealWorldSymbolSizes, ColorManagementSettings colorMgmt, double transparency)
    {
      var colorMgmtArgs = colorMgmt == null ? null
        : MappingModule.Current.MapAuthoringService.GetColorMgmtArgsInterop(colorMgmt.ColorModel, colorMgmt.RGBColorProfile, colorMgmt.CMYKColorProfile);
      // A symbol in real world units keeps its size; any other is fitted to the patch.
      return MappingModule.Current.StyleService.GenerateStyleItemPreviewBuffer(symbolReference?.ToXml(), null, ref patchShapeArgs, null, colorMgmtArgs,
        !useRealWorldSymbolSizes, transparency);
    }
  }
}
