using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// What the create annotation class pane asks the mapping module: the workspace's names and configuration keywords,
  /// the default label expression and placement of the engine, and the creation of the annotation feature class.
  /// The engine's calls run on the queued task; without the labeling service they throw, and the pane reports a failure.
  /// </summary>
  internal sealed partial class MappingModule
  {
    /// <summary>Whether the workspace of the data connection holds a dataset of the name.</summary>
    internal bool IsExistingDataset(string name, string dataConnectionXml) =>
      ServiceManager.Find<ILabelingService>().IsExistingDataset(name, dataConnectionXml);

    /// <summary>Whether the name is a valid table name in the workspace of the data connection, and a valid name made from it.</summary>
    internal void ValidateTableName(string name, string dataConnectionXml, out bool isValid, out string suggestedName) =>
      ServiceManager.Find<ILabelingService>().ValidateTableName(name, dataConnectionXml, out isValid, out suggestedName);

    /// <summary>The label expression of the feature class of the data connection that the engine labels with by default.</summary>
    internal string QueryDefaultLabelExpression(string dataConnectionXml) =>
      ServiceManager.Find<ILabelingService>()?.QueryDefaultLabelExpression(dataConnectionXml);

    /// <summary>The configuration keywords of the workspace item (null when the item service gives none).</summary>
    internal IEnumerable<string> QueryConfigKeywords(ItemInfoValue itemInfo)
    {
      ItemInfoHelper.ItemInfoService.GetWorkspacePropertiesFromItemInfo(ref itemInfo, out _, out string[] configKeywords);
      return configKeywords;
    }

    /// <summary>The engine's default Maplex placement properties of a map.</summary>
    internal Task<CIMGeneralPlacementProperties> CreateDefaultMaplexGeneralPlacementProperties() =>
      QueuedTask.Run(() => (CIMGeneralPlacementProperties)XmlUtil.DeserializeXML<CIMMaplexGeneralPlacementProperties>(
        ServiceManager.Find<ILabelingService>().CreateDefaultMaplexGeneralPlacementProperties()));

    /// <summary>Creates the annotation feature class of the properties in the workspace (or feature dataset) of the item.</summary>
    internal void CreateAnnoFeatureClass(ref ItemInfoValue itemInfo, ref CreateAnnoFeatureClassProps props) =>
      ServiceManager.Find<ILabelingService>().CreateAnnoFeatureClass(ref itemInfo, ref props);
  }
}
