/*
 * Serves S-100 and S-57 attribute-editing data for layers and tables stored in a geodatabase,
 * through one lazily created instance that caches its results in plain dictionaries. For each
 * geodatabase path it builds a GDBFeatureCatalog once, from the S100CodeMapping table and from
 * catalog text returned by IMaritimeService. The static lookups then turn a layer's unqualified
 * dataset name plus a subtype name into an S-100 feature or information code and its definition.
 * For each product name read from ProductDefinitions it reads one S57Config, which drives the flat
 * S-57 attribute model. All geodatabase access runs inside QueuedTask.Run, and unknown values are
 * represented by the sentinel -32767 converted per value type.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32.SafeHandles;
using ServiceContracts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;
using CodedValueDomain = ArcGIS.Core.Data.CodedValueDomain;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Maritime.S100
{
    /// <summary>
    /// Only the private constructor creates it; callers reach the cached state through the static
    /// members, which use _instance.
    /// </summary>
    internal class GdbDataSource : IDisposable
    {
        #region Private Fields
        /// <summary>
        /// Sentinel for an unknown attribute value; GetUnknownValue boxes it per value type, and
        /// the display-scale domain import skips the coded value equal to it.
        /// </summary>
        public static Int16 Unknown = -32767;
        /// <summary>
        /// Keyed by the geodatabase's local path; GetFeatureCatalog fills it and Dispose disposes
        /// the entries, but nothing removes them.
        /// </summary>
        private Dictionary<string, GDBFeatureCatalog> _gdbFeatureCatalogs { get; } = new Dictionary<string, GDBFeatureCatalog>();
        /// <summary>
        /// Product name per geodatabase path; an entry is added only when the PRSP field exists, so
        /// a geodatabase without that field reads ProductDefinitions again on every call.
        /// </summary>
        private Dictionary<string, string> _gdbPathToProductType = new Dictionary<string, string>();
        /// <summary>
        /// One S57Config per product name, shared by every geodatabase with that product; its
        /// domains come only from the datastore that first caused it to be created.
        /// </summary>
        private Dictionary<string, S57Config> _productConfigs = new Dictionary<string, S57Config>();
        /// <summary>
        /// Lazy&lt;T&gt; with its default thread-safety mode, so the singleton is constructed at
        /// most once, on first access to _instance.
        /// </summary>
        private static readonly Lazy<GdbDataSource> _gdbDataSource = new Lazy<GdbDataSource>(() => new GdbDataSource());
        /// <summary>
        /// Resolved through ServiceManager on first need, in GetFeatureCatalog or
        /// IsAttributeFormatValid.
        /// </summary>
        private IMaritimeService _maritimeService;



        #endregion

        #region Constructor

        private GdbDataSource()
        {
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Extends the base catalog with lookup maps read from the geodatabase's S100CodeMapping
        /// table and definitions parsed from the maritime service's text output; one instance
        /// exists per geodatabase path.
        /// </summary>
        private class GDBFeatureCatalog : FeatureCatalog, IDisposable
        {
            #region Private Methods
            /// <summary>
            /// Taken from the table's datastore; GetUnqualifiedName and GetCachedDataset use it,
            /// and Dispose releases it.
            /// </summary>
            private Geodatabase _gdb;
            /// <summary>
            /// Filled only from mapping rows typed ComplexAttribute or SimpleAttribute; a later row
            /// with the same S-100 code overwrites the earlier one.
            /// </summary>
            public Dictionary<string, string> S100AttributeCodeToGDBName { get; set; } = new Dictionary<string, string>();
            /// <summary>
            /// Case-insensitive, so an inspector field name matches a mapping GDBName regardless of
            /// letter case, which GetS100FeatureModelAsync relies on.
            /// </summary>
            public Dictionary<string, string> GDBAttributeToS100AttributeCode { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            /// <summary>
            /// Key is (GDBName, FCSubtype) as mapping-table text; lookups build it from the
            /// unqualified dataset name and a subtype name, or "" when there is none, and Tuple
            /// equality compares both strings case-sensitively.
            /// </summary>
            public Dictionary<Tuple<string, string>, string> FCSubtypePairToS100FeatureCode { get; set; } = new Dictionary<Tuple<string, string>, string>();

            public Dictionary<Tuple<string, string>, string> FCSubtypePairToS100InformationCode { get; set; } = new Dictionary<Tuple<string, string>, string>();

            #endregion

            #region Constructor
            /// <summary>
            /// Construct
            /// </summary>
            /// <param name="table"></param>
            /// <param name="maritimeService"></param>
            public GDBFeatureCatalog(Table table, IMaritimeService maritimeService)
            {
                // Any failure while opening or parsing is caught here, so the caller still gets a
                // constructed catalog whose maps and definitions may be empty or partly filled.
                try
                {
                    _gdb = (Geodatabase)table.GetDatastore();
                    // ParseTableName yields (database, owner, table); the first two are used to
                    // qualify S100CodeMapping in the same database and owner as the source table.
                    var (databaseName, owner, _) = _gdb.GetSQLSyntax().ParseTableName(table.GetName());
                    Initialize(_gdb, databaseName, owner, maritimeService);
                }
                catch (Exception ex)
                {
                    // A thrown "Error" message from the catalog text also ends up here, after the
                    // definitions before it have been added.
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }

            }

            /// <summary>
            /// Strips database and owner qualifiers, for example "owner.TableName" becomes
            /// "TableName", which is the form the FCSubtype maps use as their first key.
            /// </summary>
            public string GetUnqualifiedName(string name)
            {
                var parts = _gdb.GetSQLSyntax().ParseTableName(name);
                return parts.Item3;
            }

            #endregion

            /// <summary>
            /// Datasets opened by GetCachedDataset, keyed by the name passed in; entries stay until
            /// a forced reload replaces them.
            /// </summary>
            private Dictionary<string, Dataset> _datasetCache { get; } = new Dictionary<string, Dataset>();

            #region Public Methods
            /// <summary>
            /// Dispose
            /// </summary>
            public void Dispose()
            {
                // Releases only the geodatabase.
                _gdb.Dispose();
            }

            /// <summary>
            /// Opens the dataset on the first request and returns the cached object afterwards;
            /// forceLoad reopens it and replaces the entry. Asking for a name already cached under
            /// another Dataset type fails on the cast.
            /// </summary>
            public T GetCachedDataset<T>(string dsName, bool forceLoad = false) where T : Dataset
            {
                if (!_datasetCache.ContainsKey(dsName) || forceLoad)
                {
                    _datasetCache[dsName] = _gdb.OpenDataset<T>(dsName);
                }
                return (T)_datasetCache[dsName];
            }

            #endregion

            #region Internal Methods

            /// <summary>
            /// Initialize
            /// </summary>
            private void Initialize(Geodatabase gdb, string databaseName, string ownerName, IMaritimeService maritimeService)
            {

                // Checks that the mapping table exists; GetDefinition throws when it is missing,
                // and the early return then leaves every map empty and skips the maritime service
                // call entirely.
                SQLSyntax syntax = gdb.GetSQLSyntax();
                string mappingTableName = "S100CodeMapping";
                try
                {
                    mappingTableName = syntax.QualifyTableName(databaseName, ownerName, "S100CodeMapping");
                    // The definition is only requested to prove the table exists, so it is
                    // disposed right away.
                    using (var definition = gdb.GetDefinition<TableDefinition>(mappingTableName)) { }
                }
                catch
                {
                    return;
                }

                // Despite its name this is the mapping Table; Search() with no filter walks every
                // row.
                using (var cursor = gdb.OpenDataset<Table>(mappingTableName))
                {
                    using (var rowCursor = cursor.Search())
                    {
                        while (rowCursor.MoveNext())
                        {
                            using (Row feature = rowCursor.Current)
                            {
                                // Convert.ToString turns a null or DBNull field into an empty
                                // string, so a mapping row with no FCSubtype produces the key part
                                // "" that the definition lookups use for rows without a current
                                // subtype.
                                var s100code = Convert.ToString(feature["S100Code"]);
                                var s57code = Convert.ToString(feature["GDBName"]);
                                var s100Type = Convert.ToString(feature["S100Type"]);
                                // Attribute rows fill both directions of the attribute-name maps;
                                // with duplicate codes or names, the last row read wins.
                                if (s100Type == "ComplexAttribute" || s100Type == "SimpleAttribute")
                                {
                                    S100AttributeCodeToGDBName[s100code] = s57code;
                                    GDBAttributeToS100AttributeCode[s57code] = s100code;
                                }
                                else if (s100Type == "FeatureType" || s100code == "PrimitiveInfo")
                                {
                                    var FCSubtype = Convert.ToString(feature["FCSubtype"]);
                                    Tuple<string, string> pair = new Tuple<string, string>(s57code, FCSubtype);
                                    // The indexer overwrites, so for a repeated (GDBName,
                                    // FCSubtype) pair the last row read wins.
                                    FCSubtypePairToS100FeatureCode[pair] = s100code;
                                }
                                else if (s100Type == "InformationType")
                                {
                                    var FCSubtype = Convert.ToString(feature["FCSubtype"]);
                                    Tuple<string, string> pair = new Tuple<string, string>(s57code, FCSubtype);
                                    FCSubtypePairToS100InformationCode[pair] = s100code;
                                }
                            }
                        }
                    }
                }

                string[] featureTypes, complexAttributes, simpleAttributes, featureAssociations, informationTypes, informationAssociations, roles, messages;
                string spec;


                // Uses the geodatabase's local path, or "" when it has none; the service fills
                // each array with one text block per definition, plus the spec name and messages.
                maritimeService.GetFeatureCatalog(gdb.GetPath()?.LocalPath ?? "", out featureTypes, out complexAttributes,
                out simpleAttributes,
                out featureAssociations,
                out informationTypes,
                out informationAssociations,
                out roles,
                out spec,
                out messages);

                ParseFeatureCatalog(gdb, featureTypes, complexAttributes,
                    simpleAttributes,
                    featureAssociations,
                    informationTypes,
                    informationAssociations,
                    roles,
                    spec,
                    messages);
            }

            /// <summary>
            /// Each array element is a block of "Key::Value" lines; unknown keys are ignored and
            /// only the text between the first and second "::" is used as the value. Blocks are
            /// parsed in this order: simple attributes, display-scale overrides, complex
            /// attributes, feature types, associations, information types with their inverted
            /// bindings, roles, messages, and finally the attribute-reference links. Every Add
            /// throws on a duplicate code, and the first exception stops the rest of the parse.
            /// </summary>
            private void ParseFeatureCatalog(Geodatabase gdb, string[] featureTypes, string[] complexAttributes,
                string[] simpleAttributes,
                string[] featureAssociations,
                string[] informationTypes,
                string[] informationAssociations,
                string[] roles,
                string spec,
                string[] messages)
            {

                // For a spec text such as "S101", the display string becomes "S-101", since the
                // first character is dropped and "S-" is prepended; an unparseable spec leaves
                // both values as they were.
                if (Enum.TryParse(typeof(S100Specs), spec, out object result))
                {
                    S100Spec = (S100Specs)result;
                    _s100SpecString = "S-" + spec.Substring(1);
                }

                //Parse Simple Attributes
                if (simpleAttributes != null)
                    foreach (var simpleAttribute in simpleAttributes)
                    {
                        var saDefinition = new SimpleAttributeDefinition();
                        foreach (var saEntry in simpleAttribute.Split('\n'))
                        {
                            var s = saEntry.Split("::");
                            switch (s[0])
                            {
                                case "Code":
                                    saDefinition.Code = s[1];
                                    break;
                                case "Name":
                                    saDefinition.Name = s[1];
                                    break;
                                case "Alias":
                                    saDefinition.Alias = s[1];
                                    break;
                                case "Definition":
                                    saDefinition.Definition = s[1];
                                    break;
                                case "ValueType":
                                    // Enum.Parse throws for a value-type name that AttrValueTypes
                                    // lacks, which aborts the parse.
                                    saDefinition.ValueType = (AttrValueTypes)Enum.Parse(typeof(AttrValueTypes), s[1]);
                                    // Boolean attributes get a two-entry pick list, 0 for False
                                    // and 1 for True, so they can be edited like an enumeration.
                                    if (saDefinition.ValueType == AttrValueTypes.Boolean)
                                    {
                                        //manually add in PickList values
                                        saDefinition.PermittedValues.Add(
                                            new SimpleAttributeEnumeration() { Code = 0, Label = "False", Definition = "" }
                                            );
                                        saDefinition.PermittedValues.Add(
                                            new SimpleAttributeEnumeration() { Code = 1, Label = "True", Definition = "" }
                                            );
                                    }
                                    break;
                                case "Enum":
                                    // Enum values are "code#label#definition", for example
                                    // "3#Label#Text" gives Code 3; the code must fit a short.
                                    var ss = s[1].Split('#');
                                    var enumValuePair = new SimpleAttributeEnumeration()
                                    {
                                        Code = short.Parse(ss[0]),
                                        Label = ss[1],
                                        Definition = ss[2]
                                    };
                                    saDefinition.PermittedValues.Add(enumValuePair);
                                    break;
                            }
                        }
                        SimpleAttributeDefinitions.Add(saDefinition.Code, saDefinition);
                    }

                // For these two attributes, the permitted values are replaced with the geodatabase
                // coded-value domain named code plus "ListValues", for example
                // "minimumDisplayScaleListValues", and the type is switched to Enumeration. If the
                // attribute is absent, or there is no such domain, it is left unchanged.
                var enum_change_saCodes = new string[] { "minimumDisplayScale", "optimumDisplayScale" };
                for (int i = 0; i < enum_change_saCodes.Length; ++i)
                {
                    string saCode = enum_change_saCodes[i];
                    if (SimpleAttributeDefinitions.ContainsKey(saCode))
                    {
                        var sa = SimpleAttributeDefinitions[saCode];
                        var domain = gdb.GetDomains().Where(x => x.GetName() == saCode + "ListValues").FirstOrDefault() as CodedValueDomain;
                        if (domain == null)
                        {
                            continue;
                        }
                        // The coded-value pairs are cast to SortedList, so codes are appended in
                        // ascending key order.
                        var sortedset = (SortedList<object, string>)domain.GetCodedValuePairs();
                        foreach (var kvp in sortedset)
                        {
                            // Parsing the key's text accepts domains with short, integer or
                            // numeric-text codes alike; a non-numeric code throws.
                            var val = int.Parse(kvp.Key.ToString());
                            if ((val == Unknown))
                                continue;

                            var saEnum = new SimpleAttributeEnumeration()
                            {
                                Code = val,
                                Label = kvp.Value,
                                Definition = ""
                            };
                            // Domain values are appended after any Enum values already given by
                            // the service.
                            sa.PermittedValues.Add(saEnum);
                        }
                        sa.ValueType = AttrValueTypes.Enumeration;
                        if (saCode == "optimumDisplayScale")
                        {
                            // For optimumDisplayScale, unknown is not supported.
                            sa.AllowUnknown = false;
                        }
                    }
                }


                //Parse Complex Attributes
                if (complexAttributes != null)
                    foreach (var complexAttribute in complexAttributes)
                    {
                        var caDefinition = new ComplexAttributeDefinition();

                        foreach (var caEntry in complexAttribute.Split('\n'))
                        {
                            var s = caEntry.Split("::");
                            switch (s[0])
                            {
                                case "Code":
                                    caDefinition.Code = s[1];
                                    break;
                                case "Name":
                                    caDefinition.Name = s[1];
                                    break;
                                case "Alias":
                                    caDefinition.Alias = s[1];
                                    break;
                                case "Definition":
                                    caDefinition.Definition = s[1];
                                    break;
                                case "Attribute":
                                    // Binding text is "code,sequential,lower,upper,values" with
                                    // pipe-separated integer values; "attr,1,0,3,2|5" gives
                                    // Sequential true, multiplicity 0 to 3 and permitted values
                                    // [2, 5], while an empty fifth part gives an empty list.
                                    var ss = s[1].Split(',');
                                    var abDefinition = new AttributeBindingDefinition();
                                    abDefinition.RefAttributeCode = ss[0];
                                    abDefinition.Sequential = ss[1] == "1";
                                    abDefinition.MultiplicityLower = int.Parse(ss[2]);
                                    abDefinition.MultiplicityUpper = int.Parse(ss[3]);
                                    abDefinition.PermittedValues = ss[4].Length > 0 ? ss[4].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList() : new List<int>();
                                    caDefinition.AttributeBindings.Add(abDefinition);
                                    break;
                            }
                        }
                        ComplexAttributeDefinitions.Add(caDefinition.Code, caDefinition);
                    }

                //Parse Feature Types
                if (featureTypes != null)
                    foreach (var featureType in featureTypes)
                    {
                        var fDefinition = new FeatureDefinition();

                        foreach (var featureEntry in featureType.Split('\n'))
                        {
                            var s = featureEntry.Split("::");
                            switch (s[0])
                            {
                                case "Code":
                                    fDefinition.Code = s[1];
                                    break;
                                case "Name":
                                    fDefinition.Name = s[1];
                                    break;
                                case "Alias":
                                    fDefinition.Alias = s[1];
                                    break;
                                case "Definition":
                                    fDefinition.Definition = s[1];
                                    break;
                                case "Attribute":
                                    var ss = s[1].Split(',');
                                    var abDefinition = new AttributeBindingDefinition();
                                    abDefinition.RefAttributeCode = ss[0];
                                    abDefinition.Sequential = ss[1] == "1";
                                    abDefinition.MultiplicityLower = int.Parse(ss[2]);
                                    abDefinition.MultiplicityUpper = int.Parse(ss[3]);
                                    abDefinition.PermittedValues = ss[4].Length > 0 ? ss[4].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList() : new List<int>();
                                    fDefinition.AttributeBindings.Add(abDefinition);
                                    break;
                                case "FeatureBinding":
                                    var fs = s[1].Split(',');
                                    var fbDefinition = new FeatureBindingDefinition();
                                    // Binding text is
                                    // "codes,association,role,roleType,lower,upper" with
                                    // pipe-separated feature codes; an empty first part yields no
                                    // targets, and the binding is then stored under no key.
                                    fbDefinition.RefFeatureCodes = fs[0].Length > 0 ? fs[0].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList() : new List<string>();
                                    fbDefinition.FeatureAssociationCode = fs[1];
                                    fbDefinition.RoleCode = fs[2];
                                    fbDefinition.RoleType = fs[3];
                                    fbDefinition.MultiplicityLower = int.Parse(fs[4]);
                                    fbDefinition.MultiplicityUpper = int.Parse(fs[5]);

                                    // The same binding object is appended under each target code,
                                    // so "A|B,..." puts one shared instance in both
                                    // FeatureBindings["A"] and FeatureBindings["B"].
                                    foreach (var fc in fbDefinition.RefFeatureCodes)
                                    {
                                        if (!fDefinition.FeatureBindings.ContainsKey(fc))
                                        {
                                            fDefinition.FeatureBindings.Add(fc, new List<FeatureBindingDefinition>());
                                        }
                                        fDefinition.FeatureBindings[fc].Add(fbDefinition);
                                    }

                                    break;
                                case "InformationBinding":
                                    var ifs = s[1].Split(',');
                                    var ifbDefinition = new InformationBindingDefinition();
                                    ifbDefinition.RefInformationCodes = ifs[0].Length > 0 ? ifs[0].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList() : new List<string>();
                                    ifbDefinition.InformationAssociationCode = ifs[1];
                                    ifbDefinition.RoleCode = ifs[2];
                                    ifbDefinition.RoleType = ifs[3];
                                    ifbDefinition.MultiplicityLower = int.Parse(ifs[4]);
                                    ifbDefinition.MultiplicityUpper = int.Parse(ifs[5]);

                                    foreach (var infc in ifbDefinition.RefInformationCodes)
                                    {
                                        // Unlike feature bindings, only the first information
                                        // binding seen for each target code is kept; later ones
                                        // for the same code are ignored.
                                        if (!fDefinition.InformationBindings.ContainsKey(infc))
                                        {
                                            fDefinition.InformationBindings.Add(infc, ifbDefinition);
                                        }
                                    }

                                    break;
                            }
                        }
                        FeatureDefinitions.Add(fDefinition.Code, fDefinition);
                    }

                if (featureAssociations != null)
                    foreach (var featureAssociation in featureAssociations)
                    {
                        var faDefinitions = new FeatureAssociationDefinition();

                        foreach (var faEntry in featureAssociation.Split('\n'))
                        {
                            var s = faEntry.Split("::");
                            switch (s[0])
                            {
                                case "Code":
                                    faDefinitions.Code = s[1];
                                    break;
                                case "Name":
                                    faDefinitions.Name = s[1];
                                    break;
                                case "Definition":
                                    faDefinitions.Definition = s[1];
                                    break;
                                case "RoleCodes":
                                    // RoleCodes is "role1,role2"; fewer than two parts throws.
                                    var ss = s[1].Split(',');
                                    faDefinitions.RoleCode1 = ss[0];
                                    faDefinitions.RoleCode2 = ss[1];
                                    break;
                            }
                        }
                        FeatureAssociationDefinitions.Add(faDefinitions.Code, faDefinitions);
                    }

                if (informationAssociations != null)
                    foreach (var informationAssociation in informationAssociations)
                    {
                        var iaDefinitions = new InformationAssociationDefinition();

                        foreach (var iaEntry in informationAssociation.Split('\n'))
                        {
                            var s = iaEntry.Split("::");
                            switch (s[0])
                            {
                                case "Code":
                                    iaDefinitions.Code = s[1];
                                    break;
                                case "Name":
                                    iaDefinitions.Name = s[1];
                                    break;
                                case "Definition":
                                    iaDefinitions.Definition = s[1];
                                    break;
                                case "RoleCodes":
                                    var ss = s[1].Split(',');
                                    iaDefinitions.RoleCode1 = ss[0];
                                    iaDefinitions.RoleCode2 = ss[1];
                                    break;
                            }
                        }
                        InformationAssociationDefinitions.Add(iaDefinitions.Code, iaDefinitions);
                    }

                //Parse Information Types
                if (informationTypes != null)
                {
                    foreach (var informationType in informationTypes)
                    {
                        var inDefinition = new InformationDefinition();

                        foreach (var informationEntry in informationType.Split('\n'))
                        {
                            var s = informationEntry.Split("::");
                            switch (s[0])
                            {
                                case "Code":
                                    inDefinition.Code = s[1];
                                    break;
                                case "Name":
                                    inDefinition.Name = s[1];
                                    break;
                                case "Definition":
                                    inDefinition.Definition = s[1];
                                    break;
                                case "Attribute":
                                    var ss = s[1].Split(',');
                                    var abDefinition = new AttributeBindingDefinition();
                                    abDefinition.RefAttributeCode = ss[0];
                                    abDefinition.Sequential = ss[1] == "1";
                                    abDefinition.MultiplicityLower = int.Parse(ss[2]);
                                    abDefinition.MultiplicityUpper = int.Parse(ss[3]);
                                    abDefinition.PermittedValues = ss[4].Length > 0 ? ss[4].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList() : new List<int>();
                                    inDefinition.AttributeBindings.Add(abDefinition);
                                    break;
                                case "InformationBinding":
                                    var isss = s[1].Split(',');
                                    var isbDefinition = new InformationBindingDefinition();
                                    isbDefinition.RefInformationCodes = isss[0].Length > 0 ? isss[0].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList() : new List<string>();
                                    isbDefinition.InformationAssociationCode = isss[1];
                                    isbDefinition.RoleCode = isss[2];
                                    isbDefinition.RoleType = isss[3];
                                    isbDefinition.MultiplicityLower = int.Parse(isss[4]);
                                    isbDefinition.MultiplicityUpper = int.Parse(isss[5]);

                                    foreach (var infc in isbDefinition.RefInformationCodes)
                                    {
                                        // As for feature types, the first binding per referenced
                                        // information code wins.
                                        if (!inDefinition.InformationBindings.ContainsKey(infc))
                                        {
                                            inDefinition.InformationBindings.Add(infc, isbDefinition);
                                        }
                                    }

                                    break;
                            }
                        }
                        InformationDefinitions.Add(inDefinition.Code, inDefinition);
                    }

                    //For sake of consistency in the following FC attribute code, convert Information Bindings of Feature to Feature Bindings of Information
                    var findefFeatureBindingDict = new Dictionary<string, FeatureBindingDefinition>();

                    //fill in the Feature Bindings
                    foreach (KeyValuePair<string, FeatureDefinition> kvp in FeatureDefinitions)
                    {
                        var (k, v) = kvp;
                        var fc = k;
                        foreach (var (kv2, ibd) in v.InformationBindings)
                        {
                            // Bindings that name an information code with no parsed definition are
                            // skipped, so every key in the dictionary indexes
                            // InformationDefinitions without failing.
                            if (InformationDefinitions.ContainsKey(kv2))
                            {
                                if (!findefFeatureBindingDict.ContainsKey(kv2))
                                {
                                    // One synthetic binding per information code collects every
                                    // feature that references it; its RoleType comes from the
                                    // first referencing binding the loop meets, and it has no
                                    // association or role code and zero multiplicities.
                                    findefFeatureBindingDict[kv2] = new FeatureBindingDefinition()
                                    {
                                        FeatureAssociationCode = null,
                                        RoleCode = null,
                                        RoleType = ibd.RoleType,
                                        MultiplicityLower = 0,
                                        MultiplicityUpper = 0,
                                    };
                                }
                                findefFeatureBindingDict[kv2].RefFeatureCodes.Add(fc);
                            }
                        }
                    }

                    //fill in the Information fields
                    foreach (var kvp in findefFeatureBindingDict)
                    {
                        var (k, featureBinding) = kvp;
                        InformationDefinition info = InformationDefinitions[k];
                        foreach (var fc in featureBinding.RefFeatureCodes)
                        {
                            if (!info.FeatureBindings.ContainsKey(fc))
                            {
                                info.FeatureBindings.Add(fc, new List<FeatureBindingDefinition>());
                            }
                            info.FeatureBindings[fc].Add(featureBinding);
                        }
                    }


                }

                //Parse Roles
                if (roles != null)
                    foreach (var role in roles)
                    {
                        var roleDefinitions = new Role();

                        foreach (var roleEntry in role.Split('\n'))
                        {
                            var s = roleEntry.Split("::");
                            switch (s[0])
                            {
                                case "Code":
                                    roleDefinitions.Code = s[1];
                                    break;
                                case "Name":
                                    roleDefinitions.Name = s[1];
                                    break;
                                case "Definition":
                                    roleDefinitions.Definition = s[1];
                                    break;
                            }
                        }
                        RoleDefinitions.Add(roleDefinitions.Code, roleDefinitions);
                    }

                if (messages != null)
                    foreach (var message in messages)
                    {
                        // Messages are "Type: text" split on ':', so only the text up to any
                        // second colon is kept.
                        var s = message.Split(':');
                        switch (s[0])
                        {
                            case "Warning":
                                break;
                            case "Info":
                                break;
                            case "Error":
                                // Throws before the reference-linking loops below, so after an
                                // error those bindings keep no RefAttributeDefinition; the
                                // constructor's catch then shows the text.
                                throw new Exception(s[1].Trim());
                            default:
                                break;
                        }
                    }

                //Event if there is some kind of warning or error, make the connections anyway
                foreach (var kv in ComplexAttributeDefinitions)
                {
                    foreach (var abDef in kv.Value.AttributeBindings)
                    {
                        // Links each complex attribute's bindings to the definition found for
                        // their code, once all simple and complex attributes are known.
                        abDef.RefAttributeDefinition = GetAttributeDefinition(abDef.RefAttributeCode);
                    }
                }

                foreach (var (k, fDef) in FeatureDefinitions)
                {
                    var fc = k;
                    var f = fDef;

                    //add depthNoBottomFound to verticalDatum
                    if (fc == "Sounding" || fc == "DepthNoBottomFound")
                    {
                        if (SimpleAttributeDefinitions.TryGetValue("verticalDatum", out SimpleAttributeDefinition sa))
                        {
                            var permittedValues = sa.PermittedValues.Select(x => x.Code).ToList();

                            //try to get the sounding datum permitted values 
                            if (FeatureDefinitions.TryGetValue("SoundingDatum", out FeatureDefinition soundingDatum))
                            {
                                var soundingDatumBinding = soundingDatum.AttributeBindings.FirstOrDefault(x => x.RefAttributeCode == "verticalDatum");
                                if (soundingDatumBinding != null)
                                {
                                    // Assigns the SoundingDatum binding's own list, so both
                                    // bindings share one list instance and a change to one shows
                                    // in the other.
                                    permittedValues = soundingDatumBinding.PermittedValues;
                                }
                            }

                            var abDef = new AttributeBindingDefinition()
                            {
                                RefAttributeCode = sa.Code,
                                Sequential = false,
                                MultiplicityLower = 1,
                                MultiplicityUpper = 1,
                                PermittedValues = permittedValues,
                            };
                            f.AttributeBindings.Add(abDef);
                        }
                    }

                    foreach (var abDef in f.AttributeBindings)
                    {
                        abDef.RefAttributeDefinition = GetAttributeDefinition(abDef.RefAttributeCode);
                    }

                }


                foreach (KeyValuePair<string, InformationDefinition> kv in InformationDefinitions)
                {
                    foreach (var abDef in kv.Value.AttributeBindings)
                    {
                        abDef.RefAttributeDefinition = GetAttributeDefinition(abDef.RefAttributeCode);
                    }
                }
            }

            #endregion
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Disposes each catalog's geodatabase but leaves the dictionary and the S-57 configs
            // in place.
            foreach (var gdbCat in _gdbFeatureCatalogs.Values)
                gdbCat.Dispose();
        }


        #endregion

        /// <summary>
        /// First access constructs the singleton via Lazy.
        /// </summary>
        private static GdbDataSource _instance => _gdbDataSource.Value;

        /// <summary>
        /// The map member must be a StandaloneTable or FeatureLayer; the table is needed only to
        /// find the datastore path, so disposing it afterwards does not affect the cached catalog,
        /// which holds its own geodatabase.
        /// </summary>
        internal static async Task<FeatureCatalog> GetFeatureCatalogAsync(MapMember mapMember, Progressor progressor)
        {

            return await QueuedTask.Run<FeatureCatalog>(() =>
            {
                using (var table = (mapMember as StandaloneTable)?.GetTable() ?? (mapMember as FeatureLayer).GetTable())
                {
                    var featureCatalog = _instance.GetFeatureCatalog(table);
                    return featureCatalog;
                }
            }, progressor);

        }

        /// <summary>
        /// Splits the inspector's fields into S-100 attributes bound by the row's feature or
        /// information definition and a flat list of the remaining fields. The feature definition
        /// is tried first, then the information definition; if neither resolves, it throws. Both
        /// lookups return null unless the map member is a FeatureLayer, so a standalone table
        /// always reaches that exception.
        /// </summary>
        internal static async Task<Tuple<S100FeatureModel, FlatAttributesModel>> GetS100FeatureModelAsync(Inspector inspector, Progressor progressor)
        {

            return await QueuedTask.Run<Tuple<S100FeatureModel, FlatAttributesModel>>(async () =>
            {
                var mapMember = inspector.MapMember;
                using (var table = (mapMember as FeatureLayer)?.GetTable() ?? (mapMember as StandaloneTable)?.GetTable())
                {
                    if (table == null)
                        return null;
                    S100FeatureModel featureModel = null;
                    var attrModel = new FlatAttributesModel();

                    var featureCatalog = await GetFeatureCatalogAsync(mapMember, Progressor.None);
                    GDBFeatureCatalog gdbCat = featureCatalog as GDBFeatureCatalog;
                    FeatureDefinition fd = await GetFeatureDefinitionAsync(inspector);

                    if (fd != null)
                    {
                        featureModel = new S100FeatureModel(fd, gdbCat, inspector);
                    }
                    else
                    {
                        InformationDefinition id = await GetInformationDefinitionAsync(inspector);
                        if (id != null)
                        {
                            featureModel = new S100FeatureModel(id, gdbCat, inspector);
                        }
                        else
                        {
                            throw new Exception("No Feature or Information type definition found in the feature catalog for the Layer " + mapMember.Name + "!");
                        }

                    }

                    // Whichever definition built the model supplies the bindings.
                    var bindings = featureModel.FeatureDefinition?.AttributeBindings;
                    if (bindings == null)
                        bindings = featureModel.InformationDefinition?.AttributeBindings;

                    // Indexed by attribute code; if two bindings share a code, the later one wins.
                    var bindingDict = new Dictionary<string, AttributeBindingDefinition>();
                    foreach (var binding in bindings)
                    {
                        bindingDict[binding.RefAttributeCode] = binding;
                    }

                    // Compilation scale fields are kept out of the S-100 list even when mapped, so
                    // they appear as plain fields.
                    var scaleFields = new List<string> { "COMPILATIONSCALE", "MINIMUMCOMPILATIONSCALE" };
                    foreach (var attr in inspector.AsEnumerable())
                    {
                        if (attr.IsGeometryField)
                        {
                            continue;
                        }
                        // A mapped field joins the S-100 list only when the definition binds its
                        // code; a mapped field without a binding is dropped from both lists.
                        if (gdbCat.GDBAttributeToS100AttributeCode.TryGetValue(attr.FieldName, out var s100attrCode) && !scaleFields.Contains(attr.FieldName.ToUpper()))
                        {
                            if (bindingDict.ContainsKey(s100attrCode))
                            {
                                featureModel.Attributes.Add(new S100AttributeModel(attr, bindingDict[s100attrCode]));
                            }
                        }

                        else
                        {
                            // A NOGEOMETRY field with no domain is left out of the flat list.
                            if (attr.FieldName.ToUpper() == "NOGEOMETRY" && attr.CurrentDomain == null)
                                continue;

                            FlatAttribute newAttr = new FlatAttribute()
                            {
                                Attribute = attr,
                                Inspector = inspector,
                                DisplayName = attr.FieldName,
                                SupportsUnknownValue = false,
                            };
                            if (!attr.IsEditable || attr.IsSubtype || attr.FieldName.ToUpper() == "LNAM")
                            {
                                newAttr.IsReadOnly = true;
                            }
                            attrModel.Attributes.Add(newAttr);
                        }
                    }
                    // Orders S-100 attributes by binding code using string.CompareTo, which
                    // follows the current culture.
                    featureModel.Attributes.Sort((x, y) => x.AttributeBindingDefinition.RefAttributeCode.CompareTo(y.AttributeBindingDefinition.RefAttributeCode));

                    return new Tuple<S100FeatureModel, FlatAttributesModel>(featureModel, attrModel);
                }
            }, progressor);
        }

        /// <summary>
        /// Applies the inspector's pending values as one named edit operation, and skips execution
        /// when there is nothing to change.
        /// </summary>
        internal static Task UpdateMaritimeAttributes(Inspector inspector)
        {

            return QueuedTask.Run(() =>
            {
                var editOperation = new EditOperation();
                editOperation.Name = S100AttributeEditorRes.UpdateMaritimeAttributes;
                editOperation.Modify(inspector);
                if (!editOperation.IsEmpty)
                {
                    editOperation.Execute();
                }
            });
        }

        /// <summary>
        /// Builds the S-57 attribute list for the inspected rows. It resolves the product config
        /// and the unqualified table name, then chooses an attribute binding: per subtype for a
        /// single current subtype, or combined from the selected rows' subtypes otherwise. Bound
        /// fields become S-57 attributes and the rest become default attributes. Field-config
        /// overrides, aliases, hidden-group removal and renderer symbol classes are then applied,
        /// and the list is sorted. A missing map member gives null, while a missing table, config
        /// or name gives an empty model.
        /// </summary>
        internal static Task<FlatAttributesModel> GetS57AttributesModelAsync(Inspector inspector)
        {
            return QueuedTask.Run<FlatAttributesModel>(() =>
            {
                S57Config config = null;
                var layer = inspector?.MapMember;
                if (layer == null)
                {
                    return null;
                }

                //Use the table name to figure out the attribute bindings for the selected feature's row
                string tableName = "";

                using Table table = (layer as FeatureLayer)?.GetTable() ?? (layer as StandaloneTable)?.GetTable();
                if (table == null)
                {
                    return new FlatAttributesModel();
                }

                // A null config means GetS57Config failed and has already shown the error.
                config = _instance.GetS57Config(table);
                if (config == null)
                {
                    return new FlatAttributesModel();
                }

                // A datastore that is not a geodatabase, or any parse failure, leaves tableName
                // empty, which returns the empty model just below.
                try
                {
                    using (Datastore ds = table.GetDatastore())
                    {
                        if (ds is Geodatabase gdb)
                        {
                            var parts = gdb.GetSQLSyntax().ParseTableName(table.GetName());
                            tableName = parts.Item3;
                        }
                    }
                }
                catch
                {
                }

                if (tableName == "")
                {
                    return new FlatAttributesModel();
                }

                FlatAttributesModel attributesModel = new FlatAttributesModel();
                //
                // Accumulate attributes.
                //

                List<Attribute> attributes = inspector.AsEnumerable().OrderBy(attr => attr.FieldName).ToList();

                // When the table has its own binding, fields named in it (compared
                // case-insensitively) are removed from the default list; if it has none, the
                // binding stays null and the S-57 loop adds nothing unless a subtype branch below
                // supplies one.
                if (config.FeatureClassToS57AttributesBinding.TryGetValue(tableName, out SortedSet<S57AttributeBinding> s57AttributesBinding))
                {
                    //add other attributes not in the attribute binding
                    attributes = inspector.AsEnumerable().Where((attr) =>
                    {
                        return !s57AttributesBinding.Any((x) => { return x.GDBAttributeName.ToUpper() == attr.FieldName.ToUpper(); });
                    }).OrderBy(attr => attr.FieldName).ToList();
                }

                var subtype = string.Empty;


                // This path needs exactly one current subtype shared by every inspected row.
                if (inspector.SubtypeAttribute != null && !inspector.SubtypeAttribute.HasMultipleValues && inspector.SubtypeAttribute.CurrentSubtype != null)
                {
                    subtype = inspector.SubtypeAttribute.CurrentSubtype.Name;
                    if (!config.SubtypeNameToS57Feature.ContainsKey(subtype))
                    {
                        throw new Exception("Unable to load Maritime Attribute Editor. Subtype " + subtype +
                                            " was not found in the config file.");
                    }
                    string s57FeatureAcronym = config.SubtypeNameToS57Feature[subtype];
                    S57Object s57Object = null;
                    // The acronym is tried as configured and then in lower case.
                    if (!S57Config.DataDictionary.FeatureAcronymToS57Object.TryGetValue(s57FeatureAcronym, out s57Object))
                    {
                        S57Config.DataDictionary.FeatureAcronymToS57Object.TryGetValue(s57FeatureAcronym.ToLower(), out s57Object);
                    }
                    if (s57Object == null)
                    {
                        throw new Exception("Unable to load Maritime Attribute Editor. Feature " + s57FeatureAcronym +
                                            " was not found in the data dictionary.");
                    }
                    attributesModel.S57Object = s57Object;
                    // The per-feature binding replaces the table binding for the S-57 list, but
                    // the default list was filtered by the table binding, so a field in the table
                    // binding but not the feature binding appears in neither list.
                    s57AttributesBinding = config.S57FeatureToAttributesBinding[s57FeatureAcronym];

                }

                else if (inspector.SubtypeAttribute != null && inspector.ObjectIDAttribute != null)
                {

                    var subtypeAttribute = inspector.SubtypeAttribute.FieldName;
                    var oidAttribute = inspector.ObjectIDAttribute.FieldName;
                    // With OIDs 1, 2 and 3 the filter reads only the subtype field, using
                    // "OBJECTID in (1,2,3)" with the inspector's actual ObjectID field name.
                    var oidSet = "(" + string.Join(",", inspector.OIDSet) + ")";
                    var queryFilter = new ArcGIS.Core.Data.QueryFilter()
                    {
                        SubFields = subtypeAttribute,
                        WhereClause = $"{oidAttribute} in {oidSet}"
                    };

                    var allSubtype = false;
                    var subtypeNames = new HashSet<string>();
                    if (inspector.OIDSet.Count > 0)
                    {
                        // Recycling cursors reuse the row object, which is fine here because each
                        // value is read before MoveNext.
                        using (var cur = table.Search(queryFilter, true))
                        {
                            while (cur.MoveNext())
                            {
                                var stcode = cur.Current[subtypeAttribute];
                                // Subtype codes are matched by their text form against the field's
                                // defined subtypes; codes with no match are ignored.
                                var subtypeName = inspector.SubtypeAttribute.Subtypes
                                    .Where(x => x.Code.ToString() == stcode.ToString()).FirstOrDefault()?.Name;

                                if (subtypeName != null)
                                {
                                    if (config.SubtypeNameToS57Feature.TryGetValue(subtypeName, out var s57FeatureAcronym))
                                    {
                                        subtypeNames.Add(s57FeatureAcronym);
                                        // Counts distinct S-57 acronyms; once it equals the number
                                        // of subtypes on the field, every subtype is assumed
                                        // covered and the table binding is kept. For example, a
                                        // selection covering 3 of 3 subtypes, each with its own
                                        // acronym, stops early.
                                        if (subtypeNames.Count == inspector.SubtypeAttribute.Subtypes.Count)
                                        {
                                            allSubtype = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                        allSubtype = true;
                    if (!allSubtype)
                        s57AttributesBinding = config.GetS57FeaturesToAttributeBinding(subtypeNames);

                }


                foreach (var attr in inspector.AsEnumerable())
                {
                    // Each inspector field is matched case-insensitively against the binding;
                    // unbound fields are skipped here, since they were placed in the default list.
                    var s57AttrDef = s57AttributesBinding?.FirstOrDefault((x) => { return x.GDBAttributeName.ToUpper() == attr.FieldName.ToUpper(); });
                    if (s57AttrDef != null)
                    {
                        FlatAttribute flatAttr = new FlatAttribute()
                        {
                            Inspector = inspector,
                            Attribute = attr,
                            S57AttributeBinding = s57AttrDef,
                            AttributeGroup = AttributeGroup.S57AttributesGroup,
                            AllowedCodeValuesPairs = s57AttrDef.AllowedCodeValuesPairs,
                            S57AttributeType = s57AttrDef.S57Attribute.Type,
                            SupportsUnknownValue = true,
                            DisplayName = s57AttrDef.S57Attribute.Acronym,
                            ProductName = config.ProductName
                        };

                        attributesModel.Attributes.Add(flatAttr);
                    }
                }

                foreach (var attr in attributes)
                {
                    if (attr.IsGeometryField)
                    {
                        continue;
                    }
                    // Besides non-editable and subtype fields, LNAM and NOID are always read-only.
                    bool isReadOnly = !attr.IsEditable ||
                                      attr.IsSubtype ||
                                      attr.FieldName.Equals("LNAM", StringComparison.OrdinalIgnoreCase) ||
                                      attr.FieldName.Equals("NOID", StringComparison.OrdinalIgnoreCase);
                    FlatAttribute flatAttr = new FlatAttribute()
                    {
                        Inspector = inspector,
                        Attribute = attr,
                        AttributeGroup = AttributeGroup.DefaultAttributesGroup,
                        DisplayName = attr.FieldName,
                        IsReadOnly = isReadOnly
                    };

                    attributesModel.Attributes.Add(flatAttr);
                }

                // Finds field config with fallback from most to least specific: field with subtype
                // and table, then subtype only, then table only, then field alone; the first
                // lookup that succeeds supplies the list, and if none does the attribute is left
                // unchanged.
                Action<FlatAttribute, List<FlatAttribute>> handleFieldConfig = (flatAttr, clonedAttributes) =>
                {
                    List<CommonField> fieldConfigList = new List<CommonField>();
                    if (!config.GetFieldConfigForGdbObjectAndSubtype(flatAttr.Attribute.FieldName, subtype, tableName,
                        out fieldConfigList))
                    {
                        if (!config.GetFieldConfigForGdbObjectAndSubtype(flatAttr.Attribute.FieldName, subtype, null,
                            out fieldConfigList))
                        {
                            if (!config.GetFieldConfigForGdbObjectAndSubtype(flatAttr.Attribute.FieldName, null,
                                tableName, out fieldConfigList))
                            {
                                if (!config.GetFieldConfigForGdbObjectAndSubtype(flatAttr.Attribute.FieldName, null,
                                    null, out fieldConfigList))
                                {
                                    return;
                                }

                            }

                        }

                    }

                    // The first config is applied to the attribute itself; each further config is
                    // applied to a shallow clone of the previous result. With two configs the
                    // clone starts with config 0's values, and config 1 then overrides what it
                    // sets.
                    for (var i = 0; i < fieldConfigList.Count; ++i)
                    {
                        if (i > 0)
                        {
                            var newFlatAttr = flatAttr.CreateShallowClone();
                            flatAttr = newFlatAttr;
                            clonedAttributes.Add(newFlatAttr);
                        }

                        var fieldConfig = fieldConfigList[i];

                        if (fieldConfig.GroupID != null)
                        {
                            // A group ID that the config does not define leaves the current group
                            // in place.
                            if (config.AttributeGroups.TryGetValue(fieldConfig.GroupID.ToString(), out var attrGroup))
                            {
                                flatAttr.AttributeGroup = attrGroup;
                            }
                        }
                        if (fieldConfig.DisplayName != null)
                        {
                            flatAttr.DisplayName = fieldConfig.DisplayName.ToString();
                        }

                        if (fieldConfig.IsReadOnly != null)
                        {
                            // Don't override the read only flag from GDB for OBJL and ORNT.
                            if (!flatAttr.IsReadOnly)
                            {
                                // Config can only make an editable field read-only; because clones
                                // copy the flag, once any config makes a field read-only, later
                                // configs on its clones cannot unlock it.
                                flatAttr.IsReadOnly = fieldConfig.IsReadOnly.Value;
                            }
                        }

                        if (fieldConfig.SupportUnknown != null)
                        {
                            flatAttr.SupportsUnknownValue = fieldConfig.SupportUnknown.Value;
                        }

                        if (fieldConfig.S57AttributeType != null)
                        {
                            flatAttr.S57AttributeType = fieldConfig.S57AttributeType.Value;
                        }

                        if (fieldConfig.CodeValuesPairs != null)
                        {
                            flatAttr.AllowedCodeValuesPairs = fieldConfig.CodeValuesPairs;
                        }
                    }

                };

                // Clones are collected apart and added after the loop, because adding to the list
                // while enumerating it would throw.
                var clonedAttributes = new List<FlatAttribute>();
                foreach (FlatAttribute flatAttr in attributesModel.Attributes)
                {
                    handleFieldConfig(flatAttr, clonedAttributes);
                }

                foreach (var cloneAttr in clonedAttributes)
                {
                    attributesModel.Attributes.Add(cloneAttr);
                }

                // Runs after the field config, so when enabled the alias, or the field name when
                // there is no alias, replaces both config display names and S-57 acronyms.
                if (config.DisplayFieldAlias)
                {
                    attributesModel.Attributes.ForEach(attr =>
                    {
                        if (!string.IsNullOrEmpty(attr.Attribute.FieldAlias))
                        {
                            attr.DisplayName = attr.Attribute.FieldAlias;
                        }
                        else
                        {
                            attr.DisplayName = attr.Attribute.FieldName;
                        }
                    });
                }

                // Removal follows the config pass, so a config that assigns the hidden group
                // removes the attribute and any of its clones.
                attributesModel.Attributes.RemoveAll(attr => attr.AttributeGroup.ID == AttributeGroup.HiddenAttributeGroup.ID);

                // update Symbol_C symbol class.
                string symbolFieldName;
                // Symbol classes are filled only when the configured Symbol_C field is present,
                // drives the renderer, and the layer uses a unique-value renderer; otherwise the
                // list stays cleared.
                if (config.GetGDBFieldForCommonFieldName("Symbol_C", out symbolFieldName))
                {
                    var symbolFlatAttribute = attributesModel.Attributes.FirstOrDefault(x => x.Attribute.FieldName.ToUpper() == symbolFieldName.ToUpper());

                    if (symbolFlatAttribute != null && symbolFlatAttribute.Attribute.IsRendererField)
                    {
                        symbolFlatAttribute.SymbolClasses.Clear();

                        if ((layer as FeatureLayer)?.GetRenderer() is CIMUniqueValueRenderer renderer)
                        {
                            if (renderer.Groups != null)
                            {
                                foreach (var group in renderer.Groups)
                                {
                                    if (group.Classes != null)
                                    {
                                        foreach (var cls in group.Classes)
                                        {
                                            var name = cls.Label;
                                            List<string> valueStrings = new List<string>();
                                            foreach (var value in cls.Values)
                                            {
                                                // Each class value's field values are joined with
                                                // ',' and the values with ';', so values [a, b] and
                                                // [c] become "a,b;c".
                                                var valueString = string.Join(',', value.FieldValues);
                                                valueStrings.Add(valueString);
                                            }

                                            var values = string.Join(';', valueStrings);

                                            var sym = cls.Symbol;

                                            ImageSource image = null;

                                            if (sym != null)
                                            {
                                                // The preview is rendered synchronously on the
                                                // QueuedTask thread; an empty or null buffer leaves
                                                // the class without an image.
                                                var previewBufferInterop = SymbolizerUtils.GenerateSymbolPreviews_Sync(sym, new PatchShapeArgs(), false, ArcGIS.Desktop.Internal.Mapping.Utilities.GetColorManagementSettingsFromActiveView(false), 0d);

                                                if (previewBufferInterop != null && previewBufferInterop.GetSize() != 0)
                                                {
                                                    image = BitmapUtil.CreateBitmapFromBuffer(previewBufferInterop.GetBuffer(), previewBufferInterop.GetSize());
                                                    // Freezing makes the WPF image usable from the UI
                                                    // thread even though it was created on the
                                                    // QueuedTask thread.
                                                    image.Freeze();
                                                }
                                            }

                                            symbolFlatAttribute.SymbolClasses.Add(new SymbologyClassItemModel()
                                            {
                                                Name = name,
                                                Values = values,
                                                Image = image
                                            });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Uses FlatAttribute's own comparison, so it also places the clones added above.
                attributesModel.Attributes.Sort();

                // The table is disposed here, and the using declaration also releases it on every other path.
                table.Dispose();

                return attributesModel;
            });
        }

        /// <summary>
        /// Inspects the single row and delegates to the inspector overload, whose task
        /// QueuedTask.Run awaits.
        /// </summary>
        internal static async Task<FeatureDefinition> GetFeatureDefinitionAsync(MapMember mapMember, long oid)
        {

            return await QueuedTask.Run(() =>
            {
                return GetFeatureDefinitionAsync(mapMember.Inspect(oid));
            });
        }

        /// <summary>
        /// Resolves the row's S-100 feature definition in two steps: (dataset name, current subtype
        /// name or "") to a code through the mapping, then the code to a parsed definition. It
        /// returns null for a non-FeatureLayer, a missing catalog, an unmapped pair or an unknown
        /// code.
        /// </summary>
        internal static async Task<FeatureDefinition> GetFeatureDefinitionAsync(Inspector inspector)
        {

            return await QueuedTask.Run(() =>
            {
                if (!(inspector.MapMember is FeatureLayer featureLayer))
                {
                    return null;

                }
                using (var table = featureLayer.GetTable())
                {
                    GDBFeatureCatalog gdbCatalog = (GDBFeatureCatalog)_instance.GetFeatureCatalog(table);
                    FeatureDefinition fdef = default;
                    string s100featureCode = default;

                    var datasetName = gdbCatalog?.GetUnqualifiedName(table.GetName());
                    if (datasetName == null)
                    {
                        return null;
                    }

                    var currentSubtype = inspector.SubtypeAttribute?.CurrentSubtype;
                    // Without a current subtype the key uses "", which matches mapping rows whose
                    // FCSubtype was empty.
                    var fcSubtypePair = new Tuple<string, string>(datasetName, "");
                    if (currentSubtype != null)
                    {
                        fcSubtypePair = new Tuple<string, string>(datasetName, currentSubtype.Name);
                    }
                    gdbCatalog.FCSubtypePairToS100FeatureCode?.TryGetValue(fcSubtypePair, out s100featureCode);

                    if (s100featureCode == null)
                    {
                        return null;
                    }
                    else
                    {
                        gdbCatalog.FeatureDefinitions?.TryGetValue(s100featureCode, out fdef);
                    }

                    return fdef;
                }
            });
        }

        /// <summary>
        /// The caller supplies the subtype text directly, and only the code is returned, with no
        /// definition lookup; null when the layer, catalog or pair is missing.
        /// </summary>
        internal static async Task<string> GetFeatureS100CodeAsync(FeatureLayer featureLayer, string sSubtype)
        {

            return await QueuedTask.Run(() =>
            {
                if (featureLayer == null)
                {
                    return null;
                }

                using (var table = featureLayer.GetTable())
                {
                    GDBFeatureCatalog gdbCatalog = (GDBFeatureCatalog)_instance.GetFeatureCatalog(table);

                    var datasetName = gdbCatalog?.GetUnqualifiedName(table.GetName());
                    if (datasetName == null)
                    {
                        return null;
                    }

                    var fcSubtypePair = new Tuple<string, string>(datasetName, sSubtype);
                    string s100featureCode = null;
                    gdbCatalog.FCSubtypePairToS100FeatureCode?.TryGetValue(fcSubtypePair, out s100featureCode);
                    
                    return s100featureCode;
                }
            });
        }


        /// <summary>
        /// Same lookup as the feature-code variant, against the information-type map.
        /// </summary>
        internal static async Task<string> GetInformationS100CodeAsync(FeatureLayer featureLayer, string sSubtype)
        {

            return await QueuedTask.Run(() =>
            {
                if (featureLayer == null)
                {
                    return null;
                }

                using (var table = featureLayer.GetTable())
                {
                    GDBFeatureCatalog gdbCatalog = (GDBFeatureCatalog)_instance.GetFeatureCatalog(table);

                    var datasetName = gdbCatalog?.GetUnqualifiedName(table.GetName());
                    if (datasetName == null)
                    {
                        return null;
                    }

                    var fcSubtypePair = new Tuple<string, string>(datasetName, sSubtype);
                    string s100InformationCode = null;
                    gdbCatalog.FCSubtypePairToS100InformationCode?.TryGetValue(fcSubtypePair, out s100InformationCode);

                    return s100InformationCode;
                }
            });
        }

        /// <summary>
        /// Inspects the single row and delegates to the inspector overload.
        /// </summary>
        internal static async Task<InformationDefinition> GetInformationDefinitionAsync(MapMember mapMember, long oid)
        {

            return await QueuedTask.Run(() =>
            {
                return GetInformationDefinitionAsync(mapMember.Inspect(oid));
            });
        }

        /// <summary>
        /// Mirrors the feature definition lookup, using the information map and
        /// InformationDefinitions.
        /// </summary>
        internal static async Task<InformationDefinition> GetInformationDefinitionAsync(Inspector inspector)
        {

            return await QueuedTask.Run(() =>
            {
                if (!(inspector.MapMember is FeatureLayer featureLayer))
                {
                    return null;

                }
                using (var table = featureLayer.GetTable())
                {
                    GDBFeatureCatalog gdbCatalog = (GDBFeatureCatalog)_instance.GetFeatureCatalog(table);
                    InformationDefinition infoDef = default;
                    string s100informationCode = default;

                    var datasetName = gdbCatalog?.GetUnqualifiedName(table.GetName());
                    if (datasetName == null)
                    {
                        return null;
                    }

                    var currentSubtype = inspector.SubtypeAttribute?.CurrentSubtype;
                    var fcSubtypePair = new Tuple<string, string>(datasetName, "");
                    if (currentSubtype != null)
                    {
                        fcSubtypePair = new Tuple<string, string>(datasetName, currentSubtype.Name);
                    }
                    gdbCatalog.FCSubtypePairToS100InformationCode?.TryGetValue(fcSubtypePair, out s100informationCode);

                    if (s100informationCode == null)
                    {
                        return null;
                    }
                    else
                    {
                        gdbCatalog.InformationDefinitions?.TryGetValue(s100informationCode, out infoDef);
                    }

                    return infoDef;
                }
            });
        }

        /// <summary>
        /// Formats the current value as text and asks the maritime service whether it fits the
        /// attribute's format. Double and integer values use the invariant culture, so 2.5 is sent
        /// as "2.5" even under a comma-decimal culture; other types use their default ToString. For
        /// the IENC product a non-empty IENC-specific format replaces the general one.
        /// </summary>
        internal static bool IsAttributeFormatValid(S57Attribute s57Attr, Attribute attr, string productName)
        {
            if (_instance._maritimeService == null)
            {
                _instance._maritimeService = ServiceManager.Find<IMaritimeService>();
            }

            var value = attr.CurrentValue.ToString();
            if (attr.FieldType == FieldType.Double)
            {
                value = ((double)attr.CurrentValue).ToString(CultureInfo.InvariantCulture);
            }
            else if (attr.FieldType == FieldType.Integer)
            {
                value = ((int)attr.CurrentValue).ToString(CultureInfo.InvariantCulture);
            }

            var format = s57Attr.Format;
            if (productName == "IENC" && s57Attr.FormatIENC.Length > 0)
            {
                format = s57Attr.FormatIENC;
            }
            return _instance._maritimeService.IsAttributeFormatValid(value, s57Attr.Acronym, format);
        }

        internal static S57Config GetS57ConfigInstance(Table table)
        {
            return _instance.GetS57Config(table);
        }

        /// <summary>
        /// Returns the cached catalog for the table's geodatabase path, creating it on first use.
        /// Because the constructor catches its own errors, a catalog whose initialization failed is
        /// still cached and reused for that path without retrying. A datastore without a path fails
        /// the dictionary lookup, and the outer catch then makes the result null.
        /// </summary>
        private FeatureCatalog GetFeatureCatalog(Table table)
        {
            if (table == null)
            {
                return null;
            }

            if (_maritimeService == null)
            {
                _maritimeService = ServiceManager.Find<IMaritimeService>();
            }

            GDBFeatureCatalog gdbCatalog = null;
            try
            {
                using (Datastore ds = table.GetDatastore())
                {
                    string gdbPath = ds.GetPath()?.LocalPath;
                    if (!_gdbFeatureCatalogs.TryGetValue(gdbPath, out gdbCatalog))
                    {
                        try
                        {
                            gdbCatalog = new GDBFeatureCatalog(table, _maritimeService);
                        }
                        catch
                        {
                            return null;
                        }
                        _gdbFeatureCatalogs.Add(gdbPath, gdbCatalog);
                    }
                }
            }
            catch
            {
            }

            return gdbCatalog;
        }

        /// <summary>
        /// Finds the product name from the default value of the PRSP field in the geodatabase's
        /// ProductDefinitions table, mapped to its coded-value name. It then returns the config
        /// cached for that product, reading it on first use. Any failure, such as a missing
        /// ProductDefinitions table or a non-geodatabase datastore, shows a message and returns
        /// null.
        /// </summary>
        private S57Config GetS57Config(Table table)
        {
            if (table == null)
            {
                return null;
            }

            try
            {
                using (Datastore ds = table.GetDatastore())
                {
                    string gdbPath = ds.GetPath()?.LocalPath;

                    string productName = "";
                    // Without a PRSP field, productName stays empty and the config is read
                    // under the empty product name.
                    if (!_gdbPathToProductType.TryGetValue(gdbPath, out productName))
                    {
                        // TryGetValue sets productName to null on a miss; resetting it to "" keeps
                        // the config lookup below from receiving a null key.
                        productName = "";
                        Geodatabase gdb = (Geodatabase)ds;
                        var parts = gdb.GetSQLSyntax().ParseTableName(table.GetName());
                        var productDefinitionsName = gdb.GetSQLSyntax().QualifyTableName(parts.Item1, parts.Item2, "ProductDefinitions");
                        using (var productDefinitions = gdb.GetDefinition<TableDefinition>(productDefinitionsName))
                        {
                            Field prspField = (from field in productDefinitions.GetFields()
                                               where string.Equals(field.Name, "PRSP", StringComparison.OrdinalIgnoreCase)
                                               select field).FirstOrDefault();

                            if (prspField != null)
                            {
                                using (CodedValueDomain domain = prspField.GetDomain() as CodedValueDomain)
                                {
                                    var defaultValue = prspField.GetDefaultValue();
                                    productName = domain.GetName(defaultValue);
                                    _gdbPathToProductType.Add(gdbPath, productName);
                                }
                            }
                        }
                    }
                    // A new config reads the product's settings and then the domains of this
                    // datastore; later geodatabases with the same product reuse it unchanged.
                    if (!_productConfigs.TryGetValue(productName, out S57Config config))
                    {
                        config = new S57Config();
                        config.ReadConfig(productName);
                        config.ReadDomainsFromGdb(ds);

                        _productConfigs.Add(productName, config);
                    }
                    return config;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the two values differ by at most 1e-20.
        /// </summary>
        private static bool DoubleEquals(double a, double b)
        {
            return Math.Abs(a - b) <= 1e-20;
        }

        /// <summary>
        /// Boolean and Enumeration give a boxed short -32767, Integer a boxed int, Real -32767.0,
        /// and Time DateTime.MinValue; text-like and any other types give the string "-32767".
        /// </summary>
        public static object GetUnknownValue(AttrValueTypes valueType)
        {
            switch (valueType)
            {
                case AttrValueTypes.Boolean:
                case AttrValueTypes.Enumeration:
                    return Unknown;
                case AttrValueTypes.Integer:
                    return (int)Unknown;
                case AttrValueTypes.Real:
                    return (double)Unknown;
                case AttrValueTypes.Time:
                    return DateTime.MinValue;
                case AttrValueTypes.Text:
                case AttrValueTypes.URL:
                case AttrValueTypes.S100_TruncatedDate:
                    return Unknown.ToString();

            }

            return Unknown.ToString();
        }
        /// <summary>
        /// Real values must be boxed doubles and are compared with DoubleEquals. Other types use
        /// object.Equals, so both value and type must match: a boxed int -32767 does not equal the
        /// boxed short returned for Enumeration.
        /// </summary>
        public static bool IsUnknownValue(object value, AttrValueTypes valueType)
        {
            if (valueType == AttrValueTypes.Real)
            {
                return DoubleEquals((double)value, (double)GetUnknownValue(valueType));
            }
            return value.Equals(GetUnknownValue(valueType));
        }
    }
}
