/*
 * Connects geodatabase-backed layers and tables to S-101 and S-57 attribute-editing models. A
 * lazily created singleton keeps two caches. The first holds one feature catalog per geodatabase
 * path, built from the geodatabase's S100CodeMapping table and from text definitions returned by
 * the maritime service. The second holds one S57Config per product specification, read from the
 * ProductDefinitions table. The static async entry points run on the QueuedTask thread: they get
 * the table behind a map member, fetch the cached catalog or config, and look up definitions by
 * the pair of unqualified table name and subtype name. Further helpers encode and recognise the
 * unknown-value sentinel and check attribute formats through the service.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using CodedValueDomain = ArcGIS.Core.Data.CodedValueDomain;

namespace ArcGIS.Desktop.Internal.Maritime.S101
{
    internal class GdbDataSource : IDisposable
    {
        /// <summary>
        /// The constructor is private, so the only instance is the one created by the lazy
        /// singleton further down.
        /// </summary>
        private GdbDataSource() { }

        /// <summary>
        /// Feature catalogs keyed by the datastore's local path, so every table in one geodatabase
        /// shares one catalog, which is disposed with this instance.
        /// </summary>
        private Dictionary<string, GDBFeatureCatalog> _gdbFeatureCatalogs = new Dictionary<string, GDBFeatureCatalog>();
        /// <summary>
        /// Product specification names keyed by geodatabase path. A path is cached only after its
        /// PRSP field was found, so geodatabases without one are read again on every call.
        /// </summary>
        private Dictionary<string, string> _gdbPathToProductType = new Dictionary<string, string>();
        /// <summary>
        /// Configs keyed by product type, so geodatabases with the same product share one config,
        /// and its domains are read from the first geodatabase that created it.
        /// </summary>
        private Dictionary<string, S57Config> _productConfigs = new Dictionary<string, S57Config>();
        /// <summary>
        /// Found through ServiceManager on first use, by GetFeatureCatalog or
        /// IsAttributeFormatValid, and kept for later calls.
        /// </summary>
        private IMaritimeService _maritimeService;
        /// <summary>
        /// Resolves the table behind a standalone table or feature layer and returns the catalog
        /// cached for its geodatabase. The standalone-table cast is tried first, and the table is
        /// disposed once the lookup returns.
        /// </summary>
        internal static Task<FeatureCatalog> GetFeatureCatalogAsync(MapMember mapMember, Progressor progressor)
        {
            return QueuedTask.Run(() =>
            {
                using var table = (mapMember as StandaloneTable)?.GetTable() ?? (mapMember as FeatureLayer).GetTable();
                return _instance.GetFeatureCatalog(table);
            }, progressor);
        }
        /// <summary>
        /// Builds the S-101 model for the inspected rows plus a flat model of the fields it does
        /// not cover. It returns null when the map member has no table. A feature definition is
        /// preferred; an information definition is the fallback; if neither matches the table and
        /// subtype, it throws.
        /// </summary>
        internal static Task<Tuple<S101FeatureModel, FlatAttributesModel>> GetS100FeatureModelAsync(Inspector inspector, Progressor progressor)
        {
            return QueuedTask.Run(async () =>
            {
                var mapMember = inspector.MapMember;
                using var table = (mapMember as FeatureLayer)?.GetTable() ?? (mapMember as StandaloneTable)?.GetTable();
                if (table == null)
                    return null;
                S101FeatureModel featureModel = null;
                FlatAttributesModel skippedAttributes = new FlatAttributesModel();

                // Passes Progressor.None so the inner catalog lookup does not report progress on
                // its own; the outer QueuedTask already carries the caller's progressor.
                FeatureCatalog featureCatalog = await GetFeatureCatalogAsync(mapMember, Progressor.None); ;
                // This inner lookup handles feature layers only. For a standalone table it yields
                // null, so the information-definition branch is taken.
                FeatureDefinition featureDefinition = await GdbDataSource.GetFeatureDefinitionAsync(inspector);
                if (featureDefinition != null)
                    featureModel = new S101FeatureModel(featureDefinition, featureCatalog, inspector);
                else
                {
                    InformationDefinition informationDefinition = await GdbDataSource.GetInformationDefinitionAsync(inspector);
                    if (informationDefinition != null)
                        featureModel = new S101FeatureModel(informationDefinition, featureCatalog, inspector);
                    else
                        throw new Exception($"No Feature or Information type definition found in the feature catalog for the Layer {mapMember.Name}!");
                }

                // create a mapping from attribute code to attribute binding
                var attributeBindings = featureModel.FeatureDefinition?.AttributeBindings ?? featureModel.InformationDefinition?.AttributeBindings;
                // Later bindings with the same RefAttributeCode overwrite earlier ones, so each
                // code keeps one binding.
                var AttributeCodeMap = new Dictionary<string, AttributeBindingDefinition>();
                foreach (var attributeBinding in attributeBindings)
                    AttributeCodeMap[attributeBinding.RefAttributeCode] = attributeBinding;

                // Field names are upper-cased before this check, so "MinimumDisplayScale" is
                // excluded just like "MINIMUMDISPLAYSCALE".
                var tempAttributesForConsideration = new List<string> { "MINIMUMDISPLAYSCALE", "MAXIMUMDISPLAYSCALE" };
                foreach (var attr in inspector)
                {
                    if (attr.IsGeometryField)
                        continue;
                    // include supported attributes, except the temporary ones (MINIMUMDISPLAYSCALE, MAXIMUMDISPLAYSCALE)
                    if ((featureCatalog as GDBFeatureCatalog).GDBAttributeToS101AttributeCode.TryGetValue(attr.FieldName, out string attributeCode) && !tempAttributesForConsideration.Contains(attr.FieldName.ToUpper()))
                    {
                        // A field that maps to an S-101 code not bound by this definition is
                        // dropped. It goes into neither the S-101 model nor the skipped list.
                        if (AttributeCodeMap.ContainsKey(attributeCode))
                            featureModel.Attributes.Add(new S101AttributeModel(attr, AttributeCodeMap[attributeCode]));
                    }
                    else
                    {
                        // Fields with no S-101 code, and the two display-scale fields, are shown
                        // as plain geodatabase attributes, without the unknown-value option.
                        FlatAttribute s101Attr = new FlatAttribute
                        {
                            Attribute = attr,
                            Inspector = inspector,
                            DisplayName = attr.FieldName,
                            SupportsUnknownValue = false
                        };

                        // Non-editable fields, the subtype field and LNAM (compared
                        // case-insensitively) stay visible but cannot be edited.
                        if (!attr.IsEditable || attr.IsSubtype || attr.FieldName.ToUpper() == "LNAM")
                            s101Attr.IsReadOnly = true;

                        skippedAttributes.Attributes.Add(s101Attr);
                    }
                }

                // attributes are sorted by attribute ref. codes (default sort for adding codes is alphabetical ascending)
                featureModel.Attributes.Sort((x, y) => x.AttributeBindingDefinition.RefAttributeCode.CompareTo(y.AttributeBindingDefinition.RefAttributeCode));
                // Item1 is the S-101 model; Item2 holds the fields left out of it.
                return new Tuple<S101FeatureModel, FlatAttributesModel>(featureModel, skippedAttributes);
            }, progressor);
        }
        /// <summary>
        /// Applies the inspector's pending values as one named edit operation. Execute is called
        /// only when Modify queued something, so an unchanged inspector creates no operation.
        /// </summary>
        internal static Task UpdateMaritimeAttributes(Inspector inspector)
        {
            return QueuedTask.Run(() =>
            {
                var editOp = new EditOperation();
                editOp.Name = S100AttributeEditorRes.UpdateMaritimeAttributes;

                editOp.Modify(inspector);
                if (!editOp.IsEmpty)
                    editOp.Execute();
            });
        }
        /// <summary>
        /// Builds the flat S-57 attribute model for the inspected rows. It returns null without an
        /// inspector or map member. It returns an empty model when there is no table, no S57Config,
        /// or no table name parsed from a geodatabase. The S-57 binding list is chosen first by
        /// table, then overridden by a single current subtype or by the subtypes of the selected
        /// rows. Fields are then split into S-57 and default groups, adjusted by per-field configs,
        /// and the symbol field gets its renderer classes.
        /// </summary>
        internal static Task<FlatAttributesModel> GetS57AttributesModelAsync(Inspector inspector)
        {
            return QueuedTask.Run(() =>
            {
                S57Config config = null;
                MapMember mapMember = inspector?.MapMember;
                if (mapMember == null)
                    return null;
                var tableName = "";
                using var table = (mapMember as FeatureLayer)?.GetTable() ?? (mapMember as StandaloneTable)?.GetTable();
                if (table == null)
                    return new FlatAttributesModel();
                config = _instance.GetS57Config(table);
                if (config == null)
                    return new FlatAttributesModel();

                try
                {
                    // Any failure while parsing, and any non-geodatabase datastore, leaves
                    // tableName empty, which the next check turns into an empty model.
                    using (var datastore = table.GetDatastore())
                    {
                        if (datastore is Geodatabase gdb)
                            tableName = gdb.GetSQLSyntax().ParseTableName(table.GetName()).Item3;
                    }
                }
                catch { }
                if (tableName == "")
                    return new FlatAttributesModel();

                FlatAttributesModel model = new FlatAttributesModel();

                // By default every inspector field goes to the default group, ordered by name.
                var sortedArrtibutesInspector = inspector.AsEnumerable().OrderBy(attr => attr.FieldName).ToList();
                // If the config binds S-57 attributes to this table, those fields are removed
                // (case-insensitively) from the default list. The removal uses this table-level
                // list, before any subtype override below.
                if (config.FeatureClassToS57AttributesBinding.TryGetValue(tableName, out var s57AttributesBinding))
                    sortedArrtibutesInspector = inspector.AsEnumerable().Where(attr => !s57AttributesBinding.Any(x => x.GDBAttributeName.ToUpper() == attr.FieldName.ToUpper())).OrderBy(attr => attr.FieldName).ToList();

                string subtype = string.Empty;
                // A single, known subtype, where all inspected rows share one subtype value,
                // selects that subtype's S-57 feature directly.
                if (inspector.SubtypeAttribute != null && !inspector.SubtypeAttribute.HasMultipleValues && inspector.SubtypeAttribute.CurrentSubtype != null)
                {
                    subtype = inspector.SubtypeAttribute.CurrentSubtype.Name;
                    if (!config.SubtypeNameToS57Feature.ContainsKey(subtype))
                    {
                        throw new Exception($"Unable to load Maritime Attribute Editor. Subtype {subtype} was not found in the config file.");
                    }
                    var acr = config.SubtypeNameToS57Feature[subtype];
                    S57Object s57obj = null;
                    // The acronym is looked up as stored, then in lower case, before giving up
                    // with an exception.
                    if (!S57Config.DataDictionary.FeatureAcronymToS57Object.TryGetValue(acr, out s57obj))
                        S57Config.DataDictionary.FeatureAcronymToS57Object.TryGetValue(acr.ToLower(), out s57obj);
                    if (s57obj == null)
                        throw new Exception($"Unable to load Maritime Attribute Editor. Feature {acr} was not found in the data dictionary.");

                    model.S57Object = s57obj;

                    // Replaces the table-level binding list with the one for this subtype's
                    // feature. The indexer throws if the config has no entry for the acronym.
                    s57AttributesBinding = config.S57FeatureToAttributesBinding[acr];
                }
                else if (inspector.SubtypeAttribute != null && inspector.ObjectIDAttribute != null)
                {
                    string subtypeFieldName = inspector.SubtypeAttribute.FieldName;
                    string objectIDFieldName = inspector.ObjectIDAttribute.FieldName;
                    string oidWhereClause = $"({string.Join(",", inspector.OIDSet.ToList())})";
                    QueryFilter filter = new QueryFilter { SubFields = subtypeFieldName, WhereClause = $"{objectIDFieldName} in {oidWhereClause}" };

                    // Stays false unless every subtype of the field maps to a feature among the
                    // selected rows, or the selection is empty. In either case the table-level
                    // binding list is kept.
                    bool arrived = false;
                    HashSet<string> fcSet = new HashSet<string>();
                    if (inspector.OIDSet.Count > 0)
                    {
                        using (var rows = table.Search(filter))
                        {
                            while (rows.MoveNext())
                            {
                                object stcode = rows.Current[subtypeFieldName];
                                // Subtype codes are matched by their string form, so a numeric
                                // code read from the row matches the subtype's code whatever its
                                // boxed numeric type.
                                var subtypeName = inspector.SubtypeAttribute.Subtypes.Where(x => x.Code.ToString() == stcode.ToString()).FirstOrDefault()?.Name;
                                if (subtypeName != null && config.SubtypeNameToS57Feature.TryGetValue(subtypeName, out string fc))
                                {
                                    fcSet.Add(fc);
                                    // Stops reading once the set holds as many features as the
                                    // field has subtypes. For example, with 4 subtypes, 4 distinct
                                    // features means every subtype is present.
                                    if (fcSet.Count == inspector.SubtypeAttribute.Subtypes.Count)
                                    {
                                        arrived = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                        arrived = true;

                    // When only part of the subtypes occur, the config merges the binding lists of
                    // just those features.
                    if (!arrived)
                        s57AttributesBinding = config.GetS57FeaturesToAttributeBinding(fcSet);
                }

                // Each inspector field with a binding (matched by name, case-insensitively)
                // becomes an S-57 attribute. It takes its display name, type and allowed code
                // values from the bound S-57 attribute and supports the unknown value.
                foreach (var attr in inspector.AsEnumerable())
                {
                    var attrBinding = s57AttributesBinding?.FirstOrDefault(x => x.GDBAttributeName.ToUpper() == attr.FieldName.ToUpper());
                    if (attrBinding == null)
                        continue;

                    FlatAttribute s57Attr = new FlatAttribute
                    {
                        Inspector = inspector,
                        Attribute = attr,
                        S57AttributeBinding = attrBinding,
                        AttributeGroup = AttributeGroup.S57AttributesGroup,
                        AllowedCodeValuesPairs = attrBinding.AllowedCodeValuesPairs,
                        S57AttributeType = attrBinding.S57Attribute.Type,
                        SupportsUnknownValue = true,
                        DisplayName = attrBinding.S57Attribute.Acronym,
                        ProductName = config.ProductName
                    };

                    model.Attributes.Add(s57Attr);
                }

                // Default-group entries come second, in field-name order, with geometry fields
                // left out.
                foreach (var attr in sortedArrtibutesInspector)
                {
                    if (attr.IsGeometryField)
                        continue;
                    FlatAttribute gdbAttr = new FlatAttribute
                    {
                        Inspector = inspector,
                        Attribute = attr,
                        AttributeGroup = AttributeGroup.DefaultAttributesGroup,
                        DisplayName = attr.FieldName
                    };
                    model.Attributes.Add(gdbAttr);
                }

                // Applies configured field overrides to one attribute. The first config lookup
                // that succeeds wins, in this order: subtype and table; subtype only; table only;
                // then neither. A config only changes the properties it sets. When a field has
                // several configs, the first changes the attribute itself and each further config
                // changes a new shallow clone of it. For example, 3 configs leave the original
                // plus 2 clones.
                var ProcessAttribute = new Action<FlatAttribute, List<FlatAttribute>>((flatAttr, clonedAttributes) =>
                {
                    var configs = new List<CommonField>();
                    if (!config.GetFieldConfigForGdbObjectAndSubtype(flatAttr.Attribute.FieldName, subtype, tableName, out configs)
                        && !config.GetFieldConfigForGdbObjectAndSubtype(flatAttr.Attribute.FieldName, subtype, null, out configs)
                        && !config.GetFieldConfigForGdbObjectAndSubtype(flatAttr.Attribute.FieldName, null, tableName, out configs)
                        && !config.GetFieldConfigForGdbObjectAndSubtype(flatAttr.Attribute.FieldName, null, null, out configs))
                        return;
                    for (int i = 0; i < configs.Count; ++i)
                    {
                        if (i > 0)
                        {
                            // Clones go into a separate list, because adding them to
                            // model.Attributes here would change the list while the caller is
                            // still looping over it.
                            var cloned = flatAttr.CreateShallowClone();
                            flatAttr = cloned;
                            clonedAttributes.Add(cloned);
                        }

                        var fieldConfig = configs[i];
                        if (fieldConfig.GroupID != null)
                        {
                            // A group ID with no matching entry in AttributeGroups leaves the
                            // attribute's current group unchanged.
                            if (config.AttributeGroups.TryGetValue(fieldConfig.GroupID.ToString(), out AttributeGroup group))
                                flatAttr.AttributeGroup = group;
                        }
                        if (fieldConfig.DisplayName != null)
                            flatAttr.DisplayName = fieldConfig.DisplayName.ToString();
                        if (fieldConfig.IsReadOnly.HasValue)
                            flatAttr.IsReadOnly = fieldConfig.IsReadOnly.Value;
                        if (fieldConfig.SupportUnknown.HasValue)
                            flatAttr.SupportsUnknownValue = fieldConfig.SupportUnknown.Value;
                        if (fieldConfig.S57AttributeType.HasValue)
                            flatAttr.S57AttributeType = fieldConfig.S57AttributeType.Value;
                        if (fieldConfig.CodeValuesPairs != null)
                            flatAttr.AllowedCodeValuesPairs = fieldConfig.CodeValuesPairs;
                    }

                });

                var clonedAttributes = new List<FlatAttribute>();
                foreach (var attr in model.Attributes)
                {
                    ProcessAttribute(attr, clonedAttributes);
                }
                // Clones are added only after the loop over model.Attributes ends, so they receive
                // no further override pass.
                foreach (var attr in clonedAttributes)
                {
                    model.Attributes.Add(attr);
                }

                // Special handling to get symbology info
                if (config.GetGDBFieldForCommonFieldName("Symbol_C", out string symbolFieldName))
                {
                    var symbolicField = model.Attributes.FirstOrDefault(x => x.Attribute.FieldName.ToUpper() == symbolFieldName.ToUpper());
                    if (symbolicField != null && symbolicField.Attribute.IsRendererField)
                    {
                        symbolicField.SymbolClasses.Clear();

                        // Standalone tables and layers whose renderer is not a unique-value
                        // renderer leave the cleared class list empty.
                        var renderer = (mapMember as FeatureLayer)?.GetRenderer() as CIMUniqueValueRenderer;
                        if (renderer != null && renderer.Groups != null)
                        {
                            foreach (var g in renderer.Groups)
                            {
                                if (g.Classes != null)
                                {
                                    foreach (var c in g.Classes)
                                    {
                                        string name = c.Label;

                                        List<string> vals = new List<string>();
                                        foreach (var v in c.Values)
                                        {
                                            // Each value's field values are joined by commas, and
                                            // a class's values by semicolons. For example, values
                                            // ["1","A"] and ["2","B"] give "1,A;2,B".
                                            string val = string.Join(',', v.FieldValues);
                                            vals.Add(val);
                                        }
                                        string values = string.Join<string>(';', vals);

                                        ImageSource img = null;

                                        var patch = new ArcGIS.Desktop.Internal.Mapping.PatchShapeArgs();
                                        var symbol = c.Symbol as CIMSymbolReference;
                                        if (symbol != null)
                                        {
                                            var colorSetting = ArcGIS.Desktop.Internal.Mapping.Utilities.GetColorManagementSettingsFromActiveView(false);
                                            // Renders a preview bitmap with the active view's
                                            // colour management settings. A missing or zero-size
                                            // preview leaves the class without an image.
                                            var preview = SymbolizerUtils.GenerateSymbolPreviews_Sync(symbol, patch, false, colorSetting, 0d);
                                            if (preview != null)
                                            {
                                                if (preview.GetSize() != 0)
                                                {
                                                    img = BitmapUtil.CreateBitmapFromBuffer(preview.GetBuffer(), preview.GetSize());
                                                    // Freezing makes the bitmap usable from the UI
                                                    // thread, although it was created on the QueuedTask
                                                    // thread.
                                                    img.Freeze();
                                                }
                                            }
                                        }

                                        SymbologyClassItemModel symClass = new SymbologyClassItemModel
                                        {
                                            Name = name,
                                            Values = values,
                                            Image = img
                                        };

                                        symbolicField.SymbolClasses.Add(symClass);
                                    }
                                }
                            }
                        }
                    }
                }

                // The final order comes from FlatAttribute's own comparison, after clones and
                // symbol classes have been added.
                model.Attributes.Sort();

                // The table is disposed explicitly here, and its using declaration also disposes
                // it on every early return or exception.
                table.Dispose();
                return model;
            });
        }
        /// <summary>
        /// Builds an inspector for the given object ID on the QueuedTask thread and uses it for the
        /// inspector-based lookup.
        /// </summary>
        internal static async Task<FeatureDefinition> GetFeatureDefinitionAsync(MapMember mapMember, long oid)
        {
            return await QueuedTask.Run(async () => await GetFeatureDefinitionAsync(mapMember.Inspect(oid)));
        }
        /// <summary>
        /// Returns the S-101 feature definition for the inspected row, or null. Null is returned
        /// for anything other than a feature layer, when no catalog exists, when there is no
        /// mapping for the table and subtype pair, or when the code has no definition. The pair
        /// uses the subtype name, or "" when there is no current subtype. That matches catalog rows
        /// whose FCSubtype is empty or null, because Convert.ToString returns "" for those.
        /// </summary>
        internal static async Task<FeatureDefinition> GetFeatureDefinitionAsync(Inspector inspector)
        {
            return await QueuedTask.Run(() =>
            {
                var featureLayer = inspector.MapMember as FeatureLayer;
                if (featureLayer == null)
                    return null;
                using var table = featureLayer.GetTable();
                var gdbFeatureCatalog = _instance.GetFeatureCatalog(table) as GDBFeatureCatalog;
                FeatureDefinition featureDefinition = null;
                string featureCode = null;

                // The catalog keys use the unqualified table name. For example, "db.owner.Buoys"
                // is looked up as "Buoys".
                string featureClassName = gdbFeatureCatalog?.GetUnqualifiedName(table.GetName());
                if (featureClassName == null)
                    return null;
                var subtype = inspector.SubtypeAttribute?.CurrentSubtype;
                Tuple<string, string> fcSubtypePair = new Tuple<string, string>(featureClassName, "");
                if (subtype != null)
                    fcSubtypePair = new Tuple<string, string>(featureClassName, subtype.Name);

                gdbFeatureCatalog.FCSubtypePairToS101FeatureCode?.TryGetValue(fcSubtypePair, out featureCode);
                if (featureCode == null)
                    return null;

                gdbFeatureCatalog.FeatureDefinitions?.TryGetValue(featureCode, out featureDefinition);

                return featureDefinition;
            });
        }
        /// <summary>
        /// Gets the S-101 feature code for a layer and a subtype name given by the caller, or null
        /// if either is unmapped. The subtype is used as given, so callers pass "" for features
        /// without a subtype, to match rows with an empty FCSubtype.
        /// </summary>
        internal static async Task<string> GetFeatureS100CodeAsync(FeatureLayer featureLayer, string sSubtype)
        {
            return await QueuedTask.Run(() =>
            {
                if (featureLayer == null)
                    return null;
                using var table = featureLayer.GetTable();
                var gdbFeatureCatalog = _instance.GetFeatureCatalog(table) as GDBFeatureCatalog;
                string featureCode = null;

                string featureClassName = gdbFeatureCatalog?.GetUnqualifiedName(table.GetName());
                if (featureClassName == null)
                    return null;
                Tuple<string, string> fcSubtypePair = new Tuple<string, string>(featureClassName, sSubtype);

                gdbFeatureCatalog.FCSubtypePairToS101FeatureCode?.TryGetValue(fcSubtypePair, out featureCode);

                return featureCode;
            });
        }
        /// <summary>
        /// Builds an inspector for the given object ID on the QueuedTask thread and uses it for the
        /// information-type lookup.
        /// </summary>
        internal static async Task<InformationDefinition> GetInformationDefinitionAsync(MapMember mapMember, long oid)
        {
            return await QueuedTask.Run(async () => await GetInformationDefinitionAsync(mapMember.Inspect(oid)));
        }
        /// <summary>
        /// Resolve the definition of an information feature identified by an Inspector to identify it's attributes (code, type)
        /// </summary>
        /// <param name="inspector">Inspector of the feature</param>
        /// <returns>Definition of the feature as <see cref="InformationDefinition"/> </returns>
        internal static async Task<InformationDefinition> GetInformationDefinitionAsync(Inspector inspector)
        {
            // Same key as the feature lookup, but checks the information-code map and definitions.
            // Only feature layers are accepted, so standalone tables yield null.
            return await QueuedTask.Run(() =>
            {
                var mapMember = inspector.MapMember as FeatureLayer;
                if (mapMember == null)
                    return null;
                using var table = mapMember.GetTable();
                var gdbFeatureCatalog = _instance.GetFeatureCatalog(table) as GDBFeatureCatalog;
                InformationDefinition informationDefinition = null;
                string informationCode = null;

                string featureClassName = gdbFeatureCatalog?.GetUnqualifiedName(table.GetName());
                if (featureClassName == null)
                    return null;
                var subtype = inspector.SubtypeAttribute?.CurrentSubtype;
                Tuple<string, string> fcSubtypePair = new Tuple<string, string>(featureClassName, "");
                if (subtype != null)
                    fcSubtypePair = new Tuple<string, string>(featureClassName, subtype.Name);

                gdbFeatureCatalog.FCSubtypePairToS101InformationCode?.TryGetValue(fcSubtypePair, out informationCode);
                if (informationCode == null)
                    return null;

                gdbFeatureCatalog.InformationDefinitions?.TryGetValue(informationCode, out informationDefinition);

                return informationDefinition;
            });
        }
        /// <summary>
        /// A catalog loaded from one geodatabase. It holds that geodatabase open, maps geodatabase
        /// names to S-100 codes, and fills the inherited definition dictionaries from the maritime
        /// service's text output.
        /// </summary>
        private class GDBFeatureCatalog : FeatureCatalog, IDisposable
        {
            /// <summary>
            /// Datasets opened through GetCachedDataset, keyed by name.
            /// </summary>
            private Dictionary<string, Dataset> _datasetCache { get; } = new Dictionary<string, Dataset>();
            private Geodatabase _gdb;

            /// <summary>
            /// Lookups by S-101 code are case-sensitive.
            /// </summary>
            public Dictionary<string, string> S101AttributeCodeToGDBName { get; set; } = new Dictionary<string, string>();
            /// <summary>
            /// Case-insensitive, so field names match codes whatever their case in the inspector.
            /// </summary>
            public Dictionary<string, string> GDBAttributeToS101AttributeCode { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            /// <summary>
            /// Keys are pairs of table name and FCSubtype text. Tuple equality compares both
            /// strings case-sensitively.
            /// </summary>
            public Dictionary<Tuple<string, string>, string> FCSubtypePairToS101FeatureCode { get; set; } = new Dictionary<Tuple<string, string>, string>();
            public Dictionary<Tuple<string, string>, string> FCSubtypePairToS101InformationCode { get; set; } = new Dictionary<Tuple<string, string>, string>();

            /// <summary>
            /// Any failure while opening, reading the mapping table or parsing is shown in a
            /// message box and not rethrown. A catalog that failed partway is still returned with
            /// whatever it loaded.
            /// </summary>
            public GDBFeatureCatalog(Table table, IMaritimeService maritimeService)
            {
                try
                {
                    _gdb = table.GetDatastore() as Geodatabase;
                    // The parsed database and owner parts are kept so the mapping table can be
                    // qualified the same way as the source table.
                    _gdb.GetSQLSyntax().ParseTableName(table.GetName()).Deconstruct(out string tl, out string o, out string _);
                    Initialize(_gdb, tl, o, maritimeService);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
            /// <summary>
            /// Returns the table-name part of a possibly qualified name. For example,
            /// "db.owner.Buoys" gives "Buoys".
            /// </summary>
            public string GetUnqualifiedName(string name)
            {
                return _gdb.GetSQLSyntax().ParseTableName(name).Item3;
            }
            /// <summary>
            /// Opens a dataset once and returns the cached instance afterwards. forceLoad reopens
            /// it and replaces the cached entry. Reading a name cached under one dataset type as a
            /// different type fails in the cast.
            /// </summary>
            public new T GetCachedDataset<T>(string dsName, bool forceLoad = false) where T : Dataset
            {
                if (!_datasetCache.ContainsKey(dsName) || forceLoad)
                    _datasetCache[dsName] = _gdb.OpenDataset<T>(dsName);
                return (T)_datasetCache[dsName];
            }

            /// <summary>
            /// Reads the S100CodeMapping table into the name maps, then asks the maritime service
            /// for the catalog text and parses it.
            /// </summary>
            private void Initialize(Geodatabase gdb, string databaseName, string ownerName, IMaritimeService maritimeService)
            {
                var syntax = _gdb.GetSQLSyntax();

                string tableName = "S100CodeMapping";
                try
                {
                    tableName = syntax.QualifyTableName(databaseName, ownerName, "S100CodeMapping");
                    // Probes the mapping table's definition. If it does not exist, the method
                    // returns early, and the service is never called and every map and definition
                    // stays empty.
                    gdb.GetDefinition<TableDefinition>(tableName).Dispose();
                }
                catch
                {
                    return;
                }

                using (var table = gdb.OpenDataset<Table>(tableName))
                using (var cursor = table.Search())
                {
                    while (cursor.MoveNext())
                    {
                        using (var row = cursor.Current)
                        {
                            string s100Code = Convert.ToString(row["S100Code"]);
                            string gdbName = Convert.ToString(row["GDBName"]);
                            string s100Type = Convert.ToString(row["S100Type"]);

                            // Attribute rows fill both directions of the attribute map. Later rows
                            // overwrite earlier ones with the same code or name.
                            if (s100Type == "ComplexAttribute" || s100Type == "SimpleAttribute")
                            {
                                S101AttributeCodeToGDBName[s100Code] = gdbName;
                                GDBAttributeToS101AttributeCode[gdbName] = s100Code;
                            }
                            else if (s100Type == "FeatureType" || s100Code == "PrimitiveInfo")
                            {
                                string fcSubtype = Convert.ToString(row["FCSubtype"]);
                                Tuple<string, string> fcSubtypePair = new Tuple<string, string>(gdbName, fcSubtype);
                                FCSubtypePairToS101FeatureCode[fcSubtypePair] = s100Code;
                            }
                            else if (s100Type == "InformationType")
                            {
                                string fcSubtype = Convert.ToString(row["FCSubtype"]);
                                Tuple<string, string> fcSubtypePair = new Tuple<string, string>(gdbName, fcSubtype);
                                FCSubtypePairToS101InformationCode[fcSubtypePair] = s100Code;
                            }
                        }
                    }
                }

                // Passes the geodatabase's local path, or "" when it has none. The eighth output
                // is discarded.
                maritimeService.GetFeatureCatalog(gdb.GetPath()?.LocalPath ?? "", out string[] featureTypes,
                    out string[] complexAttributes,
                    out string[] simpleAttributes,
                    out string[] featureAssociations,
                    out string[] informationTypes,
                    out string[] informationAssociations,
                    out string[] roles,
                    out _,
                    out string[] messages);
                ParseFeatureCatalog(featureTypes, complexAttributes, simpleAttributes, featureAssociations, informationTypes, informationAssociations, roles, messages);
            }

            /// <summary>
            /// Each item is newline-separated "Key:Value" lines. Sub-fields are split by ',', lists
            /// by '|', and enumeration parts by '#'. Only the first ':' separates key and value,
            /// so values may contain ':'. A malformed number or a duplicate code throws.
            /// </summary>
            private void ParseFeatureCatalog(string[] featureTypes, string[] complexAttributes, string[] simpleAttributes, string[] featureAssociations, string[] informationTypes, string[] informationAssociations, string[] roles, string[] messages)
            {
                // Simple attributes come first. Later passes only add their own definitions, and
                // references between definitions are resolved at the end, so the order of the
                // arrays does not matter for lookups. Keys with no case here are ignored.
                if (simpleAttributes != null)
                {
                    foreach (var item in simpleAttributes)
                    {
                        SimpleAttributeDefinition simpleAttributeDefinition = new SimpleAttributeDefinition();
                        foreach (var attribute in item.Split('\n'))
                        {
                            var cols = attribute.Split(':', 2);
                            switch (cols[0])
                            {
                                case "Code":
                                    simpleAttributeDefinition.Code = cols[1];
                                    break;
                                case "Name":
                                    simpleAttributeDefinition.Name = cols[1];
                                    break;
                                case "Alias":
                                    simpleAttributeDefinition.Alias = cols[1];
                                    break;
                                case "Definition":
                                    simpleAttributeDefinition.Definition = cols[1];
                                    break;
                                case "ValueType":
                                    simpleAttributeDefinition.ValueType = (AttrValueTypes)Enum.Parse(typeof(AttrValueTypes), cols[1]);
                                    // Boolean attributes get the permitted values 0 = False and 1
                                    // = True, so they can be edited like enumerations.
                                    if (simpleAttributeDefinition.ValueType == AttrValueTypes.Boolean)
                                    {
                                        simpleAttributeDefinition.PermittedValues.Add(new SimpleAttributeEnumeration { Code = 0, Label = "False", Definition = "" });
                                        simpleAttributeDefinition.PermittedValues.Add(new SimpleAttributeEnumeration { Code = 1, Label = "True", Definition = "" });
                                    }
                                    break;
                                case "Enum":
                                    // Parts are "code#label#definition". For example,
                                    // "2#Yes#Affirmative" gives code 2, label "Yes". A definition
                                    // containing '#' keeps only the text before it.
                                    var subCols = cols[1].Split('#');
                                    var simpleAttributeEnumeration = new SimpleAttributeEnumeration
                                    {
                                        Code = short.Parse(subCols[0]),
                                        Label = subCols[1],
                                        Definition = subCols[2]
                                    };
                                    simpleAttributeDefinition.PermittedValues.Add(simpleAttributeEnumeration);
                                    break;
                            }
                        }
                        // Add throws if the code was already added, and also if no Code line set
                        // it.
                        SimpleAttributeDefinitions.Add(simpleAttributeDefinition.Code, simpleAttributeDefinition);
                    }
                }
                if (complexAttributes != null)
                {
                    foreach (var item in complexAttributes)
                    {
                        ComplexAttributeDefinition complexAttributeDefinition = new ComplexAttributeDefinition();
                        foreach (var attribute in item.Split('\n'))
                        {
                            var cols = attribute.Split(':', 2);
                            switch (cols[0])
                            {
                                case "Code":
                                    complexAttributeDefinition.Code = cols[1];
                                    break;
                                case "Name":
                                    complexAttributeDefinition.Name = cols[1];
                                    break;
                                case "Alias":
                                    complexAttributeDefinition.Alias = cols[1];
                                    break;
                                case "Definition":
                                    complexAttributeDefinition.Definition = cols[1];
                                    break;
                                case "Attribute":
                                    // Parts are "code,sequential,lower,upper,values". For example,
                                    // "abc,1,0,3,1|4" gives code "abc", Sequential true,
                                    // multiplicity 0 to 3, permitted values 1 and 4. An empty
                                    // fifth part gives an empty list.
                                    var attrCols = cols[1].Split(',');
                                    var attribBinding = new AttributeBindingDefinition
                                    {
                                        RefAttributeCode = attrCols[0],
                                        Sequential = attrCols[1] == "1" ? true : false,
                                        MultiplicityLower = int.Parse(attrCols[2]),
                                        MultiplicityUpper = int.Parse(attrCols[3]),
                                        PermittedValues = attrCols[4].Length > 0 ? attrCols[4].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList() : new List<int>()
                                    };
                                    complexAttributeDefinition.AttributeBindings.Add(attribBinding);
                                    break;
                            }
                        }
                        ComplexAttributeDefinitions.Add(complexAttributeDefinition.Code, complexAttributeDefinition);
                    }
                }
                if (featureTypes != null)
                {
                    foreach (var item in featureTypes)
                    {
                        FeatureDefinition featureDefinition = new FeatureDefinition();
                        foreach (var attribute in item.Split('\n'))
                        {
                            var cols = attribute.Split(':', 2);
                            switch (cols[0])
                            {
                                case "Code":
                                    featureDefinition.Code = cols[1];
                                    break;
                                case "Name":
                                    featureDefinition.Name = cols[1];
                                    break;
                                case "Alias":
                                    featureDefinition.Alias = cols[1];
                                    break;
                                case "Definition":
                                    featureDefinition.Definition = cols[1];
                                    break;
                                case "Attribute":
                                    // Same five-part layout as complex-attribute bindings.
                                    var attrCols = cols[1].Split(',');
                                    var attribBinding = new AttributeBindingDefinition
                                    {
                                        RefAttributeCode = attrCols[0],
                                        Sequential = attrCols[1] == "1" ? true : false,
                                        MultiplicityLower = int.Parse(attrCols[2]),
                                        MultiplicityUpper = int.Parse(attrCols[3]),
                                        PermittedValues = attrCols[4].Length > 0 ? attrCols[4].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList() : new List<int>()
                                    };

                                    featureDefinition.AttributeBindings.Add(attribBinding);
                                    break;
                                case "FeatureBinding":
                                    // Parts are "refs,association,role,roleType,lower,upper", with
                                    // referenced codes separated by '|'. For example,
                                    // "A|B,assoc,role,type,0,1" adds one shared binding under both
                                    // A and B.
                                    var fcols = cols[1].Split(',');
                                    var featureBinding = new FeatureBindingDefinition
                                    {
                                        RefFeatureCodes = fcols[0].Length > 0 ? fcols[0].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList() : new List<String>(),
                                        FeatureAssociationCode = fcols[1],
                                        RoleCode = fcols[2],
                                        RoleType = fcols[3],
                                        MultiplicityLower = int.Parse(fcols[4]),
                                        MultiplicityUpper = int.Parse(fcols[5])
                                    };
                                    foreach (var refFeatCode in featureBinding.RefFeatureCodes)
                                    {
                                        // When several bindings name the same code, the first one
                                        // is kept and the others are ignored for that code.
                                        if (!featureDefinition.FeatureBindings.ContainsKey(refFeatCode))
                                        {
                                            featureDefinition.FeatureBindings.Add(refFeatCode, featureBinding);
                                        }
                                    }
                                    break;
                                case "InformationBinding":
                                    // Same six-part layout as feature bindings. Each referenced
                                    // information code gets this binding unless an earlier one
                                    // already claimed it.
                                    var infCols = cols[1].Split(',');
                                    var informationBinding = new InformationBindingDefinition
                                    {
                                        RefInformationCodes = infCols[0].Length > 0 ? infCols[0].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList() : new List<string>(),
                                        InformationAssociationCode = infCols[1],
                                        RoleCode = infCols[2],
                                        RoleType = infCols[3],
                                        MultiplicityLower = int.Parse(infCols[4]),
                                        MultiplicityUpper = int.Parse(infCols[5])
                                    };
                                    foreach (var refInfoCode in informationBinding.RefInformationCodes)
                                    {
                                        if (!featureDefinition.InformationBindings.ContainsKey(refInfoCode))
                                        {
                                            featureDefinition.InformationBindings.Add(refInfoCode, informationBinding);
                                        }
                                    }
                                    break;
                            }
                        }
                        FeatureDefinitions.Add(featureDefinition.Code, featureDefinition);
                    }
                }
                if (featureAssociations != null)
                {
                    foreach (var item in featureAssociations)
                    {
                        FeatureAssociationDefinition featureAssociationDefinition = new FeatureAssociationDefinition();
                        foreach (var attribute in item.Split('\n'))
                        {
                            var cols = attribute.Split(':', 2);
                            switch (cols[0])
                            {
                                case "Code":
                                    featureAssociationDefinition.Code = cols[1];
                                    break;
                                case "Name":
                                    featureAssociationDefinition.Name = cols[1];
                                    break;
                                case "Definition":
                                    featureAssociationDefinition.Definition = cols[1];
                                    break;
                                case "RoleCodes":
                                    // Parts are "role1,role2".
                                    var rCols = cols[1].Split(',');
                                    featureAssociationDefinition.RoleCode1 = rCols[0];
                                    featureAssociationDefinition.RoleCode2 = rCols[1];
                                    break;
                            }
                        }
                        FeatureAssociationDefinitions.Add(featureAssociationDefinition.Code, featureAssociationDefinition);
                    }
                }
                if (informationAssociations != null)
                {
                    foreach (var item in informationAssociations)
                    {
                        InformationAssociationDefinition informationAssociationDefinition = new InformationAssociationDefinition();
                        foreach (var attribute in item.Split('\n'))
                        {
                            var cols = attribute.Split(':', 2);
                            switch (cols[0])
                            {
                                case "Code":
                                    informationAssociationDefinition.Code = cols[1];
                                    break;
                                case "Name":
                                    informationAssociationDefinition.Name = cols[1];
                                    break;
                                case "Definition":
                                    informationAssociationDefinition.Definition = cols[1];
                                    break;
                                case "RoleCodes":
                                    // Parts are "role1,role2", as for feature associations.
                                    var rCols = cols[1].Split(',');
                                    informationAssociationDefinition.RoleCode1 = rCols[0];
                                    informationAssociationDefinition.RoleCode2 = rCols[1];
                                    break;
                            }
                        }
                        InformationAssociationDefinitions.Add(informationAssociationDefinition.Code, informationAssociationDefinition);
                    }
                }
                if (informationTypes != null)
                {
                    foreach (var item in informationTypes)
                    {
                        InformationDefinition informationDefinition = new InformationDefinition();
                        foreach (var attribute in item.Split('\n'))
                        {
                            var cols = attribute.Split(':', 2);
                            switch (cols[0])
                            {
                                case "Code":
                                    informationDefinition.Code = cols[1];
                                    break;
                                case "Name":
                                    informationDefinition.Name = cols[1];
                                    break;
                                case "Definition":
                                    informationDefinition.Definition = cols[1];
                                    break;
                                case "Attribute":
                                    var attrCols = cols[1].Split(',');
                                    var attribBinding = new AttributeBindingDefinition
                                    {
                                        RefAttributeCode = attrCols[0],
                                        Sequential = attrCols[1] == "1" ? true : false,
                                        MultiplicityLower = int.Parse(attrCols[2]),
                                        MultiplicityUpper = int.Parse(attrCols[3]),
                                        PermittedValues = attrCols[4].Length > 0 ? attrCols[4].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList() : new List<int>()
                                    };
                                    informationDefinition.AttributeBindings.Add(attribBinding);
                                    break;
                                case "InformationBinding":
                                    var infCols = cols[1].Split(',');
                                    var informationBinding = new InformationBindingDefinition
                                    {
                                        RefInformationCodes = infCols[0].Length > 0 ? infCols[0].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList() : new List<string>(),
                                        InformationAssociationCode = infCols[1],
                                        RoleCode = infCols[2],
                                        RoleType = infCols[3],
                                        MultiplicityLower = int.Parse(infCols[4]),
                                        MultiplicityUpper = int.Parse(infCols[5])
                                    };
                                    // Unlike feature definitions, information bindings are kept in
                                    // a list, so bindings that repeat a code are all kept.
                                    informationDefinition.InformationBindings.Add(informationBinding);
                                    break;
                            }
                        }
                        InformationDefinitions.Add(informationDefinition.Code, informationDefinition);
                    }
                }
                if (roles != null)
                {
                    foreach (var item in roles)
                    {
                        Role role = new Role();
                        foreach (var attribute in item.Split('\n'))
                        {
                            var cols = attribute.Split(':', 2);
                            switch (cols[0])
                            {
                                case "Code":
                                    role.Code = cols[1];
                                    break;
                                case "Name":
                                    role.Name = cols[1];
                                    break;
                                case "Definition":
                                    role.Definition = cols[1];
                                    break;
                            }
                        }
                        // Role codes must be unique, as for the other definition kinds.
                        RoleDefinitions.Add(role.Code, role);
                    }
                }
                if (messages != null)
                {
                    foreach (var line in messages)
                    {
                        // Splits on every ':', so an error message keeps only the text between the
                        // first and second ':'.
                        var cols = line.Split(':');
                        switch (cols[0])
                        {
                            // Warning and info messages are read and ignored; only an error
                            // aborts.
                            case "Warning":
                                break;
                            case "Info":
                                break;
                            // Throwing here leaves every definition parsed above in place but
                            // skips the resolution step below. The constructor's handler then
                            // shows the message.
                            case "Error":
                                // report error.
                                throw new Exception(cols[1].Trim());
                        }
                    }
                }

                // resolve complex attribute definitions
                foreach (var entry in ComplexAttributeDefinitions)
                {
                    foreach (var item in entry.Value.AttributeBindings)
                    {
                        item.RefAttributeDefinition = GetAttributeDefinition(item.RefAttributeCode);
                    }
                }
                // resolve feature definitions
                foreach (var entry in FeatureDefinitions)
                {
                    foreach (var item in entry.Value.AttributeBindings)
                    {
                        item.RefAttributeDefinition = GetAttributeDefinition(item.RefAttributeCode);
                    }
                }
                // resolve information definitions
                foreach (var entry in InformationDefinitions)
                {
                    foreach (var item in entry.Value.AttributeBindings)
                    {
                        item.RefAttributeDefinition = GetAttributeDefinition(item.RefAttributeCode);
                    }
                }
            }
            /// <summary>
            /// Hides the base Dispose and releases the geodatabase handle opened by the
            /// constructor.
            /// </summary>
            public new void Dispose()
            {
                _gdb.Dispose();
            }
        }
        /// <summary>
        /// Creates the singleton on first access.
        /// </summary>
        private static GdbDataSource _instance => _gdbDataSource.Value;
        /// <summary>
        /// Lazy's default mode is thread-safe, so concurrent first calls still create one instance.
        /// </summary>
        private static readonly Lazy<GdbDataSource> _gdbDataSource = new Lazy<GdbDataSource>(() => { return new GdbDataSource(); });
        /// <summary>
        /// Disposes every cached catalog and so closes their geodatabases. The dictionaries
        /// themselves are not cleared.
        /// </summary>
        public void Dispose()
        {
            foreach (var gdbFeatCat in _gdbFeatureCatalogs.Values)
            {
                gdbFeatCat.Dispose();
            }
        }
        /// <summary>
        /// Returns the catalog cached for the table's geodatabase path, creating and caching it on
        /// first use. It returns null for a null table. Errors while reading the datastore are
        /// swallowed, and the method returns whatever catalog it has found by then, which may be
        /// null.
        /// </summary>
        private FeatureCatalog GetFeatureCatalog(Table table)
        {
            if (table == null)
                return null;
            if (_maritimeService == null)
                _maritimeService = ServiceManager.Find<IMaritimeService>();

            GDBFeatureCatalog catalog = null;
            try
            {
                // The datastore is only needed for its path. The catalog opens its own handle from
                // the table, so this one can be disposed here.
                using (Datastore datastore = table.GetDatastore())
                {
                    var path = datastore.GetPath()?.LocalPath;
                    if (!_gdbFeatureCatalogs.TryGetValue(path, out catalog))
                    {
                        try
                        {
                            catalog = new GDBFeatureCatalog(table, _maritimeService);
                        }
                        catch
                        {
                            // A failed construction returns null without caching, so a later call
                            // tries again.
                            return null;
                        }
                        _gdbFeatureCatalogs.Add(path, catalog);
                    }

                }
            }
            catch { }

            return catalog;
        }

        /// <summary>
        /// Returns the S57Config for the table's product specification, or null, with errors shown
        /// in a message box. The product type is the coded-value name of the PRSP field's default
        /// value in the ProductDefinitions table, qualified like the source table. If the
        /// geodatabase has no PRSP field, the product type is "".
        /// </summary>
        private S57Config GetS57Config(Table table)
        {
            if (table == null)
                return null;

            try
            {
                using (Datastore datastore = table.GetDatastore())
                {
                    string gdbPath = datastore.GetPath()?.LocalPath;
                    string productType = "";
                    if (!_gdbPathToProductType.TryGetValue(gdbPath, out productType))
                    {
                        productType = "";
                        Geodatabase localGDB = datastore as Geodatabase;
                        localGDB.GetSQLSyntax().ParseTableName(table.GetName()).Deconstruct(out string catalog, out string schema, out string _);
                        var tableName = localGDB.GetSQLSyntax().QualifyTableName(catalog, schema, "ProductDefinitions");
                        using (var tableDef = localGDB.GetDefinition<TableDefinition>(tableName))
                        {
                            var prspField = tableDef.GetFields().Where(field => string.Equals(field.Name, "PRSP", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                            if (prspField != null)
                            {
                                // Attempt to get the "Product Specification" field
                                using (var cvDomain = prspField.GetDomain() as CodedValueDomain)
                                {
                                    var val = prspField.GetDefaultValue();
                                    productType = cvDomain.GetName(val);

                                    _gdbPathToProductType.Add(gdbPath, productType);
                                }
                            }
                        }
                    }

                    // Configs are built once per product type, including the "" type. On creation,
                    // the product's config file is read and then the domains of this geodatabase
                    // are added.
                    if (!_productConfigs.TryGetValue(productType, out S57Config config))
                    {
                        config = new S57Config();
                        config.ReadConfig(productType);
                        config.ReadDomainsFromGdb(datastore);
                        _productConfigs.Add(productType, config);
                    }

                    return config;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }

            return null;
        }

        #region Value
        static short _unknown = short.MinValue + 1; /// Assigned a special value to unknown "-32767"

        /// <summary>
        /// The tolerance is tiny, so this is practically exact equality. It is there so that values
        /// which become the same double compare equal. For example, -32767 as an int and as a short
        /// both become -32767.0.
        /// </summary>
        private static bool DoubleEquals(double a, double b)
        {
            return Math.Abs(a - b) <= 1E-20;
        }

        /// <summary>
        /// This Method returns the Special Unknown "-32767" for numbers and text, or min date value for date
        /// </summary>
        /// <param name="valueType"></param>
        /// <returns></returns>
        public static object GetUnknownValue(AttrValueTypes valueType)
        {
            // The boxed type matters for IsUnknownValue. Enumeration and Boolean get a short,
            // Integer an int, Real a double, Time DateTime.MinValue, and every other type the text
            // "-32767".
            switch (valueType)
            {
                case AttrValueTypes.Enumeration:
                case AttrValueTypes.Boolean:
                    return _unknown;
                case AttrValueTypes.Integer:
                    return (int)_unknown;
                case AttrValueTypes.Real:
                    return (double)_unknown;
                case AttrValueTypes.Time:
                    return DateTime.MinValue;
                case AttrValueTypes.Text:
                case AttrValueTypes.S100_TruncatedDate:
                case AttrValueTypes.URL:
                    return _unknown.ToString();
                default:
                    return _unknown.ToString();
            }
        }
        /// <summary>
        /// This Method checks if the specified value is the Unknown value for the corresponding type
        /// </summary>
        /// <param name="value"></param>
        /// <param name="valueType"></param>
        /// <returns></returns>
        public static bool IsUnknownValue(object value, AttrValueTypes valueType)
        {
            switch (valueType)
            {
                case AttrValueTypes.Enumeration:
                    return DoubleEquals(Convert.ToDouble(value), Convert.ToDouble(GetUnknownValue(valueType)));
                default:
                    // Other types use object.Equals, which compares boxed types too. For example,
                    // an Integer attribute holding a short -32767 is not unknown, because only an
                    // int matches.
                    return value.Equals(GetUnknownValue(valueType));
            }
        }
        #endregion
        /// <summary>
        /// Sends the field's value as text, with the S-57 acronym and format, to the maritime
        /// service for validation. Doubles and integers are written in the invariant culture, so
        /// 1.5 is sent as "1.5" whatever the user's locale. For IENC products, the IENC-specific
        /// format is used when one is defined.
        /// </summary>
        internal static bool IsAttributeFormatValid(S57Attribute s57Attr, ArcGIS.Desktop.Editing.Attributes.Attribute attr, string productName)
        {
            if (_instance._maritimeService == null)
                _instance._maritimeService = ServiceManager.Find<IMaritimeService>();

            var valToCheck = attr.CurrentValue.ToString();

            if (attr.FieldType == FieldType.Double)
                valToCheck = ((double)attr.CurrentValue).ToString(CultureInfo.InvariantCulture);
            else if (attr.FieldType == FieldType.Integer)
                valToCheck = ((int)attr.CurrentValue).ToString(CultureInfo.InvariantCulture);

            string acr = s57Attr.Format;
            if (productName == "IENC" && s57Attr.FormatIENC.Length > 0)
                acr = s57Attr.FormatIENC;
            return _instance._maritimeService.IsAttributeFormatValid(valToCheck, s57Attr.Acronym, acr);
        }
        /// <summary>
        /// Gives other classes the same cached, per-product config that the attribute model uses.
        /// </summary>
        internal static S57Config GetS57ConfigInstance(Table table) => _instance.GetS57Config(table);
    }
}
