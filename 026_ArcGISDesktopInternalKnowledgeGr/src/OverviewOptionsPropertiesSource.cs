using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Popups;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The overview (popup) of one entity or relationship type of an investigation, as the configure overview pane
  /// edits it over the type's properties: committed into the type's info in the investigation.
  /// </summary>
  internal class OverviewOptionsPropertiesSource : PopupOptionsPropertiesSource, PopupOptionsSource
  {
    private readonly string _investigationUri;

    public OverviewOptionsPropertiesSource(string typeName, CIMPopupInfo popupInfo, List<PopupOptionsPropertiesSourcePropertyInfo> properties,
      CIMPopupInfo defaultPopupInfo, string displayField, string investigationUri) : base(properties)
    {
      Name = typeName;
      PopupDefinition = popupInfo;
      _investigationUri = investigationUri;
    }

    public string Name { get; }

    public CIMPopupInfo PopupDefinition { get; }

    public bool IsValid => !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(_investigationUri) && PopupDefinition != null;

    /// <summary>Stores the popup in the type's info of the investigation (adding the type info when it has none yet).</summary>
    public Task Commit(string message)
    {
      return QueuedTask.Run(() =>
      {
        Utilities.GetTypeInfo(_investigationUri, Name, out bool isNew, out CIMKnowledgeGraphInvestigationTypeInfo typeInfo);
        Utilities.UpdateOrCreatePopupInTypeInfo(_investigationUri, Name, XmlUtil.ToXml<CIMPopupInfo>(PopupDefinition), isNew, typeInfo);
      });
    }

    /// <summary>
    /// A text element over the type's sample values: its {property} tokens take the values, written to an HTML
    /// file whose path is returned. Other elements have no preview here (null).
    /// </summary>
    public override async Task<string> GeneratePreview(CIMMediaInfo mediaInfo)
    {
      if (mediaInfo is not CIMTextMediaInfo textMediaInfo)
        return null;
      var values = await Utilities.GetSampleValues(Properties, PopupDefinition, SampleValues);
      string html = textMediaInfo.Text ?? string.Empty;
      foreach (var value in values)
        html = html.Replace("{" + value.Key + "}", value.Value?.ToString());
      string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".html");
      File.WriteAllText(file, html);
      return file;
    }
  }
}
