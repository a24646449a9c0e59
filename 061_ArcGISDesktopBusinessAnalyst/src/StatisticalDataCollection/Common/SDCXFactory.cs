namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common
{
  using Core.Tools;
  using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
  using ArcGIS.Desktop.Catalog;
  using ArcGIS.Desktop.Core;
  using System.IO;

  using System;
  using System.Collections;

  using System.Collections.Generic;
  using System.Linq;
  using ArcGIS.Core.CIM;
  using ArcGIS.Core.Data;
  using StatisticalDataCollectionSummaryType = ArcGIS.Core.Internal.CIM.StatisticalDataCollectionSummaryType;

  using LocalResProperty = ArcGIS.Desktop.BusinessAnalyst.LocalResources.StatisticalDataCollection.VariablesSettingsRes;

  internal static class SDCXFactory
  {
    /// <summary>
    /// SDCX file extension
    /// </summary>
    public const string SDCXFileExtension = "sdcx";

    /// <summary>
    /// no apportionment
    /// </summary>
    public static string NoneField = "NONE";

    /// <summary>
    /// geom apportionment
    /// </summary>
    public static string GeomApportionmentMethod = "GEOM";

    /// <summary>
    /// default category
    /// </summary>
    public static string DefaultCategory = LocalResProperty.Category_DefaultValue;

    /// <summary>
    /// Create SDC calculator from shape file
    /// </summary>
    /// <param name="sourcePath">shape file path</param>
    /// <param name="baDatasetId">BA dataset id</param>
    /// <returns>SDC calculator</returns>
    public static CIMStatisticalDataCollectionCalculator CreateSDCCalculator(string sourcePath, string baDatasetId)
    {
      var sourceItem = ItemFactory.Instance.Create(sourcePath, ItemFactory.ItemType.PathItem)
        ?? ItemFactory.Instance.Create(sourcePath, ItemFactory.ItemType.PathItem);
      // A null item is passed on as a portal item, so GetFeatureClass then treats sourcePath
      // itself as a service layer URL.
      using (var featureClass = SDCXTools.GetFeatureClass(sourceItem, sourceItem == null, sourcePath))
      {
        // Only a shapefile, file or enterprise geodatabase, or hosted portal layer yields a
        // feature class; anything else fails here.
        if (featureClass == null)
        {
          throw new ArgumentNullException();
        }

        // The feature class is disposed when this block exits, so the calculator keeps only its
        // name, fields and data connection.
        return CreateSDCCalculatorFromFeatureClass(featureClass, baDatasetId);
      }
    }

    private static CIMStatisticalDataCollectionCalculator CreateSDCCalculatorFromFeatureClass(FeatureClass featureClass, string baDatasetId)
    {
      using (var fcDefinition = featureClass.GetDefinition())
      {
        string defaultSDCXApportionmentMethod = ApportionmentMethodFactory.GetDefaultDatasetApportionmentMethod(baDatasetId);

        return new CIMStatisticalDataCollectionFeatureLayerCalculator()
        {
          Name = featureClass.GetName(),
          Fields = GetFieldsFromFeatureClass(fcDefinition, defaultSDCXApportionmentMethod),
          DatasetID = baDatasetId,
          DataConnection = featureClass.GetDataConnection()
        };
      }
    }

    public static CIMStatisticalDataCollectionField[] GetFieldsFromFeatureClass(FeatureClassDefinition fcDefinition, string defaultSDCXApportionmentMethod)
    {
      List<string> disabledFieldsByDefault = new List<string>();

      // GetLengthField throws NotSupportedException when the class has no length field, so
      // skipping it just leaves the list shorter.
      try
      {
        disabledFieldsByDefault.Add(fcDefinition.GetLengthField());
      }
      catch (NotSupportedException)
      {
      }

      // Polygon classes expose an area field and others throw NotSupportedException; either way
      // the name is not offered as a variable.
      try
      {
        disabledFieldsByDefault.Add(fcDefinition.GetAreaField());
      }
      catch (NotSupportedException)
      {
      }


      // Shape length and area are system-maintained geometry measures, so they are left out of the
      // variables by default.
      return SDCXTools.ToSDCFields(fcDefinition, defaultSDCXApportionmentMethod)
        .Where(field => !disabledFieldsByDefault.Contains(field.Name))
        .ToArray();
    }

    /// <summary>
    /// create SDCX document
    /// </summary>
    /// <param name="sourcePath">shape file path</param>
    /// <param name="baDatasetId">BA dataset id</param>
    /// <param name="sdcName">SDC name</param>
    /// <returns>SDCX document</returns>
    private static CIMStatisticalDataCollectionDocument CreateSDC(string sourcePath, string baDatasetId, string sdcName)
    {
      // Creation and revision dates start equal because the document is new; CreateSDCCalculator
      // throws if the source cannot be opened.
      return new CIMStatisticalDataCollectionDocument()
      {
        StatisticalDataCollection = new CIMStatisticalDataCollection()
        {
          CreationDate = new TimeInstant() { Time = DateTime.Now },
          LastRevisionDate = new TimeInstant() { Time = DateTime.Now },
          Calculators = new[] { CreateSDCCalculator(sourcePath, baDatasetId) }
        }
      };
    }

    /// <summary>
    /// create SDCX from extension
    /// </summary>
    /// <param name="sourcePath">source path</param>
    /// <param name="baDatasetId">BA dataset ID</param>
    /// <param name="sdcxPath">SDCX path</param>
    /// <param name="name">SDCX name</param>
    /// <returns>SDCX</returns>
    public static SDCX CreateSDCXByFeatureClass(string sourcePath, string baDatasetId, string sdcxPath, string name)
    {
      var sdc = CreateSDC(sourcePath, baDatasetId, name);
      return new SDCX(sdcxPath, sdc);
    }

    /// <summary>
    /// to sdc field
    /// <remarks>fill common fields and wait for enable/disable by custom field definition list</remarks>
    /// </summary>
    /// <param name="field">esri field</param>
    /// <param name="defaultSDCXApportionmentMethod">Default apportionment method, ex: GEOM, 100 etc.</param>
    /// <returns>CIM SDC field</returns>
    public static CIMStatisticalDataCollectionField ToSDCField(this Field field, string defaultSDCXApportionmentMethod)
    {
      // Single and double fields get six decimal places; integer fields get zero, since they hold
      // no fraction.
      bool IsNumericType = field.FieldType == FieldType.Double || field.FieldType == FieldType.Single;
      return new CIMStatisticalDataCollectionField()
      {
        Name = field.Name,
        Alias = field.AliasName,
        SummaryType = StatisticalDataCollectionSummaryType.Sum,
        Category = DefaultCategory,
        ApportionmentMethod = defaultSDCXApportionmentMethod,
        WeightFieldName = NoneField,  // weight field none by default
        Precision = IsNumericType ? 6 : 0

      };
    }

    /// <summary>
    /// to SDC field undo object wrapper
    /// </summary>
    /// <param name="field">esri field</param>
    /// <param name="defaultSDCXApportionmentMethod">Default apportionment method, ex: GEOM, 100 etc.</param>
    /// <returns>wrapper object</returns>
    public static SDCFieldInfo ToSDCFieldInfo(this Field field, string defaultSDCXApportionmentMethod)
    {
      return new SDCFieldInfo(field, defaultSDCXApportionmentMethod);
    }

    /// <summary>
    /// get SDCX from path
    /// </summary>
    /// <param name="sdcxPath">SDCX path</param>
    /// <returns>instance of SDCX/null</returns>
    public static SDCX GetSDCX(string sdcxPath)
    {
      // Any failure to read or parse the file returns null, so callers filter out unreadable
      // documents instead of stopping.
      try
      {
        return new SDCX(sdcxPath);
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// get SDCX from map project
    /// </summary>
    /// <param name="project">map project</param>
    /// <returns>collection of SDCX paths</returns>
    public static IEnumerable<string> GetSDCXPaths(Project project)
    {
      if (project == null)
      {
        return Enumerable.Empty<string>();
      }

      // Items whose file was deleted or moved outside the project are dropped, so later loads only
      // see existing paths.
      return project.GetItems<StatisticalDataCollectionProjectItem>()
        .Where(item => !item.IsInvalid && File.Exists(item.Path))
        .Select(item => item.Path);
    }

    /// <summary>
    /// Gets SDCX list from active map project
    /// </summary>
    /// <returns>list of SDCX</returns>
    public static IDictionary<string, SDCX> GetSdcxCollections(Project project)
    {
      // Distinct uses the same case-insensitive comparison as the dictionary, so paths differing
      // only in case are loaded once.
      return GetSDCXPaths(project)
        .Distinct(StringComparer.OrdinalIgnoreCase) // filter items with the same path
        .Select(path => GetSDCX(path))
        .Where(x => x != null)
        .ToDictionary(x => x.SDCXPath, StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// create default unique path for SDCX
    /// </summary>
    /// <param name="name">sdcx name</param>
    /// <returns>returns unique path</returns>
    public static string CreateDefaultSDCXPath(string name)
    {
      // Any extension already in the name is replaced, e.g. "Sales.txt" becomes "Sales.sdcx".
      name = Path.ChangeExtension(name, SDCXFileExtension);
      // MakeUnique keeps an existing file in the project home folder from being overwritten.
      return FileTools.MakeUnique(Path.Combine(Project.Current.HomeFolderPath, name)).FullName;
    }

    /// <summary>
    /// check that the sdcx file has incorrect extension
    /// </summary>
    /// <param name="sdcxPath">sdcx file path</param>
    /// <returns>result of invalid extension</returns>
    public static bool IsInvalidExtension(string sdcxPath)
    {
      var actualExtension = Path.GetExtension(sdcxPath);
      // Comparison is case-sensitive, so ".SDCX" counts as invalid; a path with no extension
      // returns true because GetExtension gives an empty string, not null.
      return actualExtension == null ? false : !actualExtension.Equals($".{SDCXFileExtension}");
    }

    /// <summary>
    /// Get SDCX path with extension from path
    /// </summary>
    /// <param name="sdcxPath">SDCX path with or without extension</param>
    /// <returns>full SDCX path</returns>
    public static string GetFullPath(string sdcxPath)
    {
      // Only a path with no extension gets ".sdcx" appended; a path with another extension is
      // returned unchanged.
      if (string.IsNullOrEmpty(Path.GetExtension(sdcxPath)))
      {
        return $"{sdcxPath}.{SDCXFileExtension}";
      }
      else
      {
        return sdcxPath;
      }
    }
  }
}
