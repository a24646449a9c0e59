/*
 * Decides which catalog items a browse dialog shows and which can be picked, and keeps a static
 * registry of such filters built from DAML. The static constructor reads each component in the
 * browse dialog filters category once, creates or reuses a filter per component ID, and fills its
 * include and exclude lists, nested filter references, container types, allowed and denied type
 * IDs and selectable IDs from the component's XML content. GetFilter looks filters up by that ID.
 * Filter judges one item view model: denied types are hidden, containers are kept, and a non-empty
 * allow set restricts the rest.
 */
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
    public class BrowseProjectFilter
    {
        #region Members

        /// <summary>
        /// Type IDs Filter admits; while empty, every item not denied passes.
        /// </summary>
        private ISet<string> _allowSet;
        /// <summary>
        /// Type IDs Filter rejects, checked before the container rule.
        /// </summary>
        private ISet<string> _denySet;
        /// <summary>
        /// Nested filters referenced by refID; only filters already registered when the referencing
        /// entry is read can be resolved.
        /// </summary>
        private IList<BrowseProjectFilter> _filters;

        private ISet<string> _containersTypes;

        /// <summary>
        /// Type IDs CanSelect accepts; filled from allow entries marked isSelectable and from the
        /// whole allow set of a nested filter referenced with isSelectable.
        /// </summary>
        private ISet<string> _selectableIDs;

        private string _initialPath;
        private string _fileExtension;
        private string _name = "Default";

        private ISet<string> _includeIDs;
        private ISet<string> _excludeIDs;

        #endregion
        /// <summary>
        /// Filters keyed by DAML component ID, built once by the static constructor and shared by
        /// every caller.
        /// </summary>
        private static Dictionary<string, BrowseProjectFilter> _componentIDToFilterMap;
        /// <summary>
        /// Runs on first use of the type; an exception here surfaces as a
        /// TypeInitializationException and the type cannot be used afterwards.
        /// </summary>
        static BrowseProjectFilter()
        {
            _componentIDToFilterMap = new Dictionary<string, BrowseProjectFilter>();

            var componentCategory = Categories.GetComponentElements("esri_browseDialogFilters");
            // Without the category the map stays empty and GetFilter returns null for every ID.
            if (componentCategory == null)
                return;

            foreach (var componentElement in componentCategory)
            {
                var filterID = componentElement.ID;
                var filterName = componentElement.ReadAttribute("displayName");

                // A single entry with a blank ID stops the whole load.
                if (string.IsNullOrWhiteSpace(filterID))
                    throw new ArgumentException("action attribute is required on filter declrations in DAML");

                // get the BrowseProjectFilter or create a new BrowseProjectFilter if not already in the componentMap
                BrowseProjectFilter bpf;
                // A repeated ID reuses the existing filter, so later entries add to its sets
                // rather than replacing them, and its Name stays the one from the first entry.
                if (_componentIDToFilterMap.ContainsKey(filterID))
                    bpf = _componentIDToFilterMap[filterID];
                else
                {
                    // An entry whose component is not a BrowseProjectFilter is skipped entirely.
                    bpf = componentElement.CreateComponent() as BrowseProjectFilter;
                    if (bpf != null)
                    {
                        bpf.Name = filterName;
                        _componentIDToFilterMap.Add(filterID, bpf);
                    }
                }

                if (bpf != null)
                {
                    var includes = componentElement.ReadAttribute("include");
                    if (!string.IsNullOrWhiteSpace(includes))
                        bpf._includeIDs.UnionWith(includes.Split(new[] { ',', ' ' }).Where(id => !string.IsNullOrWhiteSpace(id)).ToArray());

                    var excludes = componentElement.ReadAttribute("exclude");
                    if (!string.IsNullOrWhiteSpace(excludes))
                        bpf._excludeIDs.UnionWith(excludes.Split(new[] { ',', ' ' }).Where(id => !string.IsNullOrWhiteSpace(id)).ToArray());

                    XElement xElement = componentElement.GetContent();

                    // process filters..
                    XNamespace ns = "http://schemas.esri.com/DADF/Registry";
                    // A refID naming an entry processed later is not in the map yet and is
                    // ignored; a filter element without refID throws here.
                    foreach (XElement fe in xElement.Elements(ns + "filter"))
                    {
                        var filterAttr = fe.Attribute("refID").Value;
                        if (_componentIDToFilterMap.ContainsKey(filterAttr))
                        {
                            BrowseProjectFilter bpf2 = _componentIDToFilterMap[filterAttr];
                            if (bpf2 != null)
                            {
                                bpf.Filters.Add(bpf2);
                                var isSelectableAttr = fe.Attribute("isSelectable");
                                if (isSelectableAttr != null &&
                                    "true".Equals(isSelectableAttr.Value, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // Marks every type currently in the nested filter's allow set
                                    // as selectable on the nested filter itself, not on bpf; types
                                    // the nested filter allows later are not added.
                                    foreach (string id in bpf2._allowSet)
                                    {
                                        bpf2._selectableIDs.Add(id);
                                    }
                                }
                            }
                        }
                    }

                    // [optional] process <containers>
                    XElement container = xElement.Element(ns + "containers");
                    if (container != null)
                    {
                        foreach (XElement ce in container.Elements(ns + "container"))
                        {
                            var typeAttribute = ce.Attribute("type");
                            if (typeAttribute != null)
                            {
                                string type = typeAttribute.Value;
                                if (!string.IsNullOrWhiteSpace(type))
                                    bpf._containersTypes.Add(type);
                            }
                        }
                    }

                    // [optional] process <allow>
                    var allow = xElement.Element(ns + "allow");
                    if (allow != null)
                    {
                        foreach (var allowEl in allow.Elements(ns + "type"))
                        {
                            string itemType = null;
                            var idAttribute = allowEl.Attribute("id");
                            if (idAttribute != null)
                            {
                                itemType = idAttribute.Value;

                                // If the type is in the deny set,
                                // move it over to the allow set.
                                if (bpf._denySet.Contains(itemType))
                                {
                                    bpf._denySet.Remove(itemType);
                                }

                                bpf._allowSet.Add(itemType);
                            }

                            // The flag counts only when its value equals "true" ignoring case.
                            var isSelectableElt = allowEl.Attribute("isSelectable");
                            if (isSelectableElt != null && "true".Equals(isSelectableElt.Value, StringComparison.CurrentCultureIgnoreCase) && !bpf._selectableIDs.Contains(itemType))
                                bpf._selectableIDs.Add(itemType);

                        }
                    }

                    // [optional] process <deny>
                    var deny = xElement.Element(ns + "deny");
                    // Deny is read after allow within one entry, so a type listed in both ends up
                    // denied; across repeated entries the last list naming a type wins.
                    if (deny != null)
                    {
                        foreach (var denyExt in deny.Elements(ns + "type"))
                        {
                            var idAttribute = denyExt.Attribute("id");
                            if (idAttribute != null)
                            {
                                var itemType = idAttribute.Value;

                                // If there was a corresponding list item in the allow
                                // set, remove it before adding it to the deny set.
                                if (bpf._allowSet.Contains(itemType))
                                {
                                    bpf._allowSet.Remove(itemType);
                                }

                                bpf._denySet.Add(itemType);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up by component ID, not by display Name; an unknown ID returns null and a null ID
        /// throws from the dictionary.
        /// </summary>
        public static BrowseProjectFilter GetFilter(string filterName)
        {
            BrowseProjectFilter filter;
            if (_componentIDToFilterMap.TryGetValue(filterName, out filter))
            {
                return filter;
            }
            return null;
        }

        #region Constructor

        /// <summary>
        /// Every set starts empty, so a new filter admits every item and makes none selectable.
        /// </summary>
        public BrowseProjectFilter()
        {
            _allowSet = new HashSet<string>();
            _denySet = new HashSet<string>();
            _containersTypes = new HashSet<string>();
            _filters = new List<BrowseProjectFilter>();

            _includeIDs = new HashSet<string>();
            _excludeIDs = new HashSet<string>();

            _selectableIDs = new HashSet<string>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The live list is returned, so callers adding or removing filters change this filter
        /// directly.
        /// </summary>
        public IList<BrowseProjectFilter> Filters
        {
            get { 
                return _filters;
            }
        }
        /// <summary>
        /// Gets the name of the filter.
        /// </summary>
        /// <value>
        /// The name of the filter.
        /// </value>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets the initial path.
        /// </summary>
        /// <value>
        /// The initial path.
        /// </value>
        public string InitialPath
        {
            get { return _initialPath; }
            set { _initialPath = value; }
        }

        /// <summary>
        /// Gets or sets the file extension.
        /// </summary>
        /// <value>
        /// The file extension, may be comma-seperated string of file extensions.
        /// </value>
        public string FileExtension
        {
            get { return _fileExtension; }
            set { _fileExtension = value; }
        }

        public bool BrowsingFilesMode
        {
            get;
            set;
        }

        /// <summary>
        /// This and the other set properties return the live sets, so caller changes alter Filter
        /// and CanSelect results.
        /// </summary>
        public ISet<string> AllowSet
        {
            get { return _allowSet; }
        }

        public ISet<string> DenySet
        {
            get { return _denySet; }
        }

        public ISet<string> SelectableIDs
        {
            get { return _selectableIDs; }
        }

        public ISet<string> ContainersTypes
        {
            get { return _containersTypes; }
        }

        public ISet<string> Includes
        {
            get { return _includeIDs; }
        }

        public ISet<string> Excludes
        {
            get { return _excludeIDs; }
        }

        #endregion

        /// <summary>
        /// Exact, case-sensitive match, separate from whether Filter shows the item.
        /// </summary>
        public bool CanSelect(string typeID)
        {
            return _selectableIDs.Contains(typeID);
        }

        #region Filtering

        /// <summary>
        /// Deny is checked first, so a denied container is hidden; a container that is not denied
        /// passes even when its type is not allowed, so it can still be traversed.
        /// </summary>
        internal bool Filter(ItemBaseVM itemVM)
        {
            // If a deny type, don't add it.
            if (0 < _denySet.Count && _denySet.Contains(itemVM.ItemTypeID))
                return false;
            // Items without a graph or cache item skip the container rule and are judged by type
            // ID alone.
            if ((itemVM.GraphItem != null) && (itemVM.GraphItem.CacheItem != null))
            {          
                // Always include containers and traverse them.
                if (itemVM.GraphItem.CacheItem.IsContainer)
                    return true;
            }
            // If there were any entries in the allow set.
            if (0 < _allowSet.Count)
            {
                // Check that this item is of a given item type.
                if (_allowSet.Contains(itemVM.ItemTypeID))
                    return true;

                // E.g. with allow set {a}, a non-container item of type b ends here with false.
                return false;
            }

            // Reached only when the allow set is empty, so a filter with no allow or deny entries
            // shows every item.
            return true;
        }

        #endregion
    }
}
