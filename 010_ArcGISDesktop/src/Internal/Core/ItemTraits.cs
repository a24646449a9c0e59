/*
 * Keeps a process-wide registry that maps item type IDs to their traits. Traits are XML "content"
 * elements, read first from ItemTraits.xml beside the install directory and then from the
 * esri_item and esri_customItems component categories. Each is deserialized into ItemTraitsContent
 * with its Capabilities and filter flags. The static constructor fills the registry; because
 * registration ignores IDs already present, the XML file wins over component content and earlier
 * categories win over later ones. Entries with XML are converted eagerly after loading, and
 * entries added later are converted lazily in GetTraits. Unknown IDs get a fresh default instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Core
{
  [XmlRoot("content", Namespace = "http://schemas.esri.com/DADF/Registry")]
  public class ItemTraitsContent
  {
    /// <summary>
    /// The getter replaces a null with an empty array, so callers of FilterFlagNames never see
    /// null.
    /// </summary>
    private FlagName[] _filterFlagNames = new FlagName[] { };

	/// <summary>
	/// Flags are listed by name as filterFlags/type elements with an id attribute; the setter turns
	/// those names into the FilterFlags set.
	/// </summary>
	[XmlArray("filterFlags"), XmlArrayItem("type")]
    public FlagName[] FilterFlagNames
    {
      get
      {
        if (_filterFlagNames == null)
          _filterFlagNames = new FlagName[] { };
        return _filterFlagNames;
      }
      set
      {
        _filterFlagNames = value;

        // A null or empty array returns here and leaves FilterFlags as it was, so flags parsed
        // earlier are not cleared.
        if ((_filterFlagNames == null) || (!_filterFlagNames.Any()))
          return;

        // setting against the xml type name; now set the underlying enum type
        if (_filterFlags == null)
          _filterFlags = new HashSet<BrowseProjectFilter.FilterFlag>();

        // Clearing first keeps the set equal to the latest array; without it, assigning two arrays
        // in turn would merge both lists.
        if (_filterFlags.Any())
          _filterFlags.Clear();

        foreach (FlagName itemFlagName in _filterFlagNames)
        {
          BrowseProjectFilter.FilterFlag itemFlag;
          // Names must match a FilterFlag member exactly, including case; an unknown name is
          // skipped without error, and duplicate names collapse in the set. Example: ids "None"
          // and "bogus" yield just {None}.
          if (Enum.TryParse<BrowseProjectFilter.FilterFlag>(itemFlagName.Id, out itemFlag))
            _filterFlags.Add(itemFlag);
        }
      }
    }

    /// <summary>
    /// It has no setter, so it is filled only through the FilterFlagNames setter or by callers
    /// adding to the returned set; ItemTraits adds None when it stays empty.
    /// </summary>
    private HashSet<BrowseProjectFilter.FilterFlag> _filterFlags = new HashSet<BrowseProjectFilter.FilterFlag>();

    public HashSet <BrowseProjectFilter.FilterFlag> FilterFlags
    {
      get
      {
        // if filter flags were not set, return an empty collection
        if (_filterFlags == null)
          _filterFlags = new HashSet<BrowseProjectFilter.FilterFlag>();
        return _filterFlags;
      }
    }

    /// <summary>
    /// A content element without a capabilities child keeps this default instance, so the
    /// Capabilities field defaults apply.
    /// </summary>
    private Capabilities _capabilities = new Capabilities();

    [XmlElement("capabilities")]
    public Capabilities Capabilities
    {
      get
      {
        // if capabilities were not set, return a default instance
        if (_capabilities == null)
          _capabilities = new Capabilities();
        return _capabilities;
      }
      set
      {
        _capabilities = value;
      }
    }
  }

  public class FlagName
  {
    [XmlAttribute("id")]
    public string Id { get; set; }
  }

  /// <summary>
  /// Each flag maps to one child element of capabilities. An element absent from the XML keeps the
  /// field's initial value, so PreviewSupported, CanEditPreviewBasemap and SupportsMetadata default
  /// to true and the rest default to false.
  /// </summary>
  public class Capabilities
  {
    private bool _previewSupported = true; // default value for previewSupported property
    private bool _canViewDomains;
    private bool _canViewFields;
    private bool _canViewSubtypes;
    private bool _canViewContingentValues;
    private bool _canViewAttributeRules;
    private bool _canOpenDesignView;

    private bool _canEditPreviewBasemap = true; // default value for canEditPreviewBasemap property
    private bool _canAddAsFavorite;
    private bool _addFavoriteAsCopyInProfile;
    private bool _canBeDefaultGeodatabase;
    private bool _canBeDefaultToolbox;
    private bool _canOverrideChildUniqueComparison;
    private bool _supportsMetadata = true; // default value for supportsMetadata property

    [XmlElement("previewSupported")]
    public bool PreviewSupported
    {
      get { return _previewSupported; }
      set { _previewSupported = value; }
    }

    [XmlElement("canViewDomains")]
    public bool CanViewDomains
    {
      get { return _canViewDomains; }
      set { _canViewDomains = value; }
    }

    [XmlElement("canViewFields"), ]
    public bool CanViewFields
    {
      get { return _canViewFields; }
      set { _canViewFields = value; }
    }

    [XmlElement("canViewSubtypes")]
    public bool CanViewSubtypes
    {
      get { return _canViewSubtypes; }
      set { _canViewSubtypes = value; }
    }

    [XmlElement("canViewContingentValues")]
    public bool CanViewContingentValues
    {
      get { return _canViewContingentValues; }
      set { _canViewContingentValues = value; }
    }

    [XmlElement("canViewAttributeRules")]
    public bool CanViewAttributeRules
    {
      get { return _canViewAttributeRules; }
      set { _canViewAttributeRules = value; }
    }

    [XmlElement("canOpenDesignView"), ]
    public bool CanOpenDesignView
    {
      get { return _canOpenDesignView; }
      set { _canOpenDesignView = value; }
    }

    [XmlElement("canEditPreviewBasemap"), ]
    public bool CanEditPreviewBasemap
    {
      get { return _canEditPreviewBasemap; }
      set { _canEditPreviewBasemap = value; }
    }

    [XmlElement("canAddAsFavorite"), ]
    public bool CanAddAsFavorite
    {
      get { return _canAddAsFavorite; }
      set { _canAddAsFavorite = value; }
    }

    [XmlElement("addFavoriteAsCopyInProfile")]
    public bool AddFavoriteAsCopyInProfile
    {
      get { return _addFavoriteAsCopyInProfile; }
      set { _addFavoriteAsCopyInProfile = value; }
    }

    [XmlElement("canBeDefaultGeodatabase"), ]
    public bool CanBeDefaultGeodatabase
    {
      get { return _canBeDefaultGeodatabase; }
      set { _canBeDefaultGeodatabase = value; }
    }

    [XmlElement("canBeDefaultToolbox"), ]
    public bool CanBeDefaultToolbox
    {
      get { return _canBeDefaultToolbox; }
      set { _canBeDefaultToolbox = value; }
    }

    [XmlElement("canOverrideChildUniqueComparison"), ]
    public bool CanOverrideChildUniqueComparison
    {
      get { return _canOverrideChildUniqueComparison; }
      set { _canOverrideChildUniqueComparison = value; }
    }

    [XmlElement("supportsMetadata"), ]
    public bool SupportsMetadata
    {
      get { return _supportsMetadata; }
      set { _supportsMetadata = value; }
    }
  }

	/// <summary>
	/// All members are static; the registry lives for the process and is emptied only by Reset.
	/// </summary>
	public class ItemTraits
	{
		private static string _nsName = @"http://schemas.esri.com/DADF/Registry";
		/// <summary>
		/// Element names are qualified with this namespace, the same one as the XmlRoot of
		/// ItemTraitsContent; a content element outside it is not found by
		/// InitTypeIdsFromItemTraitsXml and would not deserialize as that root.
		/// </summary>
		private static XNamespace _ns = _nsName;

		/// <summary>
		/// The key is the type ID; the value keeps the source XML and, once deserialized, the typed
		/// traits, which stay null until then.
		/// </summary>
		private static Dictionary<string, ItemTraitsDictionaryValue> _typeidToContentDictionary = new Dictionary<string, ItemTraitsDictionaryValue>();

        /// <summary>
        /// Built once and shared by every deserialization in this class.
        /// </summary>
        private static XmlSerializer _serializer = new XmlSerializer(typeof(ItemTraitsContent));

        private class ItemTraitsDictionaryValue
        {
          // xml version of traits
			    public XElement itemXElement;

          // strongly-typed c# version of traits
          public ItemTraitsContent itemTraitsContent;
        }

		static ItemTraits()
		{
			// Runs before the first use of any member, so the registry is already loaded when
			// HasTraits or GetTraits is first called.
			Reset();
		}

		internal static void Reset()
		{
			// Clearing first makes Reset a full reload; Init, by contrast, only adds to what is
			// already registered.
			_typeidToContentDictionary.Clear();

			InitTypeIds();
		}

		/// <summary>
		/// Gets all the IDs we have traits content for.
		/// </summary>
		/// <returns>Type IDs.</returns>
		internal static IEnumerable<string> GetTypeIds()
		{
			// Returns a copy, so callers can enumerate it while the registry changes.
			return new List<string>(_typeidToContentDictionary.Keys);
		}

		public static bool HasTraits(string typeId)
		{
			// A null typeId makes the dictionary throw ArgumentNullException, here and in
			// GetTraits.
			if (_typeidToContentDictionary.ContainsKey(typeId))
				return true;
			return false;
		}

		public static ItemTraitsContent GetTraits(
			string typeId)
		{
			// An unknown ID gets a new default object whose FilterFlags is empty, unlike
			// registered entries, which get None added.
			if (!_typeidToContentDictionary.ContainsKey(typeId))
				return new ItemTraitsContent();

			ItemTraitsDictionaryValue itemTraits = null;
			try
			{
				if (!_typeidToContentDictionary.TryGetValue(typeId, out itemTraits) || itemTraits == null)
					return new ItemTraitsContent();
				
			}
			catch (Exception)
			{
				return new ItemTraitsContent();
			}

			// Entries registered after the eager pass in InitItemTraitsContent, or whose XML is
			// null, reach this point with no typed traits.
			if (itemTraits.itemTraitsContent == null)
			{
				try
				{
					// When the XML is null nothing is deserialized, InsureFilterFlagValue then
					// dereferences null and throws, and the catch returns a fresh default. The
					// entry stays unconverted, so this repeats on each call.
					if (itemTraits.itemXElement != null)
						itemTraits.itemTraitsContent = (ItemTraitsContent)_serializer.Deserialize(itemTraits.itemXElement.CreateReader());
				  InsureFilterFlagValue(ref itemTraits.itemTraitsContent);
      }
        catch (Exception)
				{
					return new ItemTraitsContent();
				}
			}

			// The cached instance is returned, so changes a caller makes to it are seen by every
			// later caller asking for this ID.
			return itemTraits.itemTraitsContent;
		}

		internal static void AddTypeId(
			string typeId)
		{
			// An ID already present keeps its existing traits.
			if (_typeidToContentDictionary.ContainsKey(typeId))
				return;

			// An empty content element in the registry namespace deserializes to all defaults,
			// plus the None filter flag added in GetTraits.
			XElement itemContent = new XElement(_ns + "content");
			AddTypeId(typeId, itemContent);
		}

		internal static void Init()
		{
			// Because nothing is cleared, this registers only IDs not yet present and converts
			// only entries still lacking typed traits.
			InitTypeIds();
		}

		private static void InitTypeIds()
		{
			// Order matters: sources registered first win because AddTypeId ignores duplicates,
			// and the conversion pass must run after both sources are loaded.
			InitTypeIdsFromItemTraitsXml();
			InitTypeIdsFromDaml();
			InitItemTraitsContent();
		}

		// registry key and string name data to get the install location of the product
		internal static string ReadInstallLocation(bool isCurrentUser = true)
		{
			string installDirPath = String.Empty;

			string keyPath = @"Software\ESRI\" + FrameworkApplication.ProductID;
			Microsoft.Win32.RegistryKey esriKey = null;

			if (isCurrentUser)
				esriKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyPath);
			else
				esriKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyPath);

			// A missing key or missing InstallDir value yields an empty string; the key is closed
			// after reading.
			if (esriKey != null)
			{
				var installdir = esriKey.GetValue("InstallDir");
				if (installdir != null)
					installDirPath = installdir.ToString();

				esriKey.Close();
			}

			return installDirPath;
		}

		internal static string GetInstallDir()
		{
			// Falls back from the current-user hive to the local-machine hive, then to the entry
			// assembly's directory when neither has InstallDir.
			string installDir = ReadInstallLocation();
			if (String.IsNullOrEmpty(installDir))
				installDir = ReadInstallLocation(false);
			if (String.IsNullOrEmpty(installDir))
				installDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);

			return installDir;
		}

		private static string GetItemTraitsXmlFileFullPath()
		{
			// Any exception while resolving the path is swallowed and reported as an empty string,
			// which makes the caller skip the file.
			try
			{
				string installDir = GetInstallDir();
				if (String.IsNullOrEmpty(installDir))
					return String.Empty;

				// The file sits beside the install directory, not inside it: for an install
				// directory C:\App\bin the result is
				// C:\App\Resources\SearchResources\Schema\ItemTraits.xml.
				string installDirParentPath = System.IO.Directory.GetParent(installDir)?.FullName;
				if (String.IsNullOrEmpty(installDirParentPath))
					return String.Empty;

				return System.IO.Path.Combine(installDirParentPath, "Resources\\SearchResources\\Schema\\ItemTraits.xml");
			}
			catch (Exception)
			{
			}

			return String.Empty;
		}

		private static void InitTypeIdsFromItemTraitsXml()
    {
			string pathToItemTraitsXml = GetItemTraitsXmlFileFullPath();
      if (String.IsNullOrEmpty(pathToItemTraitsXml))
        return;

      XDocument itemTraitsXml = null;
      try
      {
				// A missing or malformed file is not an error here; the file source is skipped and
				// component content still loads.
				itemTraitsXml = XDocument.Parse(System.IO.File.ReadAllText(pathToItemTraitsXml));
			}
			catch (Exception)
      {
				return;
			}

			if (itemTraitsXml == null)
				return;

			// Only direct children of the root are read; each needs an id attribute and a content
			// child in the registry namespace, otherwise it is ignored.
			foreach (XElement itemTypeElem in itemTraitsXml.Root.Elements())
			{
				XAttribute id = itemTypeElem.Attribute("id");
				if (id != null)
				{
					string typeID = id.Value;

					// traits
					XElement content = itemTypeElem.Element(_ns + "content");
					if (content != null)
						AddTypeId(typeID, content);
				}
			}
    }

		private static void InitTypeIdsFromDaml()
    {
      List<string> componentsCategoryIdList = new List<string>();
      // esri_item is read before esri_customItems, so for an ID present in both, the esri_item
      // content is kept.
      componentsCategoryIdList.Add("esri_item");
			componentsCategoryIdList.Add("esri_customItems");
			foreach (string componentsCategoryId in componentsCategoryIdList)
      {
        Collection<ComponentElement> itemsComponents = Categories.GetComponentElements(componentsCategoryId);
				// A null result skips the category.
				if (itemsComponents != null)
				{
					foreach (ComponentElement itemsComponent in itemsComponents)
					{
						string typeID = itemsComponent.ID;

						// traits
						XElement itemContent = itemsComponent.GetContent();
						// Component content is registered even when null; InitItemTraitsContent
						// skips such entries and GetTraits returns defaults for them.
						AddTypeId(typeID, itemContent);
					}
				}
			}
    }

    // make sure the filterFlags collection holds at least one value, if not, add "none"
    private static void InsureFilterFlagValue(ref ItemTraitsContent content)
    {
      // Guarantees a non-empty set, so an item with no filterFlags element still reports None; a
      // null content throws here.
      if (!content.FilterFlags.Any())
        content.FilterFlags.Add(BrowseProjectFilter.FilterFlag.None);
    }

    private static void InitItemTraitsContent()
    {
      foreach (KeyValuePair<string, ItemTraitsDictionaryValue> pair in _typeidToContentDictionary)
      {
        // Only entries still untyped and with XML are converted. Unlike GetTraits, there is no
        // catch here, so an element that fails to deserialize stops this pass and its exception
        // reaches the caller.
        if (pair.Value.itemTraitsContent == null && pair.Value.itemXElement != null)
        {
          pair.Value.itemTraitsContent = (ItemTraitsContent)_serializer.Deserialize(pair.Value.itemXElement.CreateReader());
          InsureFilterFlagValue(ref pair.Value.itemTraitsContent);
        }
      }

    }

		private static void AddTypeId(string typeId, XElement itemContent)
		{
			// First registration wins; later content for the same ID is ignored. The XML is stored
			// as given and converted later.
			if (_typeidToContentDictionary.ContainsKey(typeId))
				return;

			ItemTraitsDictionaryValue itemTraits = new ItemTraitsDictionaryValue();
			itemTraits.itemXElement = itemContent;

			_typeidToContentDictionary.Add(typeId, itemTraits);
		}

		private static void Print(string line)
		{
		}
	}
}
