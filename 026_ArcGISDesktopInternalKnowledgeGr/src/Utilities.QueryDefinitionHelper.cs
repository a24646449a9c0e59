using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using quaraRel;
using esriFieldType = quaraRel.esriFieldType;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static partial class Utilities
    {
        internal static partial class ProvenanceHelper
        {
            internal static async Task<ProvenanceColumnCollection> UpdateProvenanceColumnsCollectionAndConfigureColumnsManager(List<CIMKnowledgeGraphTypePropertyInfo>? props, 
                CIMWorkspaceConnection dataConnection, ProvenanceColumnCollection provenanceColumnsCollection, List<string> alwaysVisibleProperties, 
                ConfigureColumnsManagerViewModel configureColumnsManager)
            {
                // The incoming collection is discarded and replaced, so the caller must use the
                // returned collection. The argument is never read.
                provenanceColumnsCollection = new ProvenanceColumnCollection()
                {
                    Columns = new List<ProvenanceColumn>()
                };
                var dmProps = await DataModelHelper.GetProvenancePropertiesNameAndTypeAsync(dataConnection);

                var timestampOffsetDefaultValues = new Dictionary<string, object>();
                // Timestamp default values are fetched only when some provenance property is of
                // the timestamp-offset type. Otherwise the dictionary stays empty and each
                // property's own DefaultValue is used.
                if (dmProps.Any(x => x.Type == esriFieldType.esriFieldTypeTimestampOffset))
                {
                    timestampOffsetDefaultValues = await DataModelHelper.GetProvenancePropertiesTimestampDefaultValuesAsync(dmProps);
                }

                var _provenancePropertyNameDictionary = new Dictionary<ProvenancePropertyNameEnum, string>();
                // The provenance property names are resolved on the QueuedTask thread, building a
                // map from every enum member to its data-model name. It is used to mark columns as
                // always visible.
                await QueuedTask.Run(() =>
                {
                    foreach (ProvenancePropertyNameEnum provenancePropertyName in Enum.GetValues(typeof(ProvenancePropertyNameEnum)))
                    {
                        _provenancePropertyNameDictionary[provenancePropertyName] = DataModelHelper.GetProvenancePropertyName(dataConnection, provenancePropertyName);
                    }
                });

                // With no saved column settings, every data-model provenance property becomes a
                // column in data-model order, and the Value column is added last.
                if (props == null)
                {
                    // Add provenance columns
                    foreach (var item in dmProps!)
                    {
                        provenanceColumnsCollection.Columns.Add(new ProvenanceColumn()
                        {
                            Header = item.Name,
                            ProvenancePropertyName = item.Name,
                            IsNullAllowed = item != null ? item.IsNullable : true,
                            IsReadOnly = item != null ? !item.Editable : true,
                            IsRequired = item != null ? item.Required : false,
                            IsSystemMaintained = item != null ? item.IsSystemMaintained : false,
                            IsAlwaysVisible = _provenancePropertyNameDictionary.ContainsValue(item!.Name),
                            IsValueColumn = string.Equals(item!.Name, Resources.Value_HeaderString),
                            Type = item != null ? item.Type : esriFieldType.esriFieldTypeString,
                            DefaultValue = timestampOffsetDefaultValues.ContainsKey(item.Name) ? timestampOffsetDefaultValues[item.Name] : item.DefaultValue
                        });
                    }
                    // Add Value column
                    AddValueColumn(provenanceColumnsCollection);
                }
                else
                {
                    // With saved settings, only the visible entries are used, in their saved
                    // order. The Value entry places the Value column at that position. Names no
                    // longer in the data model are skipped silently.
                    foreach (var item in props.Where(x => x.IsVisible))
                    {
                        if (string.Equals(item.PropertyName, Resources.Value_HeaderString))
                        {
                            AddValueColumn(provenanceColumnsCollection);
                        }
                        else
                        {
                            var propInfo = dmProps!.FirstOrDefault(x => string.Equals(x.Name, item.PropertyName));
                            if (propInfo != null)
                            {
                                provenanceColumnsCollection.Columns.Add(new ProvenanceColumn()
                                {
                                    Header = propInfo.Name,
                                    ProvenancePropertyName = propInfo.Name,
                                    IsNullAllowed = propInfo != null ? propInfo.IsNullable : true,
                                    IsReadOnly = propInfo != null ? !propInfo.Editable : true,
                                    IsRequired = propInfo != null ? propInfo.Required : false,
                                    IsSystemMaintained = propInfo != null ? propInfo.IsSystemMaintained : false,
                                    IsAlwaysVisible = _provenancePropertyNameDictionary.ContainsValue(propInfo.Name),
                                    IsValueColumn = string.Equals(propInfo!.Name, Resources.Value_HeaderString),
                                    Type = propInfo != null ? propInfo.Type : esriFieldType.esriFieldTypeString,
                                    DefaultValue = timestampOffsetDefaultValues.ContainsKey(propInfo.Name) ? timestampOffsetDefaultValues[propInfo.Name] : propInfo.DefaultValue
                                });
                            }
                        }
                    }
                }
                // The columns manager gets the full data-model list together with the saved
                // settings, which may be null. That lets it offer hidden properties too, not only
                // the columns built here.
                configureColumnsManager.Configure(dmProps!, props, timestampOffsetDefaultValues, alwaysVisibleProperties, useVisibleSetting: true);

                return provenanceColumnsCollection;
            }
            internal static List<string> GetAlwaysVisibleProperties(KnowledgeGraphViewDetailsControlVM? parent)
            {
                // Without a parent, or when provenance is unsupported, there are no forced
                // columns.
                if (parent is null || !parent.IsProvenanceSupported)
                {
                    return new List<string>();
                }
                else
                {
                    // Always add these (names from the DM)
                    return new List<string>(capacity: 3)
                    {
                        parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source),
                        parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType),
                        parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName)
                    };
                }
            }
            /// <summary>
            /// The Value column has no provenance property name and is always read-only text.
            /// Selectors recognize it by its header.
            /// </summary>
            internal static void AddValueColumn(ProvenanceColumnCollection provenanceColumnsCollection)
            {
                // Add Value column
                provenanceColumnsCollection.Columns.Add(new ProvenanceColumn()
                {
                    Header = Resources.Value_HeaderString,
                    ProvenancePropertyName = null,
                    Type = esriFieldType.esriFieldTypeString,
                    IsValueColumn = true,
                    IsReadOnly = true,
                    IsSystemMaintained = false,
                    IsRequired = false,
                    IsNullAllowed = true,
                    IsAlwaysVisible = false
                });
            }
        }
        /// <summary>
        /// Chooses the display template for a provenance grid cell. It handles two row shapes:
        /// InstanceProvenance, indexed by Index, and source data rows, keyed by PropertyName.
        /// </summary>
        internal class ProvenanceCellTemplateSelector : DataTemplateSelector
        {
            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                var cell = ((container as ContentPresenter)?.Parent as DataGridCell);
                var data = (cell?.DataContext as InstanceProvenance);
                var rowData = (cell?.DataContext as InstanceProvenanceSourceDataRow);

                // The Value column is matched by its localized header before any data lookup. It
                // gets its own template regardless of the row type.
                if (object.Equals(cell?.Column?.Header, Resources.Value_HeaderString))
                {
                    return ValueColumnTemplate;
                }

                object dataContext = null;
                string bindingPath = string.Empty;
                bool hasHyperlink = false;
                if (data is not null)
                {
                    // If we are using Provenance (i.e. Column/View Details)...
                    dataContext = data;
                    // An out-of-range Index leaves the binding path empty and turns off the
                    // hyperlink. The cell then falls back to ReadTemplate.
                    if (Index >= 0 && Index < (data.Values.Count))
                    {
                        bindingPath = $"{nameof(data.Values)}[{Index}].ValueString";
                        hasHyperlink = data.Values[Index].HasHyperlink;
                    }
                }
                else if (rowData is not null)
                {
                    // If we are using Data Previewer (InstanceProvenanceSourceDataRow)...
                    dataContext = rowData.Provenance;
                    if (rowData.Provenance.Values.TryGetValue(PropertyName, out IDataHelper dh))
                    {
                        bindingPath = $"{nameof(rowData.Provenance.Values)}[{PropertyName}].{nameof(dh.ValueString)}";
                        hasHyperlink = dh.HasHyperlink;
                    }
                }
                // The Source column always uses SourceTemplate, even when its value holds a
                // hyperlink.
                var isSource = string.Equals(PropertyName, Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source));
                if (isSource)
                {
                    return SourceTemplate;
                }

                if (hasHyperlink)
                {
                    // Need to use the HyperlinkTextBlock for the text to display in the correct manner,
                    // otherwise you see things like 'System.Windows.Documents.Hyperlink' instead of the
                    // url text
                    var textBlockFactory = new FrameworkElementFactory(typeof(HyperlinkTextBlock));
                    textBlockFactory.SetValue(FrameworkElement.HeightProperty, 24.0);
                    // Both the data context and the text binding are set on the factory, because a
                    // template built in code has no source set in XAML.
                    textBlockFactory.SetValue(FrameworkElement.DataContextProperty, new Binding { Source = dataContext });
                    textBlockFactory.SetBinding(HyperlinkTextBlock.BindingTextProperty, new Binding(bindingPath) { NotifyOnTargetUpdated = true });
                    textBlockFactory.SetValue(AutomationProperties.AutomationIdProperty, "provenanceHyperlinkTextBlock");
                    var provenanceCellTemplateHyperlink = new DataTemplate
                    {
                        VisualTree = textBlockFactory
                    };

                    return provenanceCellTemplateHyperlink;
                }
                else
                {
                    return ReadTemplate;
                }
            }

            public string PropertyName { get; set; }
            public IProvenancePropertyNameHelper Parent { get; set; }
            public int Index { get; set; }

            public (int? row, int? col) CurrentCell { get; internal set; }

            public DataTemplate ValueColumnTemplate { get; internal set; }
            public DataTemplate ReadTemplate { get; internal set; }
            public DataTemplate SourceTemplate { get; internal set; }
        }
        /// <summary>
        /// Chooses the edit template for a provenance cell. The order of the checks sets the
        /// precedence: property name, then document source, then coded-value domain, then field
        /// type, then the text box fallback.
        /// </summary>
        internal class ProvenanceCellEditingTemplateSelector : DataTemplateSelector
        {
            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                // Values[Index] is indexed without a range check. An out-of-range Index or a
                // missing row is caught below and ends in the text box fallback.
                try
                {
                    var cell = ((container as ContentPresenter)?.Parent as DataGridCell);
                    var data = (cell?.DataContext as InstanceProvenance);
                    var type = data?.Values[Index].Type;
                    var name = data?.Values[Index].Name;

                    var isAttributeName = string.Equals(PropertyName, Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName));
                    if (isAttributeName)
                    {
                        return PropertyEditTemplate;
                    }
                    var isSource = string.Equals(PropertyName, Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source));
                    if (isSource)
                    {
                        // Check source type... if 'document' then show the entity search control
                        var iSourceType = data.Values.FindIndex(p => p.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType)));
                        if (iSourceType != -1)
                        {
                            // Try to get source type...
                            var sourceTypeVal = data.Values[iSourceType].Value as string;
                            if (sourceTypeVal != null)
                            {
                                if (data.DetailsVM?.GetProvenanceSourceTypeValue(sourceTypeVal) == ProvenanceSourceType.Document)
                                {
                                    var template = new DataTemplate();
                                    var textBlockFactory = new FrameworkElementFactory(typeof(EntitySearchControl));
                                    textBlockFactory.SetValue(FrameworkElement.HeightProperty, 24.0);
                                    textBlockFactory.SetValue(FrameworkElement.DataContextProperty, new Binding { Source = data });
                                    // SearchManager is bound one-way to the row's Parent, so the
                                    // control follows changes to the search manager without
                                    // writing back.
                                    textBlockFactory.SetBinding(EntitySearchControl.SearchManagerProperty, new Binding("Parent.SearchManager") { Source = data, Mode = BindingMode.OneWay });
                                    textBlockFactory.SetValue(EntitySearchControl.EntityTypeProperty, data.DetailsVM.DataModelDocumentTypeName);
                                    textBlockFactory.SetValue(AutomationProperties.AutomationIdProperty, "provenanceEntitySearchControl");
                                    textBlockFactory.SetValue(AutomationProperties.NameProperty, Resources.Document);
                                    textBlockFactory.SetValue(EntitySearchControl.MaxPopupHeightProperty, 150.0);
                                    template.VisualTree = textBlockFactory;

                                    return template;
                                }
                            }

                        }
                    }

                    if (data != null)
                    {
                        // A coded-value domain takes precedence over the field type, so a
                        // domain-backed integer gets a value picker instead of a number box.
                        var ch = data.Values[Index].DomainDataHolder?.HasCodedValueDomain;
                        if (ch == true)
                        {
                            var isSourceType = (PropertyName.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType)));
                            return CreateDomainValueEditorDataTemplate(data.Values[Index], isSourceType, data);
                        }
                    }

                    // Based on type return editing template
                    if (type.HasValue)
                    {
                        switch (type.Value)
                        {
                            case esriFieldType.esriFieldTypeSmallInteger:
                            case esriFieldType.esriFieldTypeInteger:
                                return CreateIntegerEditBoxDataTemplate($"Values[{Index}].Value", data, name, type.Value);

                            case esriFieldType.esriFieldTypeSingle:
                            case esriFieldType.esriFieldTypeDouble:
                                return CreateDoubleEditBoxDataTemplate($"Values[{Index}].Value", data, name, type.Value);

                            case esriFieldType.esriFieldTypeDate:
                            case esriFieldType.esriFieldTypeDateOnly:
                            case esriFieldType.esriFieldTypeTimeOnly:
                            case esriFieldType.esriFieldTypeTimestampOffset:
                                // All date and time kinds bind to the Date member instead of
                                // Value, using a single date-time picker.
                                return CreateDateTimePickerDataTemplate($"Values[{Index}].Date", data, name);

                            case esriFieldType.esriFieldTypeOID:
                            case esriFieldType.esriFieldTypeGUID:
                            case esriFieldType.esriFieldTypeGlobalID:
                                return CreateGuidEditBoxDataTemplate($"Values[{Index}].Value", data, name);

                            case esriFieldType.esriFieldTypeBigInteger:
                                return CreateBigIntegerEditBoxDataTemplate($"Values[{Index}].Value", data, name, type.Value);

                            default:
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"{nameof(ProvenanceCellEditingTemplateSelector)}.{nameof(SelectTemplate)} Exception: {ex.Message}");
                }
                // This is the fallback for unhandled types, nulls and exceptions. It is a text box
                // bound to the Value member at Index.
                return Utilities.changeMarkerToValue(TextBoxTemplate, "ReadText", $"Values[{Index}].{nameof(ProvenanceProperty.Value)}");
            }

            public string PropertyName { get; set; }
            public IProvenancePropertyNameHelper Parent { get; set; }
            public int Index { get; set; }
            public (int? row, int? col) CurrentCell { get; internal set; }

            public DataTemplate PropertyEditTemplate { get; internal set; }
            public DataTemplate TextBoxTemplate { get; set; }
            public DataTemplate EntitySearchControlTemplate { get; set; }
        }
        internal static partial class QueryDefinitionHelper
        {
            /// <summary>
            /// Gets the query definition for the given name from the knowledge graph in the project. May be null if the query does 
            /// not exist.
            /// </summary>
            /// <param name="project">The project to get the query definition from.</param>
            /// <param name="investigationUri">The URI of the investigation to get the query definition from.</param>
            /// <param name="queryDefinitionName">The name of the query definition to get.</param>
            /// <returns>The query definition for the given name from the knowledge graph in the project. May be null if the query does 
            /// not exist.</returns>
            /// <exception cref="ArgumentNullException">Thrown if the given queryDefinitionName is null or empty.</exception>
            public static CIMKnowledgeGraphQueryDefinition GetQueryDefinition(Project project, string investigationUri, string queryDefinitionName)
            {
                // Only the name is validated. Project and investigation URI are passed straight
                // through to the service.
                if (String.IsNullOrEmpty(queryDefinitionName))
                {
                    throw new ArgumentNullException(nameof(queryDefinitionName));
                }

                Interop.ThrowOnWrongThread();

                try
                {
                    var queryDefinitionXml = KnowledgeGraphModule.KnowledgeGraphService.GetQueryDefinitionXML(project.ID, investigationUri, queryDefinitionName);
                    // An empty or null XML string means the query does not exist, and it falls
                    // through to return null.
                    if (!String.IsNullOrEmpty(queryDefinitionXml))
                    {
                        return XmlUtil.FromXml<CIMKnowledgeGraphQueryDefinition>(queryDefinitionXml);
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("GetQuery " + ex.Message);
                }

                return null;
            }

            /// <summary>
            /// Gets the query definitions for the given names from the knowledge graph in the project. Queries that do not exist are omitted.
            /// </summary>
            /// <param name="project">The project to get the query definitions from.</param>
            /// <param name="investigationUri">The URI of the investigation to get the query definitions from.</param>
            /// <param name="queryDefinitionNames">The names of the query definitions to get.</param>
            /// <returns>The query definitions for the given names from the knowledge graph in the project. Queries that do not exist are omitted.</returns>
            public static IReadOnlyList<CIMKnowledgeGraphQueryDefinition> GetQueryDefinitions(Project project, string investigationUri, IEnumerable<string> queryDefinitionNames)
            {
                Interop.ThrowOnWrongThread();

                var queries = new List<CIMKnowledgeGraphQueryDefinition>();
                // Any failure, including one while parsing a single definition, is traced and
                // yields the definitions parsed so far rather than throwing.
                try
                {
                    // With no names the service is not called and an empty list is returned. The
                    // names are enumerated twice, once to count and once to build the array.
                    if (queryDefinitionNames.Count() > 0)
                    {
                        // Definitions that do not exist are simply absent from the result, so the
                        // output can be shorter than the input and should not be matched to it by
                        // index.
                        var queryDefinitionXmls = KnowledgeGraphModule.KnowledgeGraphService.GetQueryDefinitionXMLs(project.ID, investigationUri, queryDefinitionNames.ToArray()).Safe();
                        foreach (var queryDefinitionXml in queryDefinitionXmls)
                        {
                            var query = XmlUtil.FromXml<CIMKnowledgeGraphQueryDefinition>(queryDefinitionXml);
                            queries.Add(query);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("GetQueries " + ex.Message);
                }

                return queries.AsReadOnly();
            }

            /// <summary>
            /// Gets all the query definitions for the given investigation from the knowledge graph in the project.
            /// </summary>
            /// <param name="project">The project to get the query definitions from.</param>
            /// <param name="investigationUri">The URI of the investigation to get the query definitions from.</param>
            /// <returns>All the query definitions for the given investigation from the knowledge graph in the project.</returns>
            public static IReadOnlyList<CIMKnowledgeGraphQueryDefinition> GetAllQueryDefinitions(Project project, string investigationUri)
            {
                Interop.ThrowOnWrongThread();

                var queries = new List<CIMKnowledgeGraphQueryDefinition>();
                try
                {
                    var queryDefinitionXmls = KnowledgeGraphModule.KnowledgeGraphService.GetAllQueryDefinitionXMLs(project.ID, investigationUri).Safe();
                    foreach (var queryDefinitionXml in queryDefinitionXmls)
                    {
                        var query = XmlUtil.FromXml<CIMKnowledgeGraphQueryDefinition>(queryDefinitionXml);
                        queries.Add(query);
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("GetAllQueryDefinitions " + ex.Message);
                }

                return queries.AsReadOnly();
            }

            /// <summary>
            /// Adds the given query definition to the knowledge graph in the project.
            /// </summary>
            /// <param name="project">The project to add the query definition to.</param>
            /// <param name="investigationUri">The URI of the investigation to add the query definition to.</param>
            /// <param name="queryDefinition">The query definition to add.</param>
            /// <returns>True if the query definition was added, false otherwise.</returns>
            /// <exception cref="ArgumentNullException">Thrown if the given queryDefinition is null. Or if its Name is null or empty.</exception>
            public static bool AddQueryDefinition(Project project, string investigationUri, CIMKnowledgeGraphQueryDefinition queryDefinition)
            {
                if (queryDefinition is null)
                {
                    throw new ArgumentNullException(nameof(queryDefinition));
                }

                if (String.IsNullOrEmpty(queryDefinition.Name))
                {
                    throw new ArgumentNullException(nameof(queryDefinition.Name));
                }

                Interop.ThrowOnWrongThread();

                var didAdd = KnowledgeGraphModule.KnowledgeGraphService.AddQueryDefinition(project.ID, investigationUri, XmlUtil.ToXml(queryDefinition));
                // The event is published and the project marked dirty only when the service
                // reports success.
                if (didAdd)
                {
                    QueryDefinitionChangedEvent.Publish(new QueryDefinitionChangedEventArgs(investigationUri, CRUDOperation.Added, new CIMKnowledgeGraphQueryDefinition[] { queryDefinition }));
                    project.SetDirty(true);
                }

                return didAdd;
            }

            /// <summary>
            /// Adds a query definition with the given query text, and an automatically generated name, to the knowledge graph in the project.
            /// </summary>
            /// <param name="project">The project to add the query definition to.</param>
            /// <param name="investigationUri">The URI of the investigation to add the query definition to.</param>
            /// <param name="queryText">The query text for the query definition to add.</param>
            /// <returns>The new query definition if it was added, null otherwise.</returns>
            public static CIMKnowledgeGraphQueryDefinition AddQueryDefinition(Project project, string investigationUri, string queryText)
            {
                Interop.ThrowOnWrongThread();

                // Prefix the default name with the localized word 'Query'
                var queryDefinitionNames = KnowledgeGraphModule.KnowledgeGraphService.GetAllQueryDefinitionNames(project.ID, investigationUri)?.ToList() ?? new List<string>();
                string queryDefinitionName = Properties.Resources.NewQuery;
                var counter = 1;
                // Chooses the localized "new query" name. If that is taken it tries the same text
                // with a counter appended, for example "New Query1", then "New Query2".
                while (queryDefinitionNames.Contains(queryDefinitionName))
                {
                    queryDefinitionName = $"{Properties.Resources.NewQuery}{counter}";
                    counter++;
                }

                var queryDefinition = new CIMKnowledgeGraphQueryDefinition
                {
                    Name = queryDefinitionName,
                    OpenCypherQuery = queryText
                };

                var didAdd = AddQueryDefinition(project, investigationUri, queryDefinition);

                // Null means the service refused the add. In that case no event is raised and the
                // project is not marked dirty.
                return didAdd ? queryDefinition : null;
            }

            /// <summary>
            /// Adds the given query definitions to the knowledge graph in the project.
            /// </summary>
            /// <param name="project">The project to add the query definitions to.</param>
            /// <param name="investigationUri">The URI of the investigation to add the query definitions to.</param>
            /// <param name="queryDefinitions">The query definitions to add.</param>
            /// <returns>True if the query definitions were added, false otherwise.</returns>
            public static bool AddQueryDefinitions(Project project, string investigationUri, List<CIMKnowledgeGraphQueryDefinition> queryDefinitions)
            {
                Interop.ThrowOnWrongThread();

                var queryDefinitionNames = KnowledgeGraphModule.KnowledgeGraphService.GetAllQueryDefinitionNames(project.ID, investigationUri)?.ToList() ?? new List<string>();
                var didAdd = false;
                foreach (var queryDefinition in queryDefinitions.Safe())
                {
                    var name = queryDefinition.Name;
                    var originalName = name;
                    var counter = 1;
                    // Picks a free name by appending a counter to the original name, for example
                    // "Roads", then "Roads1", then "Roads2". The counter restarts at 1 for each
                    // definition.
                    while (queryDefinitionNames.Contains(name))
                    {
                        name = $"{originalName}{counter}";
                        counter++;
                    }
                    // The caller's definition objects are renamed in place, so the published event
                    // and the caller both see the final names.
                    queryDefinition.Name = name;

                    // The result of each add is ignored. didAdd becomes true even if the service
                    // rejected the definition, and the event lists every definition passed in.
                    KnowledgeGraphModule.KnowledgeGraphService.AddQueryDefinition(project.ID, investigationUri, XmlUtil.ToXml(queryDefinition));
                    // Records the name just used so a later definition in the same batch with the
                    // same name gets a suffix instead of colliding.
                    queryDefinitionNames.Add(name);
                    didAdd = true;
                }

                if (didAdd)
                {
                    QueryDefinitionChangedEvent.Publish(new QueryDefinitionChangedEventArgs(investigationUri, CRUDOperation.Added, queryDefinitions.ToArray()));
                    project.SetDirty(true);
                }

                return didAdd;
            }

            /// <summary>
            /// Deletes the given query definition from the knowledge graph in the project.
            /// </summary>
            /// <param name="project">The project to delete the query definition from.</param>
            /// <param name="investigationUri">The URI of the investigation to delete the query definition from.</param>
            /// <param name="queryDefinition">The query definition to delete.</param>
            /// <returns>True if the query definition was deleted, false otherwise.</returns>
            /// <exception cref="ArgumentNullException">Thrown if the given queryDefinition is null. Or if its Name is null or empty.</exception>
            public static bool DeleteQueryDefinition(Project project, string investigationUri, CIMKnowledgeGraphQueryDefinition queryDefinition)
            {
                if (queryDefinition is null)
                {
                    throw new ArgumentNullException(nameof(queryDefinition));
                }

                if (String.IsNullOrEmpty(queryDefinition.Name))
                {
                    throw new ArgumentNullException(nameof(queryDefinition.Name));
                }

                Interop.ThrowOnWrongThread();

                var didDelete = KnowledgeGraphModule.KnowledgeGraphService.RemoveQueryDefinition(project.ID, investigationUri, queryDefinition.Name);
                if (didDelete)
                {
                    QueryDefinitionChangedEvent.Publish(new QueryDefinitionChangedEventArgs(investigationUri, CRUDOperation.Deleted, new CIMKnowledgeGraphQueryDefinition[] { queryDefinition }));
                    project.SetDirty(true);
                }

                return didDelete;
            }

            /// <summary>
            /// Delete the given query definitions from the knowledge graph in the project.
            /// </summary>
            /// <param name="project">The project to delete the query definitions from.</param>
            /// <param name="investigationUri">The URI of the investigation to delete the query definitions from.</param>
            /// <param name="queryDefinitions">The query definitions to delete.</param>
            /// <returns>True if the query definitions were deleted, false otherwise.</returns>
            public static bool DeleteQueryDefinitions(Project project, string investigationUri, List<CIMKnowledgeGraphQueryDefinition> queryDefinitions)
            {
                Interop.ThrowOnWrongThread();

                var didDelete = false;
                foreach (var queryDefinition in queryDefinitions.Safe())
                {
                    // Each removal result is ignored. The method returns true and publishes all
                    // given definitions whenever the list is non-empty, whether or not they
                    // existed.
                    KnowledgeGraphModule.KnowledgeGraphService.RemoveQueryDefinition(project.ID, investigationUri, queryDefinition.Name);
                    didDelete = true;
                }

                if (didDelete)
                {
                    QueryDefinitionChangedEvent.Publish(new QueryDefinitionChangedEventArgs(investigationUri, CRUDOperation.Deleted, queryDefinitions.ToArray()));
                    project.SetDirty(true);
                }

                return didDelete;
            }

            /// <summary>
            /// Renames the query definition from the knowledge graph in the project.
            /// </summary>
            /// <param name="project">The project of the query definition to rename.</param>
            /// <param name="investigationUri">The URI of the investigation of the query definition to rename.</param>
            /// <param name="oldQueryName">The name of the query definition to rename.</param>
            /// <param name="newQueryName">The new name for the query definition.</param>
            /// <returns>True if the query definition was renamed, false otherwise.</returns>
            /// <exception cref="ArgumentNullException">Thrown if the given oldQueryName is null or empty. Or if the given newQueryName is null or empty.</exception>
            public static bool RenameQueryDefinition(Project project, string investigationUri, string oldQueryName, string newQueryName)
            {
                if (String.IsNullOrEmpty(oldQueryName))
                {
                    throw new ArgumentNullException(nameof(oldQueryName));
                }

                if (String.IsNullOrEmpty(newQueryName))
                {
                    throw new ArgumentNullException(nameof(newQueryName));
                }

                Interop.ThrowOnWrongThread();

                var queryDefinition = GetQueryDefinition(project, investigationUri, oldQueryName);
                if (queryDefinition is null)
                {
                    return false;
                }

                return RenameQueryDefinition(project, investigationUri, queryDefinition, newQueryName);
            }

            /// <summary>
            /// Renames the query definition from the knowledge graph in the project.
            /// </summary>
            /// <param name="project">The project of the query definition to rename.</param>
            /// <param name="investigationUri">The URI of the investigation of the query definition to rename.</param>
            /// <param name="queryDefinition">The query definition to rename.</param>
            /// <param name="newQueryName">The new name for the query definition.</param>
            /// <returns>True if the query definition was renamed, false otherwise.</returns>
            /// <exception cref="ArgumentNullException">Thrown if the given newQueryName is null or empty.</exception>
            public static bool RenameQueryDefinition(Project project, string investigationUri, CIMKnowledgeGraphQueryDefinition queryDefinition, string newQueryName)
            {
                if (String.IsNullOrEmpty(newQueryName))
                {
                    throw new ArgumentNullException(nameof(newQueryName));
                }

                Interop.ThrowOnWrongThread();

                var isSuccess = false;
                if (queryDefinition is not null)
                {
                    // The old definition is removed before the new one is added. If the add then
                    // fails, the query is gone under both names and no event is published. A false
                    // result can therefore mean the query was deleted.
                    var didDelete = KnowledgeGraphModule.KnowledgeGraphService.RemoveQueryDefinition(project.ID, investigationUri, queryDefinition.Name);
                    if (didDelete)
                    {
                        // Works on a clone so the caller's definition keeps its old name. That old
                        // name is what the Renamed event reports as the first item.
                        var newQueryDefinition = queryDefinition.Clone();
                        newQueryDefinition.Name = newQueryName;

                        // add new Query (Can't use AddQueryDefinition because it renames to not have conflicts)
                        var didAdd = KnowledgeGraphModule.KGService_AddQueryDefinition(project.ID, investigationUri, XmlUtil.ToXml(newQueryDefinition));
                        if (didAdd)
                        {
                            isSuccess = true;
                            // The event carries two items in order: the definition with its old
                            // name first, then the clone with the new name. Listeners can tell old
                            // from new by position.
                            QueryDefinitionChangedEvent.Publish(new QueryDefinitionChangedEventArgs(investigationUri, CRUDOperation.Renamed, new CIMKnowledgeGraphQueryDefinition[] { queryDefinition, newQueryDefinition }));
                            project.SetDirty(true);
                        }
                    }
                }

                return isSuccess;
            }
        }
    }
}
