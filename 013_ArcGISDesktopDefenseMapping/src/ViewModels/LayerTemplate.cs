/*
 * Holds a layer template's display name together with the URI of its layer, both fixed when the
 * object is built.
 */
using System.Windows;
using Newtonsoft.Json;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DefenseMapping.ViewModels
{
  class LayerTemplate
  {
    /// <summary>
    /// Both values are stored as given, without any checks.
    /// </summary>
    public LayerTemplate(string templateName, string layerURI)
    {
      this.TemplateName = templateName;
      this.LayerURI = layerURI;
    }

    public string TemplateName { get; private set; }

    public string LayerURI { get; private set; }
  }
}
