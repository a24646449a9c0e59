using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using InternalItemTraits = ArcGIS.Desktop.Internal.Core.ItemTraits;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Filters Project browsing results
  /// Filter items must be added from lower level filters to upper level filters
  /// because the upper level filters can refer to the lower level ones
  /// 
  /// If lower level filters refer to upper level ones, then that will result
  /// in recursion.
  /// </summary>

  /// <remarks>
  /// <para>
  /// The project navigation tree is typically populated with a limited number of item types. 
  /// </para>      
  ///<para>     
  /// A BrowseProjectFilter can be used to further limit the results shown in the navigation tree.
  /// When forming the filter, it is important to specify upstream filters rather than specific item types.
  /// </para>
  /// <para>
  /// Flags allow a broad sweep over all items that carry them. Adding individual type ids
  /// is useful when there is no applicable flag available.
  /// </para>
  /// </remarks>
  public class BrowseProjectFilter : IInternalBrowseFilter
  {
    /// <summary>
    /// This is a parsed filter description. Arrays stay null when their DAML element is absent.
    /// </summary>
    internal class FilterDefinition
    {
      public string id;
      public string className;
      public string assembly;
      public string displayName;
      public string[] canBeFlags;
      public string[] mustBeFlags;
      public string[] mustNotBeFlags;
      public string[] canBeTypeIds;
      public string[] mustNotBeTypeIds;
      public string[] dontBrowseIntoFlags;
      public string[] dontBrowseIntoTypeIds;
      public string[] doBrowseIntoTypeIds;
      public string[] filters;
      /// <summary>
      /// InitBrowseFilter assigns this set instance itself, not a copy, so every filter built from
      /// the same named definition shares it. Adding to Includes on one such filter changes the
      /// definition and all its other filters.
      /// </summary>
      public ISet<string> includeIDs = new HashSet<string>(); //this is initialized since this HashSet is used as the reference set
      public ISet<string> excludeIDs = new HashSet<string>(); //this is initialized since this HashSet is used as the reference set
    }
    #region Fields
    static readonly XNamespace _ns;
    static readonly Dictionary<string, FilterDefinition> _filterDefDictionary = new Dictionary<string, FilterDefinition>();
    private string _initialPath;
    private string _fileExtension;
    #endregion Fields

    #region ctor
    static BrowseProjectFilter()
    {
      // Every element lookup uses this namespace, so elements in any other namespace are ignored.
      _ns = @"http://schemas.esri.com/DADF/Registry";

      Reset();
    }

    private static void InitNamedFilters()
    {
      InitNamedFiltersFromBrowseFiltersXml(); // filters defined in the installed BrowseFilters.xml
      InitNamedFiltersFromDaml(); // filters defined in the esri_browseFilters DAML category
      InitLegacyNamedFilters(); // legacy filters defined in the esri_browseDialogFilters DAML category
    }

    internal static string GetBrowseFilterXmlFileFullPath()
    {
      try
      {
        var installDir = InternalItemTraits.GetInstallDir();
        if (string.IsNullOrEmpty(installDir))
          return string.Empty;
        var resourcePath = Directory.GetParent(installDir)?.FullName;
        if (string.IsNullOrEmpty(resourcePath))
          return string.Empty;
        // The path is the parent of the install directory plus Resources\SearchResources. The
        // culture folder is tried first, then its neutral parent, then the root. For example, for
        // es-CL it tries es-CL, then es.
        resourcePath = Path.Combine(resourcePath, "Resources\\SearchResources\\");

        var ci = CultureInfo.CurrentUICulture;
        if (ci != null)
        {
          var resourcePath2 = Path.Combine(resourcePath, ci.Name);
          //Handle RegionalCulture (en-US, es_CL)
          if (Directory.Exists(resourcePath2))
            resourcePath = resourcePath2;
          else //Handle NeutralCulture (en, es)
          {
            var name = ci.Parent?.Name; //NeutralCulture
            if (!string.IsNullOrEmpty(name))
            {
              resourcePath2 = Path.Combine(resourcePath, name);
              if (Directory.Exists(resourcePath2))
                resourcePath = resourcePath2;
            }
          }
        }
        return Path.Combine(resourcePath, "Schema\\BrowseFilters.xml");
      }
      catch (Exception)
      {
      }

      // Any failure while building the path yields an empty string, and LoadSystemBrowseFiltersXML
      // receives that.
      return string.Empty;
    }

    private static void InitNamedFiltersFromBrowseFiltersXml()
    {
      // XML-defined filters load only when the running application is a ProBasedApp; otherwise
      // only DAML filters exist.
      if (!(Application.Current is ProBasedApp application))
        return;

      XElement filtersXml = application.LoadSystemBrowseFiltersXML(GetBrowseFilterXmlFileFullPath());
      if (filtersXml == null)
        return;
      foreach (var filterElement in filtersXml.Elements())
      {
        // Elements without an id or without a content child in the registry namespace add no
        // filter.
        var idAttribute = filterElement.Attribute("id");
        if (idAttribute == null)
          continue;
        string typeid = idAttribute.Value;

        var content = filterElement.Element(_ns + "content");
        if (content != null)
          AddFilterDefDictionaryEntry(typeid, content);
      }
    }

    private static void AddFilterDefDictionaryEntry(string typeId, XElement content)
    {
      var filterDef = GetFilterDefinitionFromDaml(content);
      // The dictionary key is also stored as the class name.
      filterDef.className = typeId;

      // The XML file is loaded first, so a DAML filter reusing an XML id replaces the XML
      // definition.
      _filterDefDictionary[typeId] = filterDef;
    }

    private static void InitNamedFiltersFromDaml()
    {
      var componentCollection = Categories.GetComponentElements("esri_browseFilters");
      if (componentCollection != null)
      {
        foreach (var componentElement in componentCollection)
        {
          var typeid = componentElement.ID;
          var content = componentElement.GetContent();
          if (content != null)
            AddFilterDefDictionaryEntry(typeid, content);
        }
      }
    }

    private static void InitLegacyNamedFilters()
    {
      var componentCollection = Categories.GetComponentElements("esri_browseDialogFilters");
      if (componentCollection != null)
      {
        foreach (var componentElement in componentCollection)
        {
          var content = componentElement.GetContent();
          if (content != null)
          {
            // Ids already loaded from the XML file or esri_browseFilters take precedence, and a
            // legacy entry with the same id is skipped.
            if (_filterDefDictionary.ContainsKey(componentElement.ID))
              continue;

            // migrate legacy names to new names
            var allowElement = content.Element(_ns + "allow");
            if (allowElement != null && allowElement.Elements().Any())
            {
              var ids = allowElement.Elements().ToList();
              allowElement.Remove();
              var canBeTypIdElement = new XElement(_ns + "canBeTypeIds", ids);
              content.Add(canBeTypIdElement);
            }

            var denyElement = content.Element(_ns + "deny");
            if (denyElement != null && denyElement.Elements().Any())
            {
              var ids = denyElement.Elements().ToList();
              denyElement.Remove();
              var dontBrowsIntoTypIdElement = new XElement(_ns + "dontBrowseIntoTypeIds", ids);
              content.Add(dontBrowsIntoTypIdElement);
            }

            var filterDef = GetFilterDefinitionFromDaml(content);
            filterDef.className = componentElement.ID;

            _filterDefDictionary.Add(componentElement.ID, filterDef);
          }
        }
      }
    }
    #endregion ctor

    #region static methods
    /// <summary>
    /// Retrieves a instance of a browse project filter based on one of the known named filters
    /// </summary>
    /// <param name="filterName">Name of the filter to retrieve</param>
    /// <returns>An instance of a browse project filter</returns>
    /// <remarks>The named filters are read from the installed browse filter schema file
    /// and from the browse filter DAML categories.</remarks>      
    public static BrowseProjectFilter GetFilter(string filterName)
    {
      return new BrowseProjectFilter(filterName);
    }

    /// <summary>
    /// Retrieves the names of all the currently available named browse project filters.		
    /// </summary>
    /// <returns>A collection of names</returns>
    /// <remarks>Returns all the known browse filters. The named filters are read from the installed
    /// browse filter schema file and from the browse filter DAML categories.</remarks>         
    public static IEnumerable<string> GetNamedFilterNames()
    {
      // The names are copied, so later Reset calls do not change the returned list.
      return new List<string>(_filterDefDictionary.Keys);
    }

    /// <summary>
    /// Gets a collection of flags represented by the subject type id
    /// </summary>
    /// <param name="typeid">Specifies the type id to get the flags for</param>
    /// <returns>A collection of flag names that are represented by the subject type id</returns>      
    public static IEnumerable<string> GetFlagsForTypeId(string typeid)
    {
      var flagsList = new List<string>();
      if (string.IsNullOrEmpty(typeid))
        return flagsList;
      try
      {
        // Any failure getting traits yields an empty list.
        foreach (FlagName flagName in InternalItemTraits.GetTraits(typeid).FilterFlagNames)
        {
          flagsList.Add(flagName.Id);
        }
      }
      catch (Exception)
      {
      }
      return flagsList;
    }

    /// <summary>
    /// Gets a collection of type ids where the combination of the supplied flags is true.
    /// </summary>
    /// <param name="flag">Specifies the flag name(s) to get the corresponding type ids for</param>     
    /// <returns>A collection of type ids that represent the supplied flags</returns>
    public static IEnumerable<string> GetTypeIdsForFlag(FilterFlag flag)
    {
      var typeIds = new List<string>();
      foreach (string typeid in InternalItemTraits.GetTypeIds())
      {
        HashSet<FilterFlag> flags = InternalItemTraits.GetTraits(typeid).FilterFlags;
        // None entries are skipped so they add nothing to the composite.
        FilterFlag compositeOfFlags = FilterFlag.None;
        foreach (FilterFlag item in flags)
        {
          if (item == FilterFlag.None)
            continue;
          compositeOfFlags = compositeOfFlags | item;
        }

        if (compositeOfFlags == FilterFlag.None)
          continue;

        // All bits of the requested flag must be present in the type's combined flags. For
        // example, Layer|FeatureClass matches only types carrying both. With FilterFlag.None every
        // type that has any flag matches. Types with no flags are never returned.
        if ((compositeOfFlags & flag) == flag)
        {
          typeIds.Add(typeid);
        }
      }

      return typeIds;
    }
    #endregion static methods

    #region internal methods
    /// <summary>
    /// Resets the static and named(builtin) filters.		
    /// </summary>
    internal static void Reset()
    {
      // Named filters are rebuilt from the XML file and DAML. Filters created earlier keep the
      // definitions they were built from.
      _filterDefDictionary.Clear();
      InitNamedFilters();
      InitLegacyNamedFilters();
    }

    internal static IEnumerable<string> GetTypeIdsForNamedFilter(string filterName)
    {
      // The list comes from a fresh filter built from the named definition.
      var operationsFilter = new BrowseProjectFilter(filterName);
      return operationsFilter.TypeIDs;
    }
    #endregion internal methods

    #region serialization/deserialization
    // Filter definitions are used to restore state in the ctor and in Clone().
    // Any number of filters can be rebuilt by defining them in DAML snippets,
    // obtaining the XElements for deserialization and then calling this to rebuild the filter.
    internal static string GetDamlFromBrowseFilter(BrowseProjectFilter bf)
    {
      // A null filter serializes to an empty string. Parsing that string fails, and
      // GetBrowseFilterFromDaml then returns a default filter.
      if (bf == null)
        return string.Empty;

      var content = new XElement(_ns + "content");

      var canBeFlags = bf.CanBeFlagNames;
      if (canBeFlags.Any())
      {
        var canBeFlagsElement = new XElement(_ns + "canBeFlags");
        foreach (var flagName in canBeFlags)
        {
          canBeFlagsElement.Add(new XElement(_ns + "type", new XAttribute("id", flagName)));
        }
        content.Add(canBeFlagsElement);
      }

      IEnumerable<string> mustBeFlags = bf.MustBeFlagNames;
      if (mustBeFlags.Any())
      {
        var mustBeFlagsElement = new XElement(_ns + "mustBeFlags");
        foreach (var flagName in mustBeFlags)
        {
          mustBeFlagsElement.Add(new XElement(_ns + "type", new XAttribute("id", flagName)));
        }
        content.Add(mustBeFlagsElement);
      }

      IEnumerable<string> mustNotBeFlags = bf.MustNotBeFlagNames;
      if (mustNotBeFlags.Any())
      {
        var mustNotBeFlagsElement = new XElement(_ns + "mustNotBeFlags");
        foreach (var flagName in mustNotBeFlags)
        {
          mustNotBeFlagsElement.Add(new XElement(_ns + "type", new XAttribute("id", flagName)));
        }
        content.Add(mustNotBeFlagsElement);
      }

      IEnumerable<string> dontBrowseIntoFlags = bf.DontBrowseIntoFlagNames;
      if (dontBrowseIntoFlags.Any())
      {
        var dontBrowseIntoFlagsElement = new XElement(_ns + "dontBrowseIntoFlags");
        foreach (var flagName in dontBrowseIntoFlags)
        {
          dontBrowseIntoFlagsElement.Add(new XElement(_ns + "type", new XAttribute("id", flagName)));
        }
        content.Add(dontBrowseIntoFlagsElement);
      }

      IEnumerable<string> canBeTypeIds = bf.CanBeTypeIds;
      if (canBeTypeIds.Any())
      {
        var canBeTypeIdsElement = new XElement(_ns + "canBeTypeIds");
        foreach (var typeId in canBeTypeIds)
        {
          canBeTypeIdsElement.Add(new XElement(_ns + "type", new XAttribute("id", typeId)));
        }
        content.Add(canBeTypeIdsElement);
      }

      IEnumerable<string> mustNotBeTypeIds = bf.MustNotBeTypeIds;
      if (mustNotBeTypeIds.Any())
      {
        var mustNotBeTypeIdsElement = new XElement(_ns + "mustNotBeTypeIds");
        foreach (var typeId in mustNotBeTypeIds)
        {
          mustNotBeTypeIdsElement.Add(new XElement(_ns + "type", new XAttribute("id", typeId)));
        }
        content.Add(mustNotBeTypeIdsElement);
      }

      IEnumerable<string> dontBrowseIntoTypeIds = bf.DontBrowseIntoTypeIds;
      if (dontBrowseIntoTypeIds.Any())
      {
        var dontBrowseIntoTypeIdsElement = new XElement(_ns + "dontBrowseIntoTypeIds");
        foreach (var typeId in dontBrowseIntoTypeIds)
        {
          dontBrowseIntoTypeIdsElement.Add(new XElement(_ns + "type", new XAttribute("id", typeId)));
        }
        content.Add(dontBrowseIntoTypeIdsElement);
      }

      IEnumerable<string> doBrowseIntoTypeIds = bf.DoBrowseIntoTypeIds;
      if (doBrowseIntoTypeIds.Any())
      {
        var doBrowseIntoTypeIdsElement = new XElement(_ns + "doBrowseIntoTypeIds");
        foreach (var typeId in doBrowseIntoTypeIds)
        {
          doBrowseIntoTypeIdsElement.Add(new XElement(_ns + "type", new XAttribute("id", typeId)));
        }
        content.Add(doBrowseIntoTypeIdsElement);
      }

      return content.ToString();
    }

    internal static BrowseProjectFilter GetBrowseFilterFromDaml(string daml)
    {
      // On any parse or flag-name failure the caller still gets a filter, not an exception.
      var returnFilter = new BrowseProjectFilter();
      try
      {
        var filterDef = GetFilterDefinitionFromDaml(XElement.Parse(daml));
        returnFilter.InitBrowseFilter(filterDef);
      }
      catch (Exception)
      {
      }

      return returnFilter;
    }

    internal static FilterDefinition GetFilterDefinitionFromDaml(XElement contentElement)
    {
      var newFilter = new FilterDefinition();

      var displayNameAttribute = contentElement.Attribute("displayName");
      if (displayNameAttribute != null && !string.IsNullOrWhiteSpace(displayNameAttribute.Value))
      {
        newFilter.displayName = displayNameAttribute.Value;
      }

      var includeAttribute = contentElement.Attribute("include");
      if (includeAttribute != null && !string.IsNullOrWhiteSpace(includeAttribute.Value))
      {
        // The value is split on commas and spaces and empty pieces are dropped. For example, "a,
        // b,,c" gives {a, b, c}.
        newFilter.includeIDs.UnionWith(includeAttribute.Value.Split(',', ' ').Where(id => !string.IsNullOrWhiteSpace(id)).ToArray());
      }

      var excludeAttribute = contentElement.Attribute("exclude");
      if (excludeAttribute != null && !string.IsNullOrWhiteSpace(excludeAttribute.Value))
      {
        newFilter.excludeIDs.UnionWith(excludeAttribute.Value.Split(',', ' ').Where(id => !string.IsNullOrWhiteSpace(id)).ToArray());
      }

      var subfiltersList = new List<string>();
      var subfilters = contentElement.Elements(_ns + "filter");
      // Elements() never returns null, so filters is always set, to an empty array when there are
      // no filter children. The other arrays stay null when their element is absent.
      if (subfilters != null)
      {
        foreach (var subfilter in subfilters)
        {
          var refID = subfilter.Attribute("refID")?.Value;
          // A filter element without a refID is ignored.
          if (!string.IsNullOrEmpty(refID))
            subfiltersList.Add(refID);
        }
        newFilter.filters = subfiltersList.ToArray();
      }

      var flagElement = contentElement.Element(_ns + "canBeFlags");
      if (flagElement != null)
      {
        var typeList = new List<string>();
        foreach (var typeElement in flagElement.Elements(_ns + "type"))
        {
          var idAttribute = typeElement.Attribute("id");
          // A type element without an id attribute is skipped.
          if (idAttribute != null)
            typeList.Add(idAttribute.Value);
        }
        newFilter.canBeFlags = typeList.ToArray();
      }

      flagElement = contentElement.Element(_ns + "mustBeFlags");
      if (flagElement != null)
      {
        var typeList = new List<string>();
        foreach (var typeElement in flagElement.Elements(_ns + "type"))
        {
          var idAttribute = typeElement.Attribute("id");
          if (idAttribute != null)
            typeList.Add(idAttribute.Value);
        }
        newFilter.mustBeFlags = typeList.ToArray();
      }

      flagElement = contentElement.Element(_ns + "mustNotBeFlags");
      if (flagElement != null)
      {
        var typeList = new List<string>();
        foreach (var typeElement in flagElement.Elements(_ns + "type"))
        {
          var idAttribute = typeElement.Attribute("id");
          if (idAttribute != null)
            typeList.Add(idAttribute.Value);
        }
        newFilter.mustNotBeFlags = typeList.ToArray();
      }

      flagElement = contentElement.Element(_ns + "dontBrowseIntoFlags");
      if (flagElement != null)
      {
        var typeList = new List<string>();
        foreach (var typeElement in flagElement.Elements(_ns + "type"))
        {
          var idAttribute = typeElement.Attribute("id");
          if (idAttribute != null)
            typeList.Add(idAttribute.Value);
        }
        newFilter.dontBrowseIntoFlags = typeList.ToArray();
      }

      XElement typeIdElement = contentElement.Element(_ns + "canBeTypeIds");
      if (typeIdElement != null)
      {
        var typeList = new List<string>();
        foreach (var typeElement in typeIdElement.Elements(_ns + "type"))
        {
          var idAttribute = typeElement.Attribute("id");
          if (idAttribute != null)
            typeList.Add(idAttribute.Value);
        }
        newFilter.canBeTypeIds = typeList.ToArray();
      }

      typeIdElement = contentElement.Element(_ns + "mustNotBeTypeIds");
      if (typeIdElement != null)
      {
        var typeList = new List<string>();
        foreach (var typeElement in typeIdElement.Elements(_ns + "type"))
        {
          var idAttribute = typeElement.Attribute("id");
          if (idAttribute != null)
            typeList.Add(idAttribute.Value);
        }
        newFilter.mustNotBeTypeIds = typeList.ToArray();
      }

      typeIdElement = contentElement.Element(_ns + "dontBrowseIntoTypeIds");
      if (typeIdElement != null)
      {
        var typeList = new List<string>();
        foreach (var typeElement in typeIdElement.Elements(_ns + "type"))
        {
          var idAttribute = typeElement.Attribute("id");
          if (idAttribute != null)
            typeList.Add(idAttribute.Value);
        }
        newFilter.dontBrowseIntoTypeIds = typeList.ToArray();
      }

      typeIdElement = contentElement.Element(_ns + "doBrowseIntoTypeIds");
      if (typeIdElement != null)
      {
        var typeList = new List<string>();
        foreach (var typeElement in typeIdElement.Elements(_ns + "type"))
        {
          var idAttribute = typeElement.Attribute("id");
          if (idAttribute != null)
            typeList.Add(idAttribute.Value);
        }
        newFilter.doBrowseIntoTypeIds = typeList.ToArray();
      }

      return newFilter;
    }
    #endregion serialization/deserialization

    #region settable properties
    private string _name = "Default";
    private ISet<string> _includeIDs = new HashSet<string>();
    private ISet<string> _excludeIDs = new HashSet<string>();
    private IList<BrowseProjectFilter> _filters = new List<BrowseProjectFilter>();
    private HashSet<FilterFlag> _canBeFilterFlagsSet = new HashSet<FilterFlag>();
    private HashSet<FilterFlag> _mustBeFilterFlagsSet = new HashSet<FilterFlag>();
    private HashSet<FilterFlag> _mustNotBeFilterFlagsSet = new HashSet<FilterFlag>();
    private HashSet<string> _canBeTypeIdSet = new HashSet<string>();
    private HashSet<string> _mustNotBeTypeIdSet = new HashSet<string>();
    private HashSet<FilterFlag> _dontBrowseIntoFlagsSet = new HashSet<FilterFlag>();
    private HashSet<string> _dontBrowseIntoTypeIdSet = new HashSet<string>();
    private HashSet<string> _doBrowseIntoTypeIdSet = new HashSet<string>();
    #endregion settable properties

    #region public ctor
    public BrowseProjectFilter()
    {
    }

    public BrowseProjectFilter(string namedFilter)
    {
      // An unknown name leaves a filter named "Default" with no rules. Filter() then shows every
      // item that is not denied.
      if (!_filterDefDictionary.TryGetValue(namedFilter, out FilterDefinition filterDef) || filterDef == null)
        return;
      InitBrowseFilter(filterDef);
    }
    #endregion ctor

    #region internal properties
    /// <summary>
    /// Initializes a browse project filter based on a filter definition object.		
    /// </summary>
    /// <remarks>For Internal use only</remarks>      
    internal void InitBrowseFilter(FilterDefinition filterDef)
    {
      // The name is kept as "Default" unless the definition has a non-empty display name.
      if (!string.IsNullOrEmpty(filterDef.displayName))
        this.Name = filterDef.displayName;
      // Empty definition sets are not assigned, so the filter keeps its own separate empty sets.
      if (filterDef.includeIDs != null && filterDef.includeIDs.Any())
      {
        this._includeIDs = filterDef.includeIDs;
      }

      if (filterDef.excludeIDs != null && filterDef.excludeIDs.Any())
      {
        this._excludeIDs = filterDef.excludeIDs;
      }

      if (filterDef.filters != null)
      {
        foreach (var subfilter in filterDef.filters)
        {
          // Sub-filters are looked up by name when the definition is applied. An unknown name
          // yields an empty default filter, and a name that refers back to this filter recurses
          // without end.
          AddFilter(new BrowseProjectFilter(subfilter));
        }
      }
      if (filterDef.canBeFlags != null)
      {
        foreach (var filterflagname in filterDef.canBeFlags)
        {
          // Enum.Parse is case-sensitive and throws on an unknown flag name. From the named-filter
          // constructor the exception reaches the caller of GetFilter. From
          // GetBrowseFilterFromDaml it is swallowed, leaving a filter that is only partly
          // initialized.
          var flagvalue = (FilterFlag)Enum.Parse(typeof(FilterFlag), filterflagname);
          this.AddCanBeFlag(flagvalue);
        }
      }
      if (filterDef.mustBeFlags != null)
      {
        foreach (var filterflagname in filterDef.mustBeFlags)
        {
          var flagvalue = (FilterFlag)Enum.Parse(typeof(FilterFlag), filterflagname);
          this.AddMustBeFlag(flagvalue);
        }
      }
      if (filterDef.mustNotBeFlags != null)
      {
        foreach (var filterflagname in filterDef.mustNotBeFlags)
        {
          var flagvalue = (FilterFlag)Enum.Parse(typeof(FilterFlag), filterflagname);
          this.AddMustNotBeFlag(flagvalue);
        }
      }
      if (filterDef.dontBrowseIntoFlags != null)
      {
        foreach (var filterflagname in filterDef.dontBrowseIntoFlags)
        {
          var flagvalue = (FilterFlag)Enum.Parse(typeof(FilterFlag), filterflagname);
          this.AddDontBrowseIntoFlag(flagvalue);
        }
      }
      if (filterDef.canBeTypeIds != null)
      {
        foreach (var typeid in filterDef.canBeTypeIds)
        {
          AddCanBeTypeId(typeid);
        }
      }
      if (filterDef.mustNotBeTypeIds != null)
      {
        foreach (var typeid in filterDef.mustNotBeTypeIds)
        {
          AddMustNotBeTypeId(typeid);
        }
      }
      if (filterDef.dontBrowseIntoTypeIds != null)
      {
        foreach (var typeid in filterDef.dontBrowseIntoTypeIds)
        {
          AddDontBrowseIntoTypeId(typeid);
        }
      }
      if (filterDef.doBrowseIntoTypeIds != null)
      {
        foreach (var typeid in filterDef.doBrowseIntoTypeIds)
        {
          AddDoBrowseIntoTypeId(typeid);
        }
      }
    }
    #endregion internal properties

    #region public methods
    /// <summary>
    /// Creates a new browse project filter that is a clone of the subject one.		
    /// </summary>
    /// <remarks>Filters is a collection of references to BrowseProjectFilter objects.
    /// As such, the Filters collection of the Clone is the same as the original. But
    /// the lists are not the same. For example, if a new filter is added to the Filters
    /// collection of the Clone, then the subject will not have it as the lists are
    /// separate.</remarks>      
    public BrowseProjectFilter Clone()
    {
      // The DAML round trip copies only the flag and type id rules. Sub-filters are added by
      // reference, and the name, paths and include/exclude sets are copied separately because the
      // serialized content does not carry them.
      var bf = GetBrowseFilterFromDaml(GetDamlFromBrowseFilter(this));

      bf.Name = Name;
      bf.BrowsingFilesMode = BrowsingFilesMode;
      bf.FileExtension = FileExtension;
      bf.InitialPath = InitialPath;
      foreach (var filter in Filters)
        bf.AddFilter(filter);

      // these cannot be set in the dataDef construction
      bf._includeIDs.UnionWith(_includeIDs);
      bf._excludeIDs.UnionWith(_excludeIDs);

      return bf;
    }

    private void Explicate()
    {
      // Allow and deny are computed from the sets cleared below, so they must be captured first.
      // Afterwards the filter holds only type ids, and its flag rules are gone.
      var allow = ((IInternalBrowseFilter)this).AllowSet.ToList();
      var deny = ((IInternalBrowseFilter)this).DenySet.ToList();

      this._canBeFilterFlagsSet.Clear();
      this._mustBeFilterFlagsSet.Clear();
      this._mustNotBeFilterFlagsSet.Clear();
      this._canBeTypeIdSet.Clear();
      this._mustNotBeTypeIdSet.Clear();
      this._dontBrowseIntoFlagsSet.Clear();
      this._dontBrowseIntoTypeIdSet.Clear();
      this._doBrowseIntoTypeIdSet.Clear();

      foreach (var typeid in allow)
      {
        this._canBeTypeIdSet.Add(typeid);
      }
      foreach (var typeid in deny)
      {
        this._dontBrowseIntoTypeIdSet.Add(typeid);
      }
    }
    #endregion public methods

    #region IHiddenBrowseFilter Members

    void IInternalBrowseFilter.Merge(BrowseProjectFilter otherBrowseProjectFilter)
    {
      if (otherBrowseProjectFilter == null)
        return;

      Explicate();
      bool dirty = false;
      // When the other filter has sub-filters, only their allow and deny sets are merged, and the
      // other filter's own sets are not used.
      var subfilters = otherBrowseProjectFilter.Filters;
      foreach (BrowseProjectFilter filter in subfilters)
      {
        dirty = true;
        this._canBeTypeIdSet.UnionWith(((IInternalBrowseFilter)filter).AllowSet);
        // IntersectWith keeps only type ids denied both here and in the merged filter, so merging
        // can only shrink the deny set.
        this._dontBrowseIntoTypeIdSet.IntersectWith(((IInternalBrowseFilter)filter).DenySet);
      }

      if (!dirty)
      {
        this._canBeTypeIdSet.UnionWith(((IInternalBrowseFilter)otherBrowseProjectFilter).AllowSet);
        this._dontBrowseIntoTypeIdSet.IntersectWith(((IInternalBrowseFilter)otherBrowseProjectFilter).DenySet);
      }
    }

    #endregion IHiddenBrowseFilter Members

    /// <summary>
    /// Add an additional filter used as part of the "AND" logic of this filter.
    /// </summary> 
    /// <param name="filter">The filter used as an additional AND to evaluate filters</param>   
    /// <remarks>Filters can be added to express different conjugations of filters</remarks>
    public void AddFilter(BrowseProjectFilter filter)
    {
      // A null filter is ignored.
      if (filter != null)
        _filters.Add(filter);
    }

    /// <summary>
    /// Adds an EnumFlag containing any flag property (that is not a typeId prop) that can indicate an selectable item.
    /// These property supplied in calls to the filter, as well as those supplied in sub filters compiled by a Union of all restricted Types returned by those filters. 
    /// </summary>
    /// <param name="flag">The flag to be added. Items that have this flag among their flags will be selectable. </param>     
    public void AddCanBeFlag(FilterFlag flag)
    {
      _canBeFilterFlagsSet.Add(flag);
    }

    /// <summary>
    /// Adds an EnumFlag containing any flag property (that is not a typeId prop) that must indicate an selectable item. 
    /// These property supplied in calls to the filter, as well as those supplied in sub filters compiled by an Intersect of all restricted Types returned by those filters.
    /// </summary>
    /// <param name="flag">The flag to be added. Items that have this flag among their flags will be selectable.</param>          
    public void AddMustBeFlag(FilterFlag flag)
    {
      _mustBeFilterFlagsSet.Add(flag);
    }

    /// <summary>
    /// Adds an EnumFlag containing any flag property (that is not a typeId prop) that must not indicate an selectable item. 
    /// These property supplied in calls to the filter, as well as those supplied in sub filters compiled by an excluding those items from the list of selectable item.
    /// </summary>
    /// <param name="flag">The flag to be added. Items that have this flag among their flags will be removed from the list of selectable items.</param>          
    public void AddMustNotBeFlag(FilterFlag flag)
    {
      _mustNotBeFilterFlagsSet.Add(flag);
    }

    /// <summary>
    /// Do not browse into containers that have this flag. This has no effect on non-container.
    /// </summary>
    /// <param name="flag">The flag to be added. Items that have this flag among their flags will not be opened to view sub-items.</param>          
    public void AddDontBrowseIntoFlag(FilterFlag flag)
    {
      _dontBrowseIntoFlagsSet.Add(flag);
    }

    /// <summary>
    /// Adds a new typeid to the allowed types. If the supplied typeid is not currently recognizes, then that new typeid is added to the 
    /// TypeIds known to the filtered TypeId heirarchy.
    /// Any item with this typeid (e.g. a layer) will be selectable.
    /// </summary>
    /// <param name="typeid">The specific registered type id (or any new typeid that will be registered upon being passed) that represent an item in the project/catalog that should 
    /// be selectable.</param>          
    public void AddCanBeTypeId(string typeid)
    {
      // Null and empty type ids are both rejected with ArgumentNullException.
      if (string.IsNullOrEmpty(typeid))
        throw new ArgumentNullException();
      // An unknown type id is registered globally in the item traits, which affects every filter
      // and GetTypeIdsForFlag, not just this one.
      if (!InternalItemTraits.HasTraits(typeid))
        InternalItemTraits.AddTypeId(typeid);

      if (_canBeTypeIdSet.Contains(typeid))
        return;
      _canBeTypeIdSet.Add(typeid);
    }

    /// <summary>
    /// Adds a new typeid to the denied types.  If the supplied typeid is not currently recognizes, then that new typeid is added to the 
    /// TypeIds known to the filtered TypeId heirarchy.
    /// Any item with this typeid (e.g. a layer) will be removed from the list of selectable items.
    /// </summary>
    /// <param name="typeid">The specific registered type id (or any new typeid that will be registered upon being passed) that represent an item in the project/catalog that should 
    /// be removed from the selectable list.</param>          
    public void AddMustNotBeTypeId(string typeid)
    {
      if (string.IsNullOrEmpty(typeid))
        throw new ArgumentNullException();
      if (!InternalItemTraits.HasTraits(typeid))
        InternalItemTraits.AddTypeId(typeid);

      if (_mustNotBeTypeIdSet.Contains(typeid))
        return;
      _mustNotBeTypeIdSet.Add(typeid);
    }

    /// <summary>
    /// Adds a new typeid to the don't browse into types.  If the supplied typeid is not currently recognizes, then that new typeid is added to the 
    /// TypeIds known to the filtered TypeId heirarchy.
    /// If an item with that typeid (e.g. a layer) is a container of items, that container will not be expanded to show its contents.
    /// </summary>
    /// <param name="typeid">The specific registered type id (or any new typeid that will be registered upon being passed) that represent an item in the project/catalog that should 
    /// not show its subitems</param>       
    public void AddDontBrowseIntoTypeId(string typeid)
    {
      if (string.IsNullOrEmpty(typeid))
        throw new ArgumentNullException();

      if (!InternalItemTraits.HasTraits(typeid))
        InternalItemTraits.AddTypeId(typeid);

      if (_dontBrowseIntoTypeIdSet.Contains(typeid))
        return;
      _dontBrowseIntoTypeIdSet.Add(typeid);
    }

    /// <summary>
    /// Adds a new typeid to the do browse into types.  If the supplied typeid is not currently recognizes, then that new typeid is added to the 
    /// TypeIds known to the filtered TypeId heirarchy.
    /// If an item with that typeid (e.g. a layer) is a container of items, that container will be expanded to show its contents.
    /// </summary>
    /// <param name="typeid">The specific registered type id (or any new typeid that will be registered upon being passed) that represent an item in the project/catalog that should 
    /// show its subitems</param>        
    public void AddDoBrowseIntoTypeId(string typeid)
    {
      if (string.IsNullOrEmpty(typeid))
        throw new ArgumentNullException();
      if (!InternalItemTraits.HasTraits(typeid))
        InternalItemTraits.AddTypeId(typeid);

      if (_doBrowseIntoTypeIdSet.Contains(typeid))
        return;
      _doBrowseIntoTypeIdSet.Add(typeid);
    }

    /// <summary>
    /// Gets a collection of all the filter flags name for the subject filter that should be selectable.		
    /// </summary>
    public IEnumerable<string> CanBeFlagNames
    {
      get
      {
        var flagList = new List<string>();
        foreach (FilterFlag flag in _canBeFilterFlagsSet)
        {
          // Combined values added through the Add*Flag methods give a comma-separated list of
          // member names, which Enum.Parse reads back.
          flagList.Add(flag.ToString());
        }
        return flagList;
      }
    }

    /// <summary>
    /// Gets a collection of all the filter flags name that an item must have to be selectable.		
    /// </summary>     
    public IEnumerable<string> MustBeFlagNames
    {
      get
      {
        var flagList = new List<string>();
        foreach (FilterFlag flag in _mustBeFilterFlagsSet)
        {
          flagList.Add(flag.ToString());
        }
        return flagList;
      }
    }

    /// <summary>
    /// Gets a collection of flag names that will remove a flag from selection
    /// </summary>     
    public IEnumerable<string> MustNotBeFlagNames
    {
      get
      {
        var flagList = new List<string>();
        foreach (FilterFlag flag in _mustNotBeFilterFlagsSet)
        {
          flagList.Add(flag.ToString());
        }
        return flagList;
      }
    }

    /// <summary>
    /// Gets a collection of flag names that indicate containers that should not have their items displayed in the selection tree.
    /// </summary>     
    public IEnumerable<string> DontBrowseIntoFlagNames
    {
      get
      {
        var flagList = new List<string>();
        foreach (FilterFlag flag in _dontBrowseIntoFlagsSet)
        {
          flagList.Add(flag.ToString());
        }
        return flagList;
      }
    }

    /// <summary>
    /// Gets a collection of typeids that should be selectable in the filtered selection.
    /// </summary>     
    public IEnumerable<string> CanBeTypeIds
    {
      get { return _canBeTypeIdSet.ToList(); }
    }

    /// <summary>
    /// Gets a collection of typeids that should not be selectable in the filtered selection.
    /// </summary>     
    public IEnumerable<string> MustNotBeTypeIds
    {
      get { return _mustNotBeTypeIdSet.ToList(); }
    }

    /// <summary>
    /// Gets a collection of typeids that should should not allow browsing into the item in the filtered selection.
    /// </summary>     
    public IEnumerable<string> DontBrowseIntoTypeIds
    {
      get { return _dontBrowseIntoTypeIdSet.ToList(); }
    }

    /// <summary>
    /// Gets a collection of typeids that should should allow browsing into the item in the filtered selection.
    /// </summary>     
    public IEnumerable<string> DoBrowseIntoTypeIds
    {
      get { return _doBrowseIntoTypeIdSet.ToList(); }
    }

    /// <summary>
    /// Gets a collection of selectable typeids in the filtered selection.
    /// </summary>
    internal IEnumerable<string> TypeIDs
    {
      get
      {
        var typeIdListFromFilter = new HashSet<string>();
        // union of all the flags cannonical typeid (parentid) to collate items of that type
        FilterFlag compositeOfFlags = FilterFlag.None;
        foreach (FilterFlag flag in _canBeFilterFlagsSet)
        {
          compositeOfFlags |= flag;
        }

        foreach (string typeid in InternalItemTraits.GetTypeIds())
        {
          HashSet<FilterFlag> flags = InternalItemTraits.GetTraits(typeid).FilterFlags;
          foreach (FilterFlag item in flags)
          {
            if (item == FilterFlag.None)
              continue;
            // A type id is picked when any one of its non-None flags lies wholly inside the
            // composite. For example, with can-be flags {Layer, Map} the composite is 40, and a
            // type with flags {Layer, File} is kept because Layer (32) & 40 == 32.
            if ((compositeOfFlags & item) == item)
            {
              if (!typeIdListFromFilter.Contains(typeid))
                typeIdListFromFilter.Add(typeid);
            }
          }
        }

        #region shrink list by must be flags
        var mustBeFlags = this._mustBeFilterFlagsSet;
        // This keeps a type id that carries at least one of the must-be flags; it need not carry
        // all of them. For example, with must-be {FeatureClass, Table}, a type flagged only Table
        // survives.
        if (mustBeFlags.Count() > 0)
        {
          var compositeOfMustBeFlags = FilterFlag.None;
          foreach (var flag in mustBeFlags)
          {
            compositeOfMustBeFlags |= flag;
          }

          var repurposedList = new HashSet<string>();
          foreach (string typeIdFromFilter in typeIdListFromFilter)
          {
            foreach (FilterFlag item in InternalItemTraits.GetTraits(typeIdFromFilter).FilterFlags)
            {
              if (item == FilterFlag.None)
                continue;
              if ((compositeOfMustBeFlags & item) == item)
              {
                if (!repurposedList.Contains(typeIdFromFilter))
                  repurposedList.Add(typeIdFromFilter);
              }
            }
          }

          // Remove anything that isn't in the repurposed list from the current list of typeids because
          // it has none of the flags in the must be set.
          foreach (string typeIdFromFilter in typeIdListFromFilter.ToArray())
          {
            if (!repurposedList.Contains(typeIdFromFilter))
              typeIdListFromFilter.Remove(typeIdFromFilter);
          }
        }
        #endregion shrink list by must be flags

        #region shrink list by must not be flags
        var mustNotBeFlags = this._mustNotBeFilterFlagsSet;
        // This removes a type id that carries any one of the must-not-be flags, even if its other
        // flags matched the can-be set.
        if (mustNotBeFlags.Count() > 0)
        {
          var compositeOfMustNotBeFlags = FilterFlag.None;
          foreach (var flag in mustNotBeFlags)
          {
            compositeOfMustNotBeFlags |= flag;
          }

          var repurposedList = new HashSet<string>();
          foreach (string typeIdFromFilter in typeIdListFromFilter)
          {
            foreach (FilterFlag item in InternalItemTraits.GetTraits(typeIdFromFilter).FilterFlags)
            {
              if (item == FilterFlag.None)
                continue;
              if ((compositeOfMustNotBeFlags & item) == item)
              {
                if (!repurposedList.Contains(typeIdFromFilter))
                  repurposedList.Add(typeIdFromFilter);
              }
            }
          }

          // Remove anything from the current typeids that is in the repurposed list.
          foreach (string typeIdFromFilter in typeIdListFromFilter.ToArray())
          {
            if (repurposedList.Contains(typeIdFromFilter))
              typeIdListFromFilter.Remove(typeIdFromFilter);
          }
        }
        #endregion shrink list by must not be flags

        #region individually unique typeids
        // Individual unique typeids that may be left out of flags union list. Only typeids that bear flags are included.
        foreach (string typeid in this._canBeTypeIdSet)
        {
          // if current typeidsitems do not already include this typeid, 
          if (!typeIdListFromFilter.Contains(typeid) && InternalItemTraits.HasTraits(typeid))
          {
            ItemTraitsContent traits = InternalItemTraits.GetTraits(typeid);
            if (traits?.FilterFlags != null && traits.FilterFlags.Any())
            {
              typeIdListFromFilter.Add(typeid);
            }
          }
        }
        #endregion individually unique typeids

        #region allow obstructions
        // only straight typeids can remove an item, otherwise conflicts are possible
        foreach (string typeid in this._mustNotBeTypeIdSet)
        {
          if (typeIdListFromFilter.Contains(typeid))
            typeIdListFromFilter.Remove(typeid);
        }
        #endregion allow obstructions

        // returns results as union of typeids gathered from Flags + typeids - typeids that obstruct
        return typeIdListFromFilter;
      }
    }

    #region IInternalBrowseFilter Members
    /// <summary>
    /// Gets the name of this browse filter.
    /// </summary>	
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    /// <summary>
    /// Gets the list of additional filters that are to be used as part of the "AND" filter relationships
    /// </summary>
    public IList<BrowseProjectFilter> Filters
    {
      get
      {
        // This returns the live list, so callers can add or remove sub-filters directly.
        return _filters;
      }
    }

    /// <summary>
    /// Get or set the initial browsing path.
    /// </summary>
    public string InitialPath
    {
      get { return this._initialPath; }
      set { this._initialPath = value; }
    }

    /// <summary>
    /// Get or set the initial browsing file's extension.
    /// </summary>
    public string FileExtension
    {
      get { return this._fileExtension; }
      set { this._fileExtension = value; }
    }

    /// <summary>
    /// Is the browse filter in file browse mode.
    /// </summary>
    public bool BrowsingFilesMode { get; set; }

    public bool BlockAllFileIdentification { get; set; }

    ISet<string> IInternalBrowseFilter.AllowSet
    {
      get
      {
        // A new set is built on every access, and TypeIDs scans every registered type id each
        // time.
        return new HashSet<string>(this.TypeIDs);
      }
    }

    ISet<string> IInternalBrowseFilter.DenySet
    {
      get
      {
        // Containers whose type carries any don't-browse-into flag, or is listed by type id, are
        // not opened.
        var typeIdsToNotShow = new HashSet<string>();
        // union of all the flags cannonical typeid (parentid) to collate items of that type
        FilterFlag compositeOfFlags = FilterFlag.None;
        foreach (FilterFlag flag in _dontBrowseIntoFlagsSet)
        {
          compositeOfFlags |= flag;
        }

        foreach (string typeid in InternalItemTraits.GetTypeIds())
        {
          HashSet<FilterFlag> filterFlags = InternalItemTraits.GetTraits(typeid).FilterFlags;
          foreach (FilterFlag item in filterFlags)
          {
            if (item == FilterFlag.None)
              continue;
            if ((compositeOfFlags & item) == item)
            {
              if (!typeIdsToNotShow.Contains(typeid))
                typeIdsToNotShow.Add(typeid);
            }
          }
        }

        // Individual unique typeids are added to the deny list as well
        foreach (string typeid in _dontBrowseIntoTypeIdSet)
        {
          if (!typeIdsToNotShow.Contains(typeid))
            typeIdsToNotShow.Add(typeid);
        }

        // The do list also affects the deny list in that certain typeids can be removed from the deny list.		
        foreach (string typeid in _doBrowseIntoTypeIdSet)
        {
          if (typeIdsToNotShow.Contains(typeid))
            typeIdsToNotShow.Remove(typeid);
        }

        return typeIdsToNotShow;
      }
    }

    public ISet<string> Includes
    {
      get
      {
        // This returns the live set, which may be shared with the named definition.
        return this._includeIDs;
      }
    }

    public ISet<string> Excludes
    {
      get
      {
        return this._excludeIDs;
      }
    }

    public bool CanSelect(string typeID)
    {
      bool isContainer =
        InternalItemTraits.GetTraits(typeID).FilterFlags.Contains(FilterFlag.Container);

      // In file browse mode only non-containers can be selected. Otherwise a type must be
      // registered, carry the Container flag and appear in TypeIDs.
      if (this.BrowsingFilesMode)
      {
        return !isContainer;
      }

      if (!InternalItemTraits.HasTraits(typeID))
        return false;

      if (!InternalItemTraits.GetTraits(typeID).FilterFlags.Contains(FilterFlag.Container))
        return false;

      return this.TypeIDs.Contains(typeID);
    }
    #endregion IInternalBrowseFilter Members

    /// <summary>
    /// Determines whether an object should be visible
    /// </summary>
    /// <param name="itemVM">view model for a single object</param>
    /// <returns>A value indicating whether the object should be visible</returns>
    internal bool Filter(ItemBaseVM itemVM)
    {
      // The deny set is checked before the container shortcut below, so a container whose type id
      // is denied stays hidden.
      if (0 < ((IInternalBrowseFilter)this).DenySet.Count && ((IInternalBrowseFilter)this).DenySet.Contains(itemVM.ItemTypeID))
        return false;

      //always show container items regardless of whether the typeid is in the list or not
      //This is made as exception because containers, such as DBs, do not have a flag consistent
      //with their presence in the list
      if (itemVM.GraphItem != null && itemVM.GraphItem.CacheItem != null && itemVM.GraphItem.CacheItem.IsContainer)
        return true;

      List<string> typeIds = TypeIDs.ToList();
      {
        // An empty TypeIDs result means the filter has no selection rules, and every item is
        // shown.
        if (0 < typeIds.Count)
        {
          if (typeIds.Contains(itemVM.ItemTypeID))
            return true;
          return false;
        }
      }
      return true;
    }


    #region standard BrowseProjectFilter filters
    /// <summary>
    /// Each member is a single bit, so members combine with OR. The highest member is bit 59, which
    /// is why the underlying type is ulong.
    /// </summary>
    [FlagsAttribute]
    public enum FilterFlag : ulong
    {
      None = 0UL,
      Portal = 1UL,  // 0x00000000001UL,
      Local = 2UL,  // 0x00000000002UL,
      Container = 4UL,  // 0x00000000004UL,
      Map = 8UL,  // 0x00000000008UL,
      MapX = 16UL,  // 0x00000000010UL,
      Layer = 32UL,  // 0x00000000020UL,
      LayerX = 64UL,  // 0x00000000040UL,
      AddToMap = 128UL,  // 0x00000000080UL,
      Database = 256UL,  // 0x00000000100UL,
      Dataset = 512UL,  // 0x00000000200UL,
      FeatureClass = 1024UL,  // 0x00000000400UL,
      Raster = 2048UL,  // 0x00000000800UL,
      CAD = 4096UL,  // 0x00000001000UL,
      Locator = 8192UL,  // 0x00000002000UL,
      Tool = 16384UL,  // 0x00000004000UL,
      Service = 32768UL,  // 0x00000008000UL,
      Document = 65536UL,  // 0x00000010000UL,
      FGDB = 131072UL,  // 0x00000020000UL,
      EGDB = 262144UL,  // 0x00000040000UL,
      MGDB = 524288UL,  // 0x00000080000UL,
      File = 1048576UL,  // 0x00000100000UL,
      Package = 2097152UL,  // 0x00000200000UL,
      KML = 4194304UL,  // 0x00000400000UL,
      UnspecifiedGeometry = 8388608UL,  // 0x00000800000UL,
      Annotation = 16777216UL,  // 0x00001000000UL,
      Dimension = 33554432UL,  // 0x00002000000UL,
      Point = 67108864UL,  // 0x00004000000UL,
      Multipoint = 134217728UL,  // 0x00008000000UL,
      Line = 268435456UL,  // 0x00010000000UL,
      Polygon = 536870912UL,  // 0x00020000000UL,
      Multipatch = 1073741824UL,  // 0x00040000000UL,
      ServerConnection = 2147483648UL,  // 0x00080000000UL,
      CIM = 4294967296UL,  // 0x00100000000UL,
      Table = 8589934592UL,  // 0x00200000000UL,
      Toolbox = 17179869184UL,  // 0x00400000000UL,
      Datastore = 34359738368UL,  // 0x00800000000UL,
      Sqlite = 68719476736UL,  // 0x01000000000UL,
      General = 137438953472UL,  // 0x02000000000UL,
      Diagram = 274877906944UL,  // 0x04000000000UL,
      Relationship = 549755813888UL,  // 0x08000000000UL,
      RasterCatalog = 1099511627776UL,  // 0x10000000000UL,
      Shapefile = 2199023255552UL,  // 0x20000000000UL,
      BIM = 4398046511104UL,  // 0x40000000000UL,
      Hosted = 8796093022208UL,  // 0x80000000000UL,
      Workspace = 17592186044416UL,  // 0x100000000000UL,
      Video = 35184372088832UL,  // 0x200000000000UL,
      Text = 70368744177664UL,  // 0x400000000000UL,
      SceneService = 140737488355328UL,  // 0x800000000000UL,
      Image = 281474976710656UL,  // 0x1000000000000UL,
      Mosaic = 562949953421312UL,  // 0x2000000000000UL,
      Network = 1125899906842624UL,  // 0x4000000000000UL,
      FeatureService = 2251799813685248UL,  // 0x8000000000000UL,
      DontBrowseFiles = 4503599627370496UL,  // 0x10000000000000UL,
      DontBrowsePortal = 9007199254740992UL,  // 0x20000000000000UL,
      DontBrowse = 18014398509481984UL,  // 0x40000000000000UL,
      OLEDB = 36028797018963968UL,  // 0x80000000000000UL,
      BDC = 72057594037927936UL,  // 0x100000000000000UL,
      Trajectory = 144115188075855872UL,  // 0x200000000000000UL,
      NOSQLDB = 288230376151711744UL,  // 0x400000000000000UL,
      Parquet = 576460752303423488UL,   // 0x800000000000000UL,
      NoInstallDirectories = 1152921504606846976UL,   // 0x1000000000000000UL,
      NotDirectoriesNotFiles = 2305843009213693952UL,   // 0x2000000000000000UL,
      // Appended: the container of the server connections (the report browse keeps out of it as of the connections themselves).
      ServerConnectionsContainer = 4611686018427387904UL,   // 0x4000000000000000UL,
      All = ulong.MaxValue   // every flag: as a must-not-be flag it keeps every flagged item out (a file browse then shows files only)
    }

    #endregion
  }
}
