/*
 * AbbreviateAnnoInfo caches what is needed to abbreviate annotation for one workspace and table
 * key: each annotation OID's class id and linked feature GUID, subtype descriptions, rules mapping
 * a class description to an abbreviation field, and the coded-value pairs of those fields. Per-map
 * reference counts decide when the cache is cleared. MenuAbbreviateOptions is a dynamic menu. Its
 * static setters must receive the table, workspace, class id and selected OIDs before it opens,
 * because OnPopup and OnClick read only those fields. It looks up the cache entry in
 * AviationModule.This, lists the coded values, and writes the chosen code to every linked carto
 * row whose GlobalID matches a selected GUID, inside an EditOperation on the QueuedTask.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Aviation.ServiceContracts;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;


using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Aviation.Annotation
{
    public class AbbreviateAnnoInfo
    {
        private string _sWorkspace;
        private string _sTableName;
        private string _sAnnoTableForeignKeyName;
        private string _slinkedCartoTableName;
        private int _countAssociatedCartoTables;

        private bool _bDiagnoseMode;
        private bool _bSimplifyMode;
        private bool _bQuickenLinkedTableMode;

        /// <summary>
        /// Annotation OID mapped to (annotation class id, linked feature GUID object).
        /// addAnnoFeatureInfo fills it, and getLinkedGUIDS and GetAnnoClassIdFromOIDSelection read
        /// it.
        /// </summary>
        private Dictionary<long, Tuple<int, object>> _dictAnnoOID_to_Info;
        /// <summary>
        /// Subtype code mapped to its description. A description of "*" is treated as a wildcard by
        /// getAbbreviationFieldAndDomainPairs.
        /// </summary>
        private Dictionary<int, string> _dictAnnoClassSubTypeId_to_annoClassDesc;
        /// <summary>
        /// Rule map from annotation class description to the name of the abbreviation field in the
        /// linked carto table.
        /// </summary>
        private Dictionary<string, string> _dictPrefRulesAnnoClassName_to_abbrevField;
        /// <summary>
        /// Abbreviation field name mapped to its code-to-text pairs. The SortedList key order is
        /// the order of the menu items.
        /// </summary>
        private Dictionary<string, SortedList<object, string>> _dictFieldName_to_domainPairs;
        /// <summary>
        /// Map URI mapped to a reference count. When the sum of all counts is zero,
        /// evaluateAllReferenceCounts clears most of the cache.
        /// </summary>
        private Dictionary<string, int> _dictHostingMap_to_refCount;

        /// <summary>
        /// Holds an opened linked table only in bQuickenLinkedTableMode. OnMenuItemClicked assigns
        /// it once and then reuses it.
        /// </summary>
        private Table _linkedCartoTableObj;

        /// <summary>
        /// The workspace and table name given here form the key returned by getMyKey. All modes
        /// start off and all collections start empty.
        /// </summary>
        public AbbreviateAnnoInfo(string sWorkspaceIn, string sTableNameIn)
        {
            _sWorkspace = sWorkspaceIn;
            _sTableName = sTableNameIn;
            _bDiagnoseMode = false;
            _bSimplifyMode = false;
            _bQuickenLinkedTableMode = false;
            _slinkedCartoTableName = string.Empty;
            _sAnnoTableForeignKeyName = string.Empty;
            _countAssociatedCartoTables = 0;
            _dictAnnoOID_to_Info = new Dictionary<long, Tuple<int, object>>();
            _dictAnnoClassSubTypeId_to_annoClassDesc = new Dictionary<int, string>();
            _dictPrefRulesAnnoClassName_to_abbrevField = new Dictionary<string, string>();
            _dictFieldName_to_domainPairs = new Dictionary<string, SortedList<object, string>>();
            _dictHostingMap_to_refCount = new Dictionary<string, int>();
            _linkedCartoTableObj = null;
        }
       
        public Dictionary<long,Tuple<int, object>> dictAnnoOID_to_Info
        {
            get { return _dictAnnoOID_to_Info; }
            set {  _dictAnnoOID_to_Info = value; }
        }

        public Dictionary<int, string> dictAnnoClassSubTypeId_to_annoClassDesc
        {
            get { return _dictAnnoClassSubTypeId_to_annoClassDesc; }
            set { _dictAnnoClassSubTypeId_to_annoClassDesc = value; }
        }

        /// <summary>
        /// Exposes the rule map from class description to abbreviation field.
        /// </summary>
        public Dictionary<string, string> dictAnnoClassDesc_to_abbrevField
        {
            get { return _dictPrefRulesAnnoClassName_to_abbrevField; }
            set { _dictPrefRulesAnnoClassName_to_abbrevField = value; }
        }

        public string slinkedCartoTableName
        {
            get { return _slinkedCartoTableName; }
            set { _slinkedCartoTableName = value; }
        }

        public string sAnnoTableForeignKeyName
        {
            get { return _sAnnoTableForeignKeyName; }
            set {  _sAnnoTableForeignKeyName = value; }
        }

        public int countAssociatedCartoTables
        {
            get { return _countAssociatedCartoTables; }
            set { _countAssociatedCartoTables = value; }
        }

        public bool bDiagnoseMode
        {
            get { return _bDiagnoseMode; }
            set { _bDiagnoseMode = value; }
        }

        public bool bSimplifyMode
        {
            get { return _bSimplifyMode; }
            set { _bSimplifyMode = value; }
        }


        public bool bQuickenLinkedTableMode
        {
            get { return _bQuickenLinkedTableMode; }
            set { _bQuickenLinkedTableMode = value; }
        }


        public Dictionary<string, SortedList<object, string>> dictFieldName_to_domainPairs
        {
            get { return _dictFieldName_to_domainPairs; }
            set { _dictFieldName_to_domainPairs = value; }
        }

        public Table linkedCartoTableObj
        {
            get { return _linkedCartoTableObj; }
            set { _linkedCartoTableObj = value; }
        }

        /// <summary>
        /// Negative codes and empty names are ignored. A repeated code overwrites the earlier
        /// description.
        /// </summary>
        public void addSubtypePair(int iSubTypeCode, string sSubTypeName)
        {
            if (iSubTypeCode < 0 || string.IsNullOrEmpty(sSubTypeName))
                return;

            _dictAnnoClassSubTypeId_to_annoClassDesc[iSubTypeCode] = sSubTypeName;
        }

        public void setLinkedTableName(string sLinkedTableNameIn)
        {
            _slinkedCartoTableName = sLinkedTableNameIn;
        }

        public void setCountAssociatedCartoTables(int countAssociatedCartoTablesIn)
        {
            _countAssociatedCartoTables = countAssociatedCartoTablesIn;
        }

        /// <summary>
        /// A second call for the same field replaces its earlier pairs.
        /// </summary>
        public void addAbbreviationDomains(string sAbbrevFieldName, SortedList<object, string> cvdAbbrevPairs)
        {
            _dictFieldName_to_domainPairs[sAbbrevFieldName] = cvdAbbrevPairs;
        }

        /// <summary>
        /// Empty arguments are ignored. A later rule for the same class description overwrites the
        /// earlier one.
        /// </summary>
        public void addAbbreviationRule(string sAnnoClassName, string sLinkedAbbreviationFieldName)
        {
            if (string.IsNullOrEmpty(sAnnoClassName) || string.IsNullOrEmpty(sLinkedAbbreviationFieldName))
                return;

            _dictPrefRulesAnnoClassName_to_abbrevField[sAnnoClassName] = sLinkedAbbreviationFieldName;
        }

        public void clearAbbreviationRules()
        {
            _dictPrefRulesAnnoClassName_to_abbrevField.Clear();
        }

        /// <summary>
        /// Sets the map's count straight to zero instead of decrementing it, so all of that map's
        /// references go at once. It then re-checks whether the whole cache should be cleared.
        /// Unknown URIs do nothing.
        /// </summary>
        public void removeHostingMapUri(string sMapURI)
        {
            if (sMapURI == null)
                return;

            if (_dictHostingMap_to_refCount.ContainsKey(sMapURI))
            {
                _dictHostingMap_to_refCount[sMapURI] = 0;
                evaluateAllReferenceCounts();
            }
        }

        /// <summary>
        /// The first reference for a new URI creates the entry, so it ends at 1.
        /// </summary>
        public void incrementHostingMapReferenceCount(string sMapURI)
        {
            if (!_dictHostingMap_to_refCount.ContainsKey(sMapURI))
                _dictHostingMap_to_refCount[sMapURI] = 0;

            _dictHostingMap_to_refCount[sMapURI] += 1;
        }

        /// <summary>
        /// The count is floored at zero, so a count of 0 stays 0. Unknown URIs are ignored and no
        /// entry is created for them.
        /// </summary>
        public void decrementHostingMapReferenceCount(string sMapURI)
        {
            if (_dictHostingMap_to_refCount.ContainsKey(sMapURI))
            {
                var refCount = _dictHostingMap_to_refCount[sMapURI];
                _dictHostingMap_to_refCount[sMapURI] = Math.Max(0, refCount - 1);
                evaluateAllReferenceCounts();
            }
        }

        /// <summary>
        /// Returns true when the map was never registered or its count has dropped to zero.
        /// </summary>
        public bool IsAnnoDataNewForTheMap(string sMapURI)
        {
            bool bNew = true;
            if (_dictHostingMap_to_refCount.ContainsKey(sMapURI))
                bNew = _dictHostingMap_to_refCount[sMapURI] == 0;

            return bNew;
        }

        /// <summary>
        /// When the counts sum to zero, including when no map is registered, it clears the linked
        /// table name, foreign key name, table name, OID info, subtypes and domain pairs. The
        /// rules, workspace, modes and cached Table object are kept. After this, WasInitialized
        /// returns false and the table part of getMyKey is empty.
        /// </summary>
        public void evaluateAllReferenceCounts()
        {
            int iSumReferenceCount = 0;
            foreach (var item in _dictHostingMap_to_refCount)
                iSumReferenceCount += item.Value;

            if (iSumReferenceCount == 0)
            {
                _slinkedCartoTableName = string.Empty;
                _sAnnoTableForeignKeyName = string.Empty;
                _sTableName = string.Empty;
                _dictAnnoOID_to_Info.Clear();
                _dictAnnoClassSubTypeId_to_annoClassDesc.Clear();
                _dictFieldName_to_domainPairs.Clear();
            }
        }

        /// <summary>
        /// Writes only when the OID is new or its class id or GUID has changed. object.Equals
        /// compares boxed values by value, so a re-read identical GUID is not rewritten.
        /// </summary>
        public void addAnnoFeatureInfo(long lAnnoOID, int iAnnoClassId, object oLinkedFeatureGuid)
        {
            if (!_dictAnnoOID_to_Info.ContainsKey(lAnnoOID) || _dictAnnoOID_to_Info[lAnnoOID].Item1 != iAnnoClassId || !object.Equals(_dictAnnoOID_to_Info[lAnnoOID].Item2, oLinkedFeatureGuid))
            {
                _dictAnnoOID_to_Info[lAnnoOID] = new Tuple<int, object>(iAnnoClassId, oLinkedFeatureGuid) ;
            }
        }
    
        /// <summary>
        /// Resolves the chain class id, then description, then rule field, then coded pairs. For
        /// example, id 3 maps to "Runway", then to field "ABBREV", then to that field's pairs. Each
        /// missing link leaves the field empty or the pairs null. A found field with no registered
        /// pairs returns the field name with null pairs.
        /// </summary>
        private Tuple<string, SortedList<object, string>> getAbbreviationFieldAndDomainPairs(int iAnnotationClassId)
        {
            string sLinkedCartoprefAbbrevField = string.Empty;
            SortedList<object, string> sortedObjAbbrevPairs = null;

            string annoClassDescription = string.Empty;
            bool bValidKey1 = dictAnnoClassSubTypeId_to_annoClassDesc.TryGetValue(iAnnotationClassId, out annoClassDescription);
            // For a wildcard description, the key of the first rule enumerated in the rule map
            // replaces it. This needs at least one rule to exist.
            if (bValidKey1 && annoClassDescription.Equals("*")&&dictAnnoClassDesc_to_abbrevField.Count() > 0) // in the Dictionary the "*" can be set as wildcard
            {
                annoClassDescription = dictAnnoClassDesc_to_abbrevField.ElementAt(0).Key; // this forces reliance on just the first annoClassDescription rule stored for the Workspace with any layername
            }
            bool valueFound = bValidKey1&&dictAnnoClassDesc_to_abbrevField.TryGetValue(annoClassDescription, out sLinkedCartoprefAbbrevField);
            bool bValidKey2 = valueFound&&dictFieldName_to_domainPairs.TryGetValue(sLinkedCartoprefAbbrevField, out sortedObjAbbrevPairs);

            return Tuple.Create<string, SortedList<object, string>>(sLinkedCartoprefAbbrevField, sortedObjAbbrevPairs);
        }

        /// <summary>
        /// Returns null for a null or empty set. OIDs missing from the cache are skipped, so the
        /// returned list can be empty. Each GUID is rendered with ToString.
        /// </summary>
        private IList<string> getLinkedGUIDS(HashSet<long> setSelectedAnnoOIDS)
        {
            if (setSelectedAnnoOIDS == null || setSelectedAnnoOIDS.Count() == 0)
                return null;

            IList<string> lstLinkedGUIDS = new List<string>();
            foreach (var annoOID in setSelectedAnnoOIDS)
            {
                if (dictAnnoOID_to_Info.ContainsKey(annoOID) )
                {
                    lstLinkedGUIDS.Add(dictAnnoOID_to_Info[annoOID].Item2.ToString());
                }
            }
            return lstLinkedGUIDS;
        }


        /// <summary>
        /// Returns true only when a linked table name is set, a field name and a non-empty pair
        /// list are resolved, and at least one selected OID has a cached GUID. The linked table and
        /// carto count outputs are always filled. The other outputs keep their defaults when an
        /// earlier check fails.
        /// </summary>
        public bool GetAbbrevCachedInfo(
            int iAnnotationClassIdIn,
            HashSet<long> setSelectedAnnoOIDSIn,
            out string sLinkedTableOut,
            out string sCartoAbbrevFieldOut,
            out SortedList<object, string> lstAbbrevDomainPairsOut,
            out IList<string> lstSelectedLinkedGUIDsOut,
            out int countAssociatedCartos)
        {
            sLinkedTableOut = this.slinkedCartoTableName;

            countAssociatedCartos = this.countAssociatedCartoTables;

            sCartoAbbrevFieldOut = string.Empty;
            lstAbbrevDomainPairsOut = null;
            lstSelectedLinkedGUIDsOut = null;

            bool bResult = !string.IsNullOrEmpty(sLinkedTableOut);

            if (bResult)
            {
                Tuple<string, SortedList<object, string>> fieldDomainPair = getAbbreviationFieldAndDomainPairs(iAnnotationClassIdIn);
                sCartoAbbrevFieldOut = fieldDomainPair.Item1;                                                                       // get field       
                lstAbbrevDomainPairsOut = fieldDomainPair.Item2;                                                                    // get field domain
                bResult = lstAbbrevDomainPairsOut != null && lstAbbrevDomainPairsOut.Count() > 0;                                   // were valid sorted pairs obtained
                bResult = bResult && !string.IsNullOrEmpty(sCartoAbbrevFieldOut);                                                   // confirm that a valid field name was found
            }
            
            if (bResult)
            {
                lstSelectedLinkedGUIDsOut = this.getLinkedGUIDS(setSelectedAnnoOIDSIn);
                bResult = lstSelectedLinkedGUIDsOut != null && lstSelectedLinkedGUIDsOut.Count() > 0;               // where valid linked IDs found
            }

            return bResult;
        }

        /// <summary>
        /// Returns the single class id shared by all cached OIDs in the selection. OIDs not in the
        /// cache are ignored. For example, classes [5, 5, uncached] give 5, while [5, 7] gives -1.
        /// An empty list, or one with no cached OIDs, also returns -1.
        /// </summary>
        public int GetAnnoClassIdFromOIDSelection(List<long> lSelectedAnnoOIDs)
        {
            int result = -1;
            foreach (var id in lSelectedAnnoOIDs)
            {
                if (_dictAnnoOID_to_Info.TryGetValue(id, out Tuple<int, object> existingAnnotationInfo))
                {
                    var existingAnnoClass = existingAnnotationInfo.Item1;

                    if (existingAnnoClass == result || result == -1)  // do not change anno class unless selection contains exclusively 1 class
                    {
                        result = existingAnnoClass;

                    }
                    else //  reset if mixed class selection
                    {
                        result = -1;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// OIDs that are not cached are skipped, because Dictionary.Remove returns false without
        /// throwing.
        /// </summary>
        public void RemoveAnnoEntriesByOID(List<long> lAnnoOIDSToRemove)
        {
            foreach (var oid in lAnnoOIDSToRemove)
            {
                _dictAnnoOID_to_Info.Remove(oid);
            }
        }

        /// <summary>
        /// Initialization is judged only by the linked table name, which evaluateAllReferenceCounts
        /// clears.
        /// </summary>
        public bool WasInitialized()
        {
            return !string.IsNullOrEmpty(slinkedCartoTableName);
        }

        public bool HasCachedData()
        {
            return (_dictAnnoOID_to_Info.Count() > 0) || this.WasInitialized();
        }

        /// <summary>
        /// Matches getFormattedDictionaryKey(workspace, table), which is the lookup key of
        /// AviationModule's cache.
        /// </summary>
        public Tuple<string, string> getMyKey()
        {
            return Tuple.Create(_sWorkspace, _sTableName);
        }

        public static Tuple<string, string> getFormattedDictionaryKey(string sWorkspaceDescription, string sTableName)
        {
            return Tuple.Create(sWorkspaceDescription, sTableName);
        }

        /// <summary>
        /// A null layer yields a null table and therefore the empty key pair.
        /// </summary>
        public static Tuple<string, string> getFormattedDictionaryKey(AnnotationLayer theAnnoLayer)
        {
            Table table = theAnnoLayer?.GetTable();
            return getFormattedDictionaryKey(table);
        }

        /// <summary>
        /// The workspace part comes from Utils.RetreiveUniqueDatabaseDescription applied to the
        /// datastore connection string. The datastore is disposed after that read, and the table
        /// itself is not disposed here.
        /// </summary>
        public static Tuple<string, string> getFormattedDictionaryKey(Table table)
        {
            if (table == null)
                return Tuple.Create(string.Empty, string.Empty);

            string sWorkspace = string.Empty;
            using (Datastore datastore = table.GetDatastore())
            {
                sWorkspace = Utils.RetreiveUniqueDatabaseDescription(datastore.GetConnectionString());
            }
            string sTable = table.GetName();
            return getFormattedDictionaryKey(sWorkspace, sTable);
        }
    }
    /// <summary>
    /// Provides contextual options for annotation features
    /// that can be abbreviated
    /// </summary>
    internal class MenuAbbreviateOptions : DynamicMenu
    {
        /// <summary>
        /// Static state is shared by every instance of the menu. It is set through the static
        /// setters and read by OnPopup and OnClick.
        /// </summary>
        private static string _sTableName = string.Empty;
        private static string _sWorkspaceDescription = string.Empty;
        private static int _iAnnotationClassId = 0;
        private static HashSet<long> _setSelectedAnnoOIDS = new HashSet<long>();

        /// <summary>
        /// The tuple order is linked table, abbreviation code, comma-joined GUIDs, abbreviation
        /// field, workspace description, annotation table name. OnMenuItemClicked unpacks it in
        /// this order.
        /// </summary>
        internal delegate void ClickCallback(Tuple<string, object, string, string, string, string> selectedMenuItem);

        public static void SetTableName(string sTableName)
        {
            _sTableName = sTableName;
        }

        public static void SetDBDescription(string sWorkspaceDescription)
        {
            _sWorkspaceDescription = sWorkspaceDescription;
        }

        /// <summary>
        /// Replaces the whole selection. Duplicate OIDs collapse in the set.
        /// </summary>
        public static void SetSelectedAnnoFeatureIds(List<long> lOIDS)
        {
            _setSelectedAnnoOIDS.Clear();
            foreach(var id in lOIDS)
            {
                _setSelectedAnnoOIDS.Add(id);
            }
        }

        public static void SetAnnoClassId(int iSelectedAnnoClassId)
        {
            _iAnnotationClassId = iSelectedAnnoClassId;
        }

        /// <summary>
        /// Builds the menu from the cache entry for the current key. Diagnose mode adds one
        /// information item first. The first two coded pairs are shown through plug-ins looked up
        /// by id, and the remaining pairs become items that carry the click tuple. If any lookup
        /// fails, only the "No Abbreviations available" item is shown.
        /// </summary>
        protected override void OnPopup()
        {
            var key = AbbreviateAnnoInfo.getFormattedDictionaryKey(_sWorkspaceDescription, _sTableName);
            AbbreviateAnnoInfo abbrevAnno = null;
            AviationModule.This?.CacheAnnoTable_to_AbbreviateAnnoInfo.TryGetValue(key, out abbrevAnno);
            if (AviationModule.This?.CacheAnnoTable_to_AbbreviateAnnoInfo.TryGetValue(key, out abbrevAnno) == true)
            {
                string sLinkedTableName = string.Empty;
                IList<string> lstLinkedGUIDs = null;
                SortedList<object, string> sortedObjAbbrevPairs = null;
                string sCartoAbbrevFieldName = string.Empty;
                int countAssociatedCartos = 0;

                if (abbrevAnno?.GetAbbrevCachedInfo(_iAnnotationClassId, _setSelectedAnnoOIDS, out sLinkedTableName, out sCartoAbbrevFieldName, out sortedObjAbbrevPairs, out lstLinkedGUIDs, out countAssociatedCartos) == true)
                {
                    ClickCallback OnCalloutMenuItemClicked = (ClickCallback)((Tuple<string, object, string, string, string, string> selectedMenuItem) => OnMenuItemClicked(selectedMenuItem));
                    // The GUIDs are joined with ", ". OnMenuItemClicked splits them on ',' and
                    // trims each one.
                    string sCsvGuids = string.Join(", ", lstLinkedGUIDs);
                    if (abbrevAnno!.bDiagnoseMode)
                    {
                        string sMessage = $"({_sWorkspaceDescription}, {countAssociatedCartos})";
                        string sTooltip = $"({_sWorkspaceDescription}), {countAssociatedCartos}, {sLinkedTableName}, {sCartoAbbrevFieldName}";
                        // This extra first item shifts every pair's menu index by one. OnClick
                        // compensates by decrementing the index.
                        this.Add(sMessage, "", sTooltip, sTooltip, null, false, false, false, null, null);
                    }
                    for (int i=0; i<sortedObjAbbrevPairs.Count(); i++)
                    {
                        var item = sortedObjAbbrevPairs.ElementAt(i);     
                        if (i==0 || i == 1)
                        {
                            // Pairs 0 and 1 map to fixed plug-in ids. The caption and tooltips are
                            // updated only when the wrapper is found, but the reference is added
                            // either way.
                            string refId = i == 0 ? "esri_aviation_anno_abbreviate_option_1": "esri_aviation_anno_abbreviate_option_2";
                            IPlugInWrapper wrapper = FrameworkApplication.GetPlugInWrapper(refId, false);

                            if (wrapper != null)
                            {
                                wrapper.Caption = item.Value;
                                wrapper.TooltipHeading = sCartoAbbrevFieldName;
                                wrapper.Tooltip = item.Value;
                            }

                            this.AddReference(refId);
                        } else
                        {
                            // Pairs from index 2 on carry the full tuple, so the shared handler
                            // knows the table, code, GUIDs and field without consulting the static
                            // state.
                            var clickedItemInfo = new Tuple<string, object, string, string, string, string>(sLinkedTableName, item.Key, sCsvGuids, sCartoAbbrevFieldName, _sWorkspaceDescription, _sTableName);
                            this.Add(item.Value, "", sCartoAbbrevFieldName, item.Value, isCheckEnabled: true, clickHandler: OnCalloutMenuItemClicked, optionalItemData: clickedItemInfo);
                        }
                    }

                    return;
                }
            }
            this.Add("No Abbreviations available", "", "No Abbreviations available", "In order to use this capability an Abbreviate Annotation preference must be configured for this annotation feature class in Aviation Preferences.");
            return;
        }

        /// <summary>
        /// Shared click handler for all child menu items
        /// </summary>
        private static async void OnMenuItemClicked(Tuple<string, object, string, string, string, string> clickedItemInfo)
        {
            // Unpacks the tuple in the order built by OnPopup and OnClick.
            string sTargetLinkedCartoTable = clickedItemInfo.Item1;
            var targetAbbervKey = clickedItemInfo.Item2;
            string sCsvGuids = clickedItemInfo.Item3;
            string sCartoAbbrevField = clickedItemInfo.Item4;
            string sTargetWorkspaceDescription = clickedItemInfo.Item5;
            string sTargetTableName = clickedItemInfo.Item6;

            var key = AbbreviateAnnoInfo.getFormattedDictionaryKey(sTargetWorkspaceDescription, sTargetTableName);
            AbbreviateAnnoInfo abbrevAnno = null;
            // abbrevAnno can stay null here. The later ?. comparisons then treat quick mode and
            // diagnose mode as off.
            AviationModule.This?.CacheAnnoTable_to_AbbreviateAnnoInfo.TryGetValue(key, out abbrevAnno);

            string[] arrGuids = sCsvGuids.Split(',');
                    
            string sConfirmationMsg = string.Empty;
            bool isEditSuccess = false;
            object firstPrevValue = null;

            await QueuedTask.Run(() =>
            {
                // Each GUID is trimmed, upper-cased, has single quotes doubled and is wrapped in
                // quotes. For example, "{ab}, {cd}" becomes "'{AB}', '{CD}'" inside the IN list.
                var sWhereGlobalIds = string.Join(", ", arrGuids.Select(id => "'" + id.Trim().ToUpper().Replace("'", "''") + "'"));
                string sWhereGlobals = "GlobalID IN (" + sWhereGlobalIds + ")";

                EditOperation editOp = new EditOperation();
      
                // Returns the named table from whichever connection's unique description matches
                // the target. For a versioned geodatabase, each version is connected and compared
                // ignoring case. A non-versioned geodatabase uses an exact comparison. It returns
                // null for unknown or non-geodatabase datastores, when nothing matches, or when
                // OpenDataset throws GeodatabaseException.
                Func<string, string, Datastore, Table> FindLinkedTableOn = delegate (string in_sTargetWorkspaceDescription, string in_sTargetLinkedCartoTable, Datastore in_Datastore)
                {
                    if (in_Datastore is UnknownDatastore)
                        return null;

                    if (in_Datastore is Geodatabase theGdb)
                    {
                        using (theGdb)
                        {
                            if (theGdb.IsVersioningSupported())
                            {
                                using (VersionManager versionManager = theGdb.GetVersionManager())
                                {
                                    var versions = versionManager.GetVersionNames();
                                    foreach (var version in versions)
                                    {
                                        using (Geodatabase gdbVersionX = (Geodatabase)versionManager.GetVersion(version).Connect())
                                        {
                                            string sDBDescription2 = Utils.RetreiveUniqueDatabaseDescription(gdbVersionX.GetConnectionString());
                                            if (sDBDescription2.Equals(in_sTargetWorkspaceDescription, StringComparison.OrdinalIgnoreCase))
                                            {
                                                try
                                                {
                                                    return gdbVersionX.OpenDataset<Table>(in_sTargetLinkedCartoTable);
                                                }
                                                catch (GeodatabaseException) { return null; }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                string sDBDescription = Utils.RetreiveUniqueDatabaseDescription(in_Datastore.GetConnectionString());
                                if (sDBDescription.Equals(in_sTargetWorkspaceDescription))
                                {
                                    try
                                    {
                                        return theGdb.OpenDataset<Table>(in_sTargetLinkedCartoTable);
                                    }
                                    catch (GeodatabaseException) { return null; }
                                }
                            }
                        }
                    }
                    return null;
                };

                Table TargetLinkedTable = null;

                // Quick mode reuses the table found on an earlier click and skips both searches
                // below.
                if (abbrevAnno?.bQuickenLinkedTableMode == true)
                {
                    // retrieve the cached linkedCarto table object, do not call TargetLinkedTable = FindLinkedTableOn(); loops through all Annos and all Table Names in target workspace
                    if (abbrevAnno?.linkedCartoTableObj != null)
                        TargetLinkedTable = abbrevAnno?.linkedCartoTableObj;
                }

                // The project's geodatabase items are searched first. A GeodatabaseException from
                // one item moves the search on to the next item.
                if (TargetLinkedTable == null)
                    foreach (var projectItem in Project.Current.GetItems<GDBProjectItem>())
                    {
                        try
                        {
                            using (Datastore datastore = projectItem.GetDatastore())
                            {
                                TargetLinkedTable = FindLinkedTableOn(sTargetWorkspaceDescription, sTargetLinkedCartoTable, datastore);
                                if (TargetLinkedTable != null)
                                    break;  // exit project gdb loop
                            }
                        } catch(GeodatabaseException)
                        { continue; }
                    }

                // If the project search fails, the datastores behind the active map's annotation
                // layers are searched.
                if (TargetLinkedTable == null)
                    foreach (AnnotationLayer layer in MapView.Active.Map.GetLayersAsFlattenedList().OfType<AnnotationLayer>())
                    {
                        using (Table table = layer?.GetTable())
                        {
                            if (table != null)
                            {
                                using (Datastore datastore = table.GetDatastore())
                                {
                                    TargetLinkedTable = FindLinkedTableOn(sTargetWorkspaceDescription, sTargetLinkedCartoTable, datastore);
                                    if (TargetLinkedTable != null)
                                        break;  // exit anno layers loop
                                }
                            }
                        }
                    }
                
                // With no table found, no edit runs and isEditSuccess stays false. The message
                // below then starts from an empty status.
                if (TargetLinkedTable != null)
                {
                    // assign for quicker lookup, once only
                    if (abbrevAnno?.bQuickenLinkedTableMode == true)
                    {
                        // The table is stored only the first time, so later clicks reuse the same
                        // object.
                        if (abbrevAnno?.linkedCartoTableObj == null)
                        {
                            abbrevAnno!.linkedCartoTableObj = TargetLinkedTable;
                        }
                    }

                    // The edit runs inside the operation's callback. TargetLinkedTable is passed
                    // as the dataset the operation works on.
                    editOp.Callback(context =>
                    {
                        // where a | delimited list of Guids can be used eg where = "guid in ('a', 'b', 'c')",  otherwise each edit must occur one by one
                        QueryFilter queryFilter = new QueryFilter { WhereClause = sWhereGlobals };
                        using (var rowCursor = TargetLinkedTable.Search(queryFilter, false))
                        {
                            int rdoFieldIndex = TargetLinkedTable.GetDefinition().FindField(sCartoAbbrevField);
                            while (rowCursor.MoveNext())
                            {
                                using (Row row = rowCursor.Current)
                                {
                                    {
                                        // Keeps the value of the first row visited, only for the
                                        // before/after line of the message.
                                        if (firstPrevValue == null)
                                            firstPrevValue = row[rdoFieldIndex];

                                        // Every matched row receives the same code, which is the
                                        // key of the chosen coded pair.
                                        row[rdoFieldIndex] = targetAbbervKey;

                                        row.Store();
                                        context.Invalidate(row);        // Mark the row as invalidated in the current context ( lets the edit operation know that changes were made to this row in ArcGIS Pro)
                                    }
                                }
                            }

                            // Outside quick mode, the table is disposed once its rows are updated.
                            // In quick mode, it stays open as the cached object.
                            if (abbrevAnno?.bQuickenLinkedTableMode == false)
                                TargetLinkedTable.Dispose();
                        }
                    }, TargetLinkedTable);

                    // Execute runs the callback. Its result selects the status text, and on
                    // failure the operation's error message is appended.
                    isEditSuccess = editOp.Execute();
                    if (isEditSuccess)
                        sConfirmationMsg = $"Edit Status: SUCCESS";
                    else
                    {
                        sConfirmationMsg = $"Edit Status: FAIL";
                        sConfirmationMsg += $"\n\nDB Error msg: {editOp.ErrorMessage}";
                    }
                }
            }, TaskCreationOptions.None);

            // Details are shown on failure or in diagnose mode. The "rows updated" figure is the
            // number of GUIDs in the filter.
            if (!isEditSuccess || abbrevAnno?.bDiagnoseMode == true)
            {
                sConfirmationMsg += $"\n\nWorkspace: {sTargetWorkspaceDescription}";
                sConfirmationMsg += $"\n\nCartoTable: {sTargetLinkedCartoTable}, Attribute: {sCartoAbbrevField}";
                sConfirmationMsg += $"\n\nCartos Rows Updated: {arrGuids.Count()}, 1st GUID: {arrGuids.FirstOrDefault().ToString()}";
                sConfirmationMsg += $"\n\nCarto value Before/After : {(firstPrevValue?.ToString() ?? "NA")}/{(targetAbbervKey.ToString())}";
                if (isEditSuccess)
                    sConfirmationMsg += $"\n\nDisable this message box by removing the diagnose tag from the Abbreviate Annotation Preference";

                MessageBox.Show(sConfirmationMsg, "Annotation Edit Confirmation");
            }
        }

        /// <summary>
        /// Recomputes the same cached info as OnPopup and maps the clicked index to a coded pair.
        /// In diagnose mode the index is reduced by one, so the information item becomes -1 and is
        /// ignored. For example, index 3 selects pair 2. Indexes outside the pair list do nothing.
        /// </summary>
        protected override void OnClick(int index)
        {
            var key = AbbreviateAnnoInfo.getFormattedDictionaryKey(_sWorkspaceDescription, _sTableName);
            AbbreviateAnnoInfo abbrevAnno = null;
            AviationModule.This?.CacheAnnoTable_to_AbbreviateAnnoInfo.TryGetValue(key, out abbrevAnno);
            if (AviationModule.This?.CacheAnnoTable_to_AbbreviateAnnoInfo.TryGetValue(key, out abbrevAnno) == true)
            {
                string sLinkedTableName = string.Empty;
                IList<string> lstLinkedGUIDs = null;
                SortedList<object, string> sortedObjAbbrevPairs = null;
                string sCartoAbbrevFieldName = string.Empty;
                int countAssociatedCartos = 0;
                if (abbrevAnno?.GetAbbrevCachedInfo(_iAnnotationClassId, _setSelectedAnnoOIDS, out sLinkedTableName, out sCartoAbbrevFieldName, out sortedObjAbbrevPairs, out lstLinkedGUIDs, out countAssociatedCartos) == true)
                {
                    string sCsvGuids = string.Join(", ", lstLinkedGUIDs);

                    if (abbrevAnno!.bDiagnoseMode)
                        index--;        // adjust for the diagnoseMessageBox menu Item

                    if (index >= 0 && index < sortedObjAbbrevPairs.Count())
                    {
                        var item = sortedObjAbbrevPairs.ElementAt(index);
                        OnMenuItemClicked(new Tuple<string, object, string, string, string, string>(sLinkedTableName, item.Key, sCsvGuids, sCartoAbbrevFieldName, _sWorkspaceDescription, _sTableName));
                    }
                }
            }

            return;
        }
    }
}
