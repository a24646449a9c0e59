/*
 * Copies a country of the data source service into a form the data browser can show: its id, name,
 * region flag, every hierarchy as a plain Hierarchy, and the id of the default hierarchy.
 * AliasWithHierarchy then labels the country with the alias of that default hierarchy.
 */
using System.Linq;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries
{
  /// <summary>
  /// A country of the data source service with its hierarchies, as the data browser shows it.
  /// </summary>
  internal class GeoenrichmentCountryInfo : IGeoenrichmentCountryInfo
  {
    public GeoenrichmentCountryInfo(ICountry country)
    {
      ID = country.ID;
      Alias = country.Description.name;
      IsRegion = country.IsRegion;
      // The hierarchies are converted once, into an array, when the object is built. Later reads
      // use this array and do not go back to the country.
      Hierarchies = Tools.EnumerableTools.MakeList(country.Hierarchies.Count, country.Hierarchies.GetHierarchy)
        .Select(CreateHierarchy).ToArray();
      // This id is matched against Hierarchies. If no hierarchy has it, AliasWithHierarchy falls
      // back to the plain alias.
      DefaultHierarchyID = country.Hierarchies.GetDefaultHierarchy().Description.ID;
    }

    public string ID { get; }

    public string Alias { get; }

    public string AliasWithHierarchy
    {
      get
      {
        Hierarchy hierarchy = Hierarchies.FirstOrDefault(h => h.Description.ID == DefaultHierarchyID);
        // For example, alias "Canada" with a default hierarchy whose alias is "Standard" gives
        // "Canada (Standard)".
        return hierarchy == null ? Alias : Alias + " (" + hierarchy.Description.Alias + ")";
      }
    }

    public string DefaultHierarchyID { get; }

    public Hierarchy[] Hierarchies { get; }

    public bool IsRegion { get; }

    /// <summary>
    /// The description fields are copied into a new HierarchyDescription. Datasets,
    /// GeographyLevels, VariablesInfo and HasMOEData are assigned as they are.
    /// </summary>
    private static Hierarchy CreateHierarchy(IHierarchy hierarchy)
    {
      return new Hierarchy
      {
        Description = new HierarchyDescription
        {
          ID = hierarchy.Description.ID,
          Alias = hierarchy.Description.alias,
          ShortDescription = hierarchy.Description.shortDescription,
          LongDescription = hierarchy.Description.longDescription
        },
        Datasets = hierarchy.Datasets,
        GeographyLevels = hierarchy.GeographyLevels,
        VariablesInfo = hierarchy.VariablesInfo,
        HasMOEData = hierarchy.HasMOEData
      };
    }
  }
}
