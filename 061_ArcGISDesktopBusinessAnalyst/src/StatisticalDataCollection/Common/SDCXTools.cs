/*
 * Opens the feature class behind a catalog item, whether a portal feature service layer, a
 * shapefile, or a file or enterprise geodatabase, and turns its numeric fields, minus the length
 * and area fields, into statistical data collection field definitions. ToSDCFields projects the
 * lazily yielded SDCFieldInfo wrappers from ToSDCSourceFields onto their SDCField. The remaining
 * helpers load collection files, add them to the current project and select them in the project
 * pane, split path-qualified variable names, and match a geography name to a dataset ID by prefix.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common
{
  using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
  using ArcGIS.Desktop.BusinessAnalyst.LocalResources.StatisticalDataCollection;
  using ArcGIS.Desktop.Catalog;
  using ArcGIS.Desktop.Core;
  using ArcGIS.Desktop.Framework;
  using ArcGIS.Desktop.Internal.Core;
  using Core;
  using Core.Tools;

  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;

  using System.Threading.Tasks;
  using ArcGIS.Core.CIM;
  using ArcGIS.Core.Data;



  internal static class SDCXTools
  {
    public static SDCFieldProperty DefaultSDCFieldPropertySet = new SDCFieldProperty(VariablesSettingsRes.VariablesEditorMultipleSelection_Label);
    public static string DefaultEnumValueSet = VariablesSettingsRes.VariablesEditorMultipleSelection_Label;
    public static int DefaultIntegerValue = -1;
    public static string DefaultStringValueSet = VariablesSettingsRes.VariablesEditorMultipleSelection_Label;
    public static string DefaultStringValue = VariablesSettingsRes.VariablesEditorMultipleSelection_Label;

    /// <summary>
    /// Integer types pass this check as well as floating types, so integer fields are included and
    /// get precision 0 from ToSDCField.
    /// </summary>
    private static bool IsNumericField(this Field field)
    {
      switch (field.FieldType)
      {
        case FieldType.Single:
        case FieldType.Double:
        case FieldType.SmallInteger:
        case FieldType.Integer:
        case FieldType.BigInteger:
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Get feature class
    /// </summary>
    /// <param name="item">item</param>
    /// <param name="isPortal">is portal item</param>
    /// <returns>feature class</returns>
    public static FeatureClass GetFeatureClass(Item item, bool isPortalItem = false, string path = "")
    {
      // A null item is accepted only for portal items, where path then supplies the service URL.
      if ((item == null) && (!isPortalItem))
      {
        throw new ArgumentNullException();
      }

      ItemCacheFactory.TYPEID_CAT category;
      // processing portal item
      if (isPortalItem
        || item.TypeID == "portal_sublayer_feature_hosted_polygon"
        || item.TypeID == "portal_sublayer_feature_hosted_point"
        || item.TypeID == "portal_sublayer_feature_hosted"
        || item.TypeID == "portal_sublayer_feature_polygon"
        || item.TypeID == "portal_sublayer_feature_point"
        || item.TypeID == "portal_sublayer_feature")
      {
        // The last URL segment is the layer name, and the service URL is the absolute URI with
        // that segment and its preceding slash removed, e.g. ".../FeatureServer/0" gives layer "0"
        // on ".../FeatureServer".
        Uri uri = new Uri(item == null ? path : item.Url);
        var layerName = uri.Segments.Last();
        using (var fileGeodatabase = new Geodatabase(new ServiceConnectionProperties(new Uri(uri.AbsoluteUri.Remove(uri.AbsoluteUri.Length - layerName.Length - 1)))))
        {
          // The connection is disposed on leaving the using block while the opened feature class
          // is returned; the caller owns and disposes it.
          return fileGeodatabase.OpenDataset<FeatureClass>(layerName);
        }
      }
      else
      {
        category = ItemCacheFactory.GetTypeIDCategory(item.TypeID);
        if (category == ItemCacheFactory.TYPEID_CAT.CAT_ESRISHAPEFILE)
        {
          // The datastore connects to the folder holding the shapefile, and the dataset name is
          // the file name without extension, e.g. "C:\data\tracts.shp" opens "tracts" in
          // "C:\data".
          using (var shapefileDataStore = new FileSystemDatastore(new FileSystemConnectionPath(new Uri(Path.GetDirectoryName(item.Path)), FileSystemDatastoreType.Shapefile)))
          {
            return shapefileDataStore.OpenDataset<FeatureClass>(Path.GetFileNameWithoutExtension(item.Path));
          }
        }
        else
        {
          Geodatabase geodatabase = null;
          try
          {
            // PhysicalPath locates the geodatabase or connection file, and the feature class
            // inside it is opened by the item's Name.
            Uri uri = new Uri(item.PhysicalPath);
            switch (category)
            {
              case ItemCacheFactory.TYPEID_CAT.CAT_FILEGDB:
                geodatabase = new Geodatabase(new FileGeodatabaseConnectionPath(uri));
                break;

              case ItemCacheFactory.TYPEID_CAT.CAT_SDEDB:
                geodatabase = new Geodatabase(new DatabaseConnectionFile(uri));
                break;

              default:
                // Categories other than file or enterprise geodatabases throw here; the finally
                // block disposes any geodatabase on every path.
                throw new NotSupportedException(category.ToString());
            }

            if (geodatabase != null)
            {
              return geodatabase.OpenDataset<FeatureClass>(item.Name);
            }
          }
          finally
          {
            geodatabase?.Dispose();
          }

          throw new ArgumentException();
        }
      }
    }

    public static IEnumerable<SDCFieldInfo> ToSDCSourceFields(FeatureClassDefinition featureClassDefinition, string defaultSDCXApportionmentMethod)
    {
      List<string> disabledFieldsByDefault = new List<string>();

      try
      {
        // Names are lowercased so the later match ignores case; a definition that throws
        // NotSupportedException simply adds no name.
        disabledFieldsByDefault.Add(featureClassDefinition.GetLengthField().ToLower());

      }
      catch (NotSupportedException)
      {
      }

      try
      {
        disabledFieldsByDefault.Add(featureClassDefinition.GetAreaField().ToLower());

      }
      catch (NotSupportedException)
      {
      }
      IReadOnlyList<Field> fields = featureClassDefinition.GetFields();
      foreach (var field in fields)
      {
        // Being an iterator, nothing here runs until enumeration, and each Field is disposed once
        // enumeration moves past the wrapper yielded for it.
        using (field)
        {
          if (field.IsNumericField() && !disabledFieldsByDefault.Contains(field.Name.ToLower()))
          {
            yield return field.ToSDCFieldInfo(defaultSDCXApportionmentMethod);
          }
        }
      }
    }

    public static IEnumerable<CIMStatisticalDataCollectionField> ToSDCFields(FeatureClassDefinition featureClassDefinition, string defaultSDCXApportionmentMethod)
    {
      // The result carries the same numeric-only, length- and area-excluding filter as the source
      // fields.
      return ToSDCSourceFields(featureClassDefinition, defaultSDCXApportionmentMethod)
        .Select(sourceField => sourceField.SDCField);
    }

    public static async Task OpenProjectPaneAndSelectSDCXItem(string sdcxPath)
    {
      // The project pane is activated before the lookup, so it is shown even when no matching item
      // is found.
      FrameworkApplication.DockPaneManager.Find("esri_core_projectDockPane").Activate();

      // Paths are compared case-insensitively; selection happens only when the item exists and a
      // catalog window is active, and it is scoped to the StatisticalDataCollection container.
      var sdcxItem = Project.Current.GetItems<StatisticalDataCollectionProjectItem>().FirstOrDefault(item => string.Equals(item.Path, sdcxPath, StringComparison.OrdinalIgnoreCase));
      // select item
      if (sdcxItem != null)
      {
        var projectWindow = Project.GetActiveCatalogWindow();
        if (projectWindow != null)
        {
          var sdcItemContainer = ((IInternalProject)Project.Current).GetProjectItemContainer("StatisticalDataCollection") as Item;
          await projectWindow.SelectItemAsync(sdcxItem, select: true, expand: false, container: sdcItemContainer);
        }
      }
    }

    public static void AddToProject(string sdcxPath)
    {
      var sourceItem = ItemFactory.Instance.Create(sdcxPath, ItemFactory.ItemType.PathItem);
      // The created item is passed through an as-cast, so an item that is not an IProjectItem
      // arrives here as null.
      Project.Current.AddItem(sourceItem as IProjectItem);
    }

    /// <summary>
    /// Load SDCX from path
    /// </summary>
    /// <param name="sdcxPath">sdcx path</param>
    /// <returns>instance of SDCX / null in bad behaviog</returns>
    public static SDCX LoadSDCX(string sdcxPath)
    {
      try
      {
        // Any failure while constructing the SDCX is reported as a null result rather than an
        // exception.
        return new SDCX(sdcxPath);
      }
      catch
      {
        return null;
      }
    }

    public static bool TryParseSdcxVariableName(string name, out string sdcxPath, out string varName)
    {
      try
      {
        sdcxPath = null;
        varName = null;

        if (string.IsNullOrEmpty(name))
        {
          return false;
        }

        // A name without a separator is not path-qualified and is rejected; otherwise the last
        // segment becomes the variable, e.g. "C:\x\pop.sdcx\TOTPOP" gives sdcxPath "C:\x\pop.sdcx"
        // and varName "TOTPOP".
        if (!name.Contains("\\") && !name.Contains("/"))
        {
          return false;
        }

        varName = Path.GetFileName(name);
        sdcxPath = Path.GetDirectoryName(name);
        return true;
      }
      catch
      {
        // Both outputs are reset so callers never see partial values when parsing throws.
        sdcxPath = null;
        varName = null;
      }

      return false;
    }

    /// <summary>
    /// Get the most full similarity between the respective dataset and the geography name
    ///  e.g. tract + 13234567899 -> tract_15001r5003+15001r5003
    /// </summary>
    /// <param name="localDatasets">collection of local datasets</param>
    /// <param name="sourceString">the geography name</param>
    /// <returns>array of best sutable dataset</returns>
    public static DatasetItem SearchEqualsDataset(IEnumerable<DatasetItem> localDatasets, string sourceString)
    {
      // An empty collection returns null at once, before any prefix matching.
      if (!localDatasets.Any())
      {
        return null;
      }

      // find same substring on the left with dataset names
      // ex: tract -> tract_, block -> block_
      for (string comparedString = sourceString; comparedString.Length > 0;)
      {
        // The first dataset whose ID starts with the current prefix wins, e.g. "tract13" tries
        // "tract13", then "tract1", then "tract", which matches "tract_...".
        if (localDatasets.Any(dataset => dataset.DatasetID.StartsWith(comparedString)))
        {
          return localDatasets.First(dataset => dataset.DatasetID.StartsWith(comparedString));
        }

        // delete last digit, succeed to i
        // if nothing, exit and return default dataset
        if (char.IsDigit(comparedString, comparedString.Length - 1))
        {
          // Only trailing digits are trimmed; once the last character is not a digit and nothing
          // matched, the loop stops and null is returned, as it is for an empty source string.
          comparedString = comparedString.Remove(comparedString.Length - 1);
        }
        else
        {
          break;
        }
      }

      return null;
    }
  }
}
