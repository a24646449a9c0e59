/*
 * Supplies the commands and page-navigation helpers of the knowledge graph load-table pane. Each
 * command is built lazily on its first get and cached in a backing field, and its can-execute
 * predicate reads pane state such as the source table definition, the column mappings or a save
 * flag. The expression builder command reads the current value of a property, a provenance field,
 * a custom provenance property or a type name. It opens an Arcade expression dialog against the
 * source table's data connection and writes an accepted expression back to that same model. Other
 * commands open the type lookup dialog, save, import or reset load configurations, and apply
 * column mappings. Several of them end with ValidatePageNavigation and ValidatePageErrors, so page
 * enablement and error badges follow the edits.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public partial class LoadTableViewModel : Pane, IContentsProvider, IDisposable
    {
        #region Commands

        // Commands ICommand
        public ICommand OpenExpressionBuilderCommand
        {
            // The RelayCommand is created on the first get and reused on every later get, so
            // bindings always see the same instance.
            get
            {
                if (_openExpressionBuilderCommand == null)
                {
                    // The handler is async because it awaits the item info and data connection
                    // lookups. The trailing can-execute predicate keeps the command disabled until
                    // a source table definition exists, because its CatalogPath is read further
                    // down.
                    _openExpressionBuilderCommand = new RelayCommand(async (p) =>
                    {
                        // In test mode no dialog can be shown, so the command returns before it
                        // reads or changes any model.
                        if (FrameworkApplication.TestMode)
                        {
                            return;
                        }

                        // Get property details
                        var property = p as PropertyInfoModel;
                        // The parameter is tried as each of the four models the builder can edit.
                        // A parameter of any other type leaves all four null, and the whole block
                        // is skipped.
                        var provenance = p as ProvenanceInfoModel;
                        var customProvenanceProperty = p as ProvenancePropertyInfoModel;
                        var typeProperty = p as ItemTypeInfoModel;
                        if (property != null || provenance != null || customProvenanceProperty != null || typeProperty != null)
                        {
                            // Get expression
                            string title = Properties.Resources.Ltp_CustomExpressionTitle;
                            // These defaults reach the builder whenever the model has no stored
                            // expression: the resource title and name, an empty expression and the
                            // Default return type.
                            string name = Properties.Resources.Ltp_DefaultExpressionName;
                            string expression = string.Empty;
                            ExpressionReturnType returnType = ExpressionReturnType.Default;
                            // The four flags record which provenance field was in edit mode when
                            // the builder opened. Both the write-back after the dialog and the
                            // final reset of edit mode depend on them.
                            bool isSourceTypeEditing = false;
                            bool isSourceEditing = false;
                            bool isSourceNameEditing = false;
                            bool isCommentEditing = false;
                            if (property != null)
                            {
                                // A stored expression takes priority over a column mapping, but
                                // only when ValueIsExpression is set and ExpressionInfo is not
                                // null. Otherwise the column branch is tried.
                                if (property.ValueIsExpression && property.ExpressionInfo != null)
                                {
                                    title = property.ExpressionInfo.Title;
                                    name = property.ExpressionInfo.Name;
                                    expression = property.ExpressionInfo.Expression;
                                    returnType = property.ExpressionInfo.ReturnType;
                                }
                                else if (property.ValueIsColumn && !string.IsNullOrEmpty(property.SourceColumnName))
                                {
                                    // Seeds the builder with an Arcade field reference. For
                                    // example, source column Owner becomes $feature['Owner'],
                                    // while the title and name keep their resource defaults.
                                    expression = $@"$feature['{property.SourceColumnName}']";
                                }
                            }
                            if (provenance != null)
                            {
                                // Only the first provenance field found in edit mode is used,
                                // checked in this order: source type, source, source name,
                                // comment. If none is in edit mode, no flag is set and the
                                // expression stays empty, so an accepted result is written to no
                                // provenance field.
                                var provenanceExpression = default(ExpressionInfoModel);
                                var columnName = string.Empty;
                                if (provenance.IsSourceTypeEditing)
                                {
                                    isSourceTypeEditing = true;
                                    provenanceExpression = provenance.SourceTypeExpression;
                                    // The column fallback applies only when that field has no
                                    // stored expression and is marked as column-sourced. In that
                                    // case the field's own text is taken as the column name.
                                    if (provenanceExpression == null && provenance.SourceTypeIsColumn)
                                    {
                                        columnName = provenance.SourceType;
                                    }
                                }
                                else if (provenance.IsSourceEditing)
                                {
                                    isSourceEditing = true;
                                    provenanceExpression = provenance.SourceExpression;
                                    if (provenanceExpression == null && provenance.SourceIsColumn)
                                    {
                                        columnName = provenance.Source;
                                    }
                                }
                                else if (provenance.IsSourceNameEditing)
                                {
                                    isSourceNameEditing = true;
                                    provenanceExpression = provenance.SourceNameExpression;
                                    if (provenanceExpression == null && provenance.SourceNameIsColumn)
                                    {
                                        columnName = provenance.SourceName;
                                    }
                                }
                                else if (provenance.IsCommentEditing)
                                {
                                    isCommentEditing = true;
                                    provenanceExpression = provenance.CommentExpression;
                                    if (provenanceExpression == null && provenance.CommentIsColumn)
                                    {
                                        columnName = provenance.Comment;
                                    }
                                }

                                // A stored expression supplies all four builder inputs. Otherwise
                                // a non-empty column name becomes a $feature reference, and with
                                // neither the builder opens with the defaults.
                                if (provenanceExpression != null)
                                {
                                    title = provenanceExpression.Title;
                                    name = provenanceExpression.Name;
                                    expression = provenanceExpression.Expression;
                                    returnType = provenanceExpression.ReturnType;
                                }
                                else if (!string.IsNullOrEmpty(columnName))
                                {
                                    expression = $@"$feature['{columnName}']";
                                }
                            }
                            if (customProvenanceProperty != null)
                            {
                                // Same priority as for a property: a stored ValueExpression with
                                // ValueIsExpression set wins. Next comes a non-empty
                                // column-sourced Value.
                                if (customProvenanceProperty.ValueIsExpression && customProvenanceProperty.ValueExpression != null)
                                {
                                    title = customProvenanceProperty.ValueExpression.Title;
                                    name = customProvenanceProperty.ValueExpression.Name;
                                    expression = customProvenanceProperty.ValueExpression.Expression;
                                    returnType = customProvenanceProperty.ValueExpression.ReturnType;
                                }
                                else if (customProvenanceProperty.ValueIsColumn && !string.IsNullOrEmpty(customProvenanceProperty.Value))
                                {
                                    expression = $@"$feature['{customProvenanceProperty.Value}']";
                                }
                            }
                            if (typeProperty != null)
                            {
                                // For a type, the name itself is what gets edited. Its stored
                                // NameExpression wins, and otherwise a column-sourced Name is
                                // turned into a $feature reference.
                                if (typeProperty.NameIsExpression && typeProperty.NameExpression != null)
                                {
                                    title = typeProperty.NameExpression.Title;
                                    name = typeProperty.NameExpression.Name;
                                    expression = typeProperty.NameExpression.Expression;
                                    returnType = typeProperty.NameExpression.ReturnType;
                                }
                                else if (typeProperty.NameIsColumn && !string.IsNullOrEmpty(typeProperty.Name))
                                {
                                    expression = $@"$feature['{typeProperty.Name}']";
                                }
                            }

                            // Open expression builder view
                            var supportedEngines = new List<LabelExpressionEngine> { LabelExpressionEngine.Arcade };
                            // Arcade is the only engine offered and also the default engine passed
                            // to the view model below. The request is made as a label expression
                            // type.
                            var serviceExpressionType = ServiceContracts.ExpressionType.LabelExpression;
                            string dataConnectionXML = string.Empty;

                            // The data connection is derived from the source table's catalog path.
                            // If the path resolves to item info, that item info is used; otherwise
                            // the path is treated as a URL.
                            var itemValue = await ItemInfoHelper.GetItemInfoValueAsync(_sourceTableDefinition.CatalogPath);
                            if (itemValue.HasValue)
                            {
                                dataConnectionXML = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(itemValue);
                            }
                            else
                            {
                                dataConnectionXML = await ItemInfoHelper.GetDataConnectionFromUrlAsync(_sourceTableDefinition.CatalogPath);
                            }

                            // Without connection XML the command returns quietly. No dialog opens,
                            // edit-mode flags already set on the models are not cleared, and no
                            // validation runs.
                            if (string.IsNullOrEmpty(dataConnectionXML))
                            {
                                return;
                            }

                            // Deserialization runs on QueuedTask, the worker thread the platform
                            // uses for CIM work. A null result also ends the command the same way
                            // as missing XML.
                            var dataConnection = await QueuedTask.Run(() => XmlUtil.DeserializeXMLEx<CIMDataConnection>(dataConnectionXML, false));
                            if (dataConnection == null)
                            {
                                return;
                            }

                            // Name is set in the initializer. The data connection, return type and
                            // expression type are assigned after construction, before the dialog
                            // that reads them is created.
                            var expressionModel = new BasicExpressionViewModel(expression, title, supportedEngines, LabelExpressionEngine.Arcade, false, false, false)
                            {
                                Name = name
                            };
                            expressionModel.DataConnection = dataConnection;
                            expressionModel.ExpressionReturnType = returnType;
                            expressionModel.ExpressionType = serviceExpressionType;

                            // ShowDialog returns when the dialog closes. A null or false
                            // DialogResult counts as cancel, and every model keeps its previous
                            // value.
                            ExpressionBuilderPopupViewModel viewModel = new ExpressionBuilderPopupViewModel(expressionModel);
                            DialogManager.ShowDialog(viewModel);
                            if (viewModel.DialogResult != null)
                            {
                                if (viewModel.DialogResult.Value == true)
                                {
                                    // The accepted values are read back from expressionModel,
                                    // which the dialog edited. A single ExpressionInfoModel
                                    // instance is handed to whichever model is being edited.
                                    ExpressionInfoModel expInfo = new ExpressionInfoModel(expressionModel.Title, expressionModel.Name, expressionModel.Expression, expressionModel.ExpressionReturnType);
                                    if (property != null)
                                    {
                                        // Switching the property to expression mode clears the
                                        // source column name and field value, so the expression is
                                        // its only value source. The error flag is reset for the
                                        // new expression.
                                        property.ValueSource = PropertyValueSourceType.IsExpression;
                                        property.SourceColumnName = string.Empty;
                                        property.FieldValue = null;
                                        property.ExpressionInfo = expInfo;
                                        property.HasExpressionError = false;
                                    }
                                    if (provenance != null)
                                    {
                                        // The flags captured before the dialog choose the
                                        // provenance field that receives the result. Its displayed
                                        // text becomes the expression title; for example, title
                                        // Custom shows Custom in the cell.
                                        if (isSourceTypeEditing)
                                        {
                                            provenance.SourceTypeExpression = expInfo;
                                            provenance.SourceTypeValueSource = PropertyValueSourceType.IsExpression;
                                            provenance.SourceType = expInfo.Title;
                                            provenance.HasSourceTypeExpressionError = false;
                                        }
                                        else if (isSourceEditing)
                                        {
                                            provenance.SourceExpression = expInfo;
                                            provenance.SourceValueSource = PropertyValueSourceType.IsExpression;
                                            provenance.Source = expInfo.Title;
                                            provenance.HasSourceExpressionError = false;
                                        }
                                        else if (isSourceNameEditing)
                                        {
                                            provenance.SourceNameExpression = expInfo;
                                            provenance.SourceNameValueSource = PropertyValueSourceType.IsExpression;
                                            provenance.SourceName = expInfo.Title;
                                            provenance.HasSourceNameExpressionError = false;
                                        }
                                        else if (isCommentEditing)
                                        {
                                            provenance.CommentExpression = expInfo;
                                            provenance.CommentValueSource = PropertyValueSourceType.IsExpression;
                                            provenance.Comment = expInfo.Title;
                                            provenance.HasCommentExpressionError = false;
                                        }
                                    }
                                    if (customProvenanceProperty != null)
                                    {
                                        // A custom provenance property keeps a single value slot.
                                        // The expression replaces it, and the title becomes the
                                        // shown Value.
                                        customProvenanceProperty.ValueExpression = expInfo;
                                        customProvenanceProperty.ValueValueSource = PropertyValueSourceType.IsExpression;
                                        customProvenanceProperty.Value = expInfo.Title;
                                        customProvenanceProperty.HasExpressionError = false;
                                    }
                                    if (typeProperty != null)
                                    {
                                        // The type's Name is overwritten with the expression
                                        // title, so the name shown for the type is the title
                                        // rather than a column or typed name.
                                        typeProperty.NameExpression = expInfo;
                                        typeProperty.NameValueSource = PropertyValueSourceType.IsExpression;
                                        typeProperty.Name = expInfo.Title;
                                        typeProperty.HasExpressionError = false;
                                    }
                                }
                            }

                            // Update stored values if edit string mode was on.
                            if (property != null)
                            {
                                // This reset runs after cancel as well as accept, ending any edit
                                // mode the row was in. Type properties have no edit flag to clear
                                // here.
                                property.IsColumnEditing = false;
                            }
                            if (provenance != null)
                            {
                                // Only the provenance edit flag recorded before the dialog is
                                // cleared. Any other field flag that was set stays set.
                                if (isSourceTypeEditing)
                                {
                                    provenance.IsSourceTypeEditing = false;
                                }
                                else if (isSourceEditing)
                                {
                                    provenance.IsSourceEditing = false;
                                }
                                else if (isSourceNameEditing)
                                {
                                    provenance.IsSourceNameEditing = false;
                                }
                                else if (isCommentEditing)
                                {
                                    provenance.IsCommentEditing = false;
                                }
                            }
                            if (customProvenanceProperty != null)
                            {
                                customProvenanceProperty.IsValueEditing = false;
                            }
                            // Validate page navigation and badges.
                            ValidatePageNavigation();
                            // Navigation is recomputed first, then row errors, because the edited
                            // value can change both the page enablement and the badges.
                            ValidatePageErrors();
                        }
                        return;
                    },
                    () => _sourceTableDefinition != null);
                }
                return _openExpressionBuilderCommand;
            }
        }
        public ICommand OpenTypeLookupCommand
        {
            get
            {
                if (_openTypeLookupCommand == null)
                {
                    // This handler is synchronous and uses the same test-mode guard and the same
                    // can-execute rule as the expression builder command.
                    _openTypeLookupCommand = new RelayCommand((p) =>
                    {
                        if (FrameworkApplication.TestMode)
                        {
                            return;
                        }

                        // Get entity details
                        var entityViewModel = p as EntityInfoModel;
                        // Any parameter that is not an EntityInfoModel does nothing, and no
                        // validation runs.
                        if (entityViewModel != null)
                        {
                            // Create ViewModel to manage data and commands
                            TypeLookupViewModel viewModel = new TypeLookupViewModel(entityViewModel, _entityTypeModels, _oidPropertyInfo, _associatedKnowledgeGraph.InvestigationCimPath,
                                _sourceTableDefinition.CatalogPath, _reservedSystemPropertyNames.ToList(), _allowedSystemProperties, _nonSpatialColumns.Select(ac => ac.OriginalName).ToList());

                            //Open dialog
                            DialogManager.ShowDialog(viewModel);
                            if (viewModel.DialogResult != null)
                            {
                                if (viewModel.DialogResult.Value == true)
                                {
                                    // Update the source control
                                    ConfigureMultipleTypeLookup(entityViewModel, viewModel.MultipleTypeLookup, false, true);

                                    // The change flag is set only when the dialog reports changes.
                                    // It is written through the backing field, not through the
                                    // HasProcessChanges property that the apply-mappings command
                                    // sets.
                                    if (viewModel.HasChanges)
                                    {
                                        _hasProcessChanges = true;
                                    }
                                }
                            }
                            // Validate page navigation and badges.
                            ValidatePageNavigation();
                            ValidatePageErrors();
                        }
                        return;
                    },
                    () => _sourceTableDefinition != null);
                }
                return _openTypeLookupCommand;
            }
        }

        public ICommand SaveDataLoadingConfigurationAsCurrentCommand
        {
            get
            {
                if (_saveDataLoadingConfigurationAsCurrentCommand == null)
                {
                    _saveDataLoadingConfigurationAsCurrentCommand = new RelayCommand(async () =>
                    {
                        // The save is awaited inside the handler. The button's enabled state comes
                        // only from the _canSaveDataLoadingConfigurationAsCurrent field, which the
                        // predicate reads each time it is queried.
                        await SaveDataLoadingConfigurationAsCurrent();
                    }, () =>
                    {
                        return _canSaveDataLoadingConfigurationAsCurrent;
                    });
                }
                return _saveDataLoadingConfigurationAsCurrentCommand;
            }
        }
        public ICommand SaveDataLoadingConfigurationAsNewCommand
        {
            get
            {
                if (_saveDataLoadingConfigurationAsNewCommand == null)
                {
                    // The method group is passed as the action directly. Enablement follows the
                    // _canSaveDataLoadingConfigurationAsNew field.
                    _saveDataLoadingConfigurationAsNewCommand = new RelayCommand(SaveDataLoadingConfigurationAsNew, () =>
                    {
                        return _canSaveDataLoadingConfigurationAsNew;
                    });
                }
                return _saveDataLoadingConfigurationAsNewCommand;
            }
        }
        public ICommand ApplyColumnMappingsCommand
        {
            get
            {
                if (_applyColumnMappingsCommand == null)
                {
                    _applyColumnMappingsCommand = new RelayCommand(async () =>
                    {
                        // Mappings that are valid and not yet applied are processed one at a time,
                        // each awaited before the next starts. Each is marked mapped after its
                        // mapping finishes, so running the command again skips it.
                        foreach (var columnMapping in _columnMappings.Where(uc => uc.HasValidMapping && !uc.IsMapped))
                        {
                            await PerformColumnMappingAsync(columnMapping.SourceColumn, columnMapping.MappedColumn);
                            columnMapping.IsMapped = true;
                        }
                        // After mapping, spatial checks and column usage are refreshed before
                        // navigation and page errors, since those later checks read what the
                        // earlier ones set.
                        ValidateSpatials();
                        ValidateColumnUsage();
                        ValidatePageNavigation();
                        ValidatePageErrors();
                        HasProcessChanges = true;
                        return;
                    },
                    () => { return _columnMappings.Any(uc => uc.HasValidMapping && !uc.IsMapped); });
                }
                return _applyColumnMappingsCommand;
            }
        }
        public ICommand ResetConfigurationCommand
        {
            get
            {
                if (_resetConfigurationCommand == null)
                {
                    _resetConfigurationCommand = new RelayCommand(async () =>
                    {
                        // Passing true re-activates the current load configuration. The command is
                        // enabled only while at least one column mapping is marked as applied.
                        await ActivateLoadConfigurationAsync(true);
                        return;
                    },
                    () => { return _columnMappings.Any(uc => uc.IsMapped); });
                }
                return _resetConfigurationCommand;
            }
        }
        public ICommand SetMissingDataValueToNullCommand
        {
            get
            {
                if (_setMissingDataValueToNullCommand == null)
                {
                    _setMissingDataValueToNullCommand = new RelayCommand((para) =>
                    {
                        try
                        {
                            // Clears the missing-data value of a property row and always ends its
                            // missing-data edit mode. Any other parameter type does nothing.
                            var property = para as PropertyInfoModel;
                            if (property != null)
                            {
                                if (property.MissingDataValue != null)
                                {
                                    property.MissingDataValue = null;
                                }
                                property.IsMissingDataEditing = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are written to the trace and not rethrown, so the UI
                            // command never faults.
                            Trace.WriteLine("Failed set missing data value to null command: " + ex.Message);
                        }
                        return;
                    }, () => { return true; });
                }
                return _setMissingDataValueToNullCommand;
            }
        }
        public ICommand ImportConfigurationsCommand
        {
            get
            {
                if (_importConfigurationsCommand == null)
                {
                    _importConfigurationsCommand = new RelayCommand(async () =>
                    {
                        try
                        {
                            var newConfigName = await ImportConfigurationsAsync();
                            // A name comes back only when exactly one file was imported
                            // successfully. That configuration then becomes the selected one.
                            if (!string.IsNullOrEmpty(newConfigName))
                            {
                                SelectedSourceLoadConfigurationName = newConfigName;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Import errors are traced and swallowed, so the selection stays
                            // unchanged on failure.
                            Trace.WriteLine("Failed import configurations command: " + ex.Message);
                        }
                        return;
                    }, () => { return true; });
                }
                return _importConfigurationsCommand;
            }
        }

        #endregion

        #region Commands Methods

        /// <summary>
        /// Opens a multi-select browse dialog for configuration files. On OK it imports each chosen
        /// file into the associated knowledge graph on QueuedTask. It returns the unique name of
        /// the imported configuration only when exactly one file was selected and added, and an
        /// empty string otherwise, including on cancel.
        /// </summary>
        private async Task<string> ImportConfigurationsAsync()
        {
            var newConfigName = string.Empty;
            List<string> paths = default;
            var bItem = new BrowseEnvironment(KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigFileBrowserFilter)
            {
                Title = Properties.Resources.ImportLoadDataConfiguration,
                OverwritePrompt = true,
                IsMultipleSelect = true,
                SelectedText = string.Empty,
                FileExtension = KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigFileExtension
            };

            // A null or false dialog result skips the import entirely and returns the empty name.
            bool? ok = BrowseDialog.ShowDialog(bItem);
            if (ok.HasValue && ok.Value)
            {
                // The catalog path of each selected item is taken as the file path, in selection
                // order.
                paths = bItem.SelectedItems.Select(si => si?.ItemInfoValue.catalogPath).ToList();
                await QueuedTask.Run(() =>
                {
                    // For each selected file, attempt to import
                    foreach (var path in paths)
                    {
                        var configFromFile = KnowledgeGraphModule.GetCIMKnowledgeGraphDataLoadingConfigurationFromFilePath(path);
                        // A file that yields no configuration is skipped silently, and the
                        // remaining files are still processed.
                        if (configFromFile != null)
                        {
                            // The configuration is named after its file without the extension; for
                            // example, roads plus the configuration extension gives roads.
                            configFromFile.Name = Path.GetFileNameWithoutExtension(path);

                            // Existing names are fetched again for each file, after any earlier
                            // file in the batch has been added. The new name is then made unique
                            // against that list.
                            var graphConfigNames = KnowledgeGraphModule.KGService_GetAllLoadDataConfigNames(Project.Current.ID, _associatedKnowledgeGraph.InvestigationCimPath).ToList();
                            var uniqueName = Utilities.GenerateUniqueName(configFromFile.Name, graphConfigNames);
                            configFromFile.Name = uniqueName;

                            // Only a configuration the service accepts raises the Added event and
                            // can become the returned name.
                            if (KnowledgeGraphModule.KGService_AddLoadDataConfig(Project.Current.ID, _associatedKnowledgeGraph.InvestigationCimPath,
                                XmlUtil.ToXml(configFromFile)))
                            {
                                // The event carries the unique name, so listeners refresh with the
                                // name actually stored.
                                DataLoadingConfigurationChangedEvent.Publish(new DataLoadingConfigurationChangedEventArgs(_associatedKnowledgeGraph.InvestigationCimPath, CRUDOperation.Added, new string[] { uniqueName }));

                                // Activate the newly imported data loading configuration
                                if (paths.Count == 1)
                                {
                                    newConfigName = uniqueName;
                                }
                            }
                        }
                    }
                });
            }
            return newConfigName;
        }

        #endregion

        #region Pages navigation
        /// <summary>
        /// Welcome and settings stay enabled unless an import is running, and entities also needs a
        /// source table name. Relationships, properties, spatials and provenances need no entity in
        /// error plus at least one non-placeholder entity. For example, entities [placeholder,
        /// valid] enable them, while any entity with an error disables them.
        /// </summary>
        private void ValidatePageNavigation()
        {
            _pages[this._welcomePageId].IsEnabled = !this._isImportRunning;
            _pages[this._entitiesPageId].IsEnabled = !this._isImportRunning && !string.IsNullOrEmpty(this._sourceTableName);
            var invalidEntitiesExist = _entities.Any(ent => ent.HasError);
            _pages[this._relationshipsPageId].IsEnabled = !invalidEntitiesExist && !this._isImportRunning && this._entities.Any(ent => !ent.IsPlaceholder && !ent.HasError);
            _pages[this._propertiesPageId].IsEnabled = !invalidEntitiesExist && !this._isImportRunning && this._entities.Any(ent => !ent.IsPlaceholder && !ent.HasError);
            _pages[this._spatialsPageId].IsEnabled = !invalidEntitiesExist && !this._isImportRunning && this._entities.Any(ent => !ent.IsPlaceholder && !ent.HasError);
            // The provenance page entry is read or written only when provenance is supported.
            if (_isProvenanceSupported)
            {
                _pages[this._provenancesPageId].IsEnabled = !invalidEntitiesExist && !this._isImportRunning && this._entities.Any(ent => !ent.IsPlaceholder && !ent.HasError);
            }
            // Because && binds tighter than ||, the review page is enabled whenever an entity has
            // an error, even during an import. Otherwise it needs no running import and a valid
            // non-placeholder entity.
            _pages[this._reviewRunPageId].IsEnabled = invalidEntitiesExist || !this._isImportRunning && this._entities.Any(ent => !ent.IsPlaceholder && !ent.HasError);
            _pages[this._settingsPageId].IsEnabled = !this._isImportRunning;
        }

        /// <summary>
        /// First finishes the page being left, then prepares the page being entered, and finally
        /// re-checks row errors. The source index is recorded and announced so the settings page
        /// can navigate back to it.
        /// </summary>
        private void ValidatePageTransition(int sourcePage, int targetPage)
        {
            this._settingsNavigationSourceIndex = sourcePage;
            this.NotifyPropertyChanged(nameof(SettingsNavigationSource));
            //Get source page model and finish state
            if (sourcePage == this._welcomePageId)
            {
                // Leaving the welcome page resets the working columns to the non-spatial ones.
                _columns.Clear();
                _columns.AddRange(_nonSpatialColumns);
                // The valid-entity list is rebuilt only when a non-placeholder entity exists;
                // otherwise the previous list is kept. Leaving the entities page rebuilds it every
                // time, even when the result is empty.
                if (_entities.Count(ent => !ent.IsPlaceholder) > 0)
                {
                    _validEntities.Clear();
                    _validEntities.AddRange(_entities.Where(ent => !ent.IsPlaceholder));
                }
            }
            else if (sourcePage == this._entitiesPageId)
            {
                _validEntities.Clear();
                _validEntities.AddRange(_entities.Where(ent => !ent.IsPlaceholder));
            }
            else if (sourcePage == this._relationshipsPageId)
            {
                // Clean up empty row
                CleanupEmptyRelationships();

                // Make sure the data grid finish data entry
                var list = CollectionViewSource.GetDefaultView(this._relationships);
                // A row still in edit mode is committed so its typed values reach the model before
                // the next page reads them.
                var editableCollectionView = list as System.ComponentModel.IEditableCollectionView;
                if (editableCollectionView != null)
                {
                    if (editableCollectionView.IsEditingItem == true)
                    {
                        editableCollectionView.CommitEdit();
                    }
                }
            }
            else if (sourcePage == this._propertiesPageId)
            {
                // Clean up empty rows
                CleanupEmptyProperties();

                // Make sure the data grid finish data entry
                var list = CollectionViewSource.GetDefaultView(this._itemProperties);
                var editableCollectionView = list as System.ComponentModel.IEditableCollectionView;
                if (editableCollectionView != null)
                {
                    if (editableCollectionView.IsEditingItem == true)
                    {
                        editableCollectionView.CommitEdit();
                    }
                }
            }
            else if (_isProvenanceSupported && sourcePage == this._provenancesPageId)
            {
            }
            else if (sourcePage == this._reviewRunPageId)
            {
                // The run warning is shown only while the review page is current and is hidden
                // again when leaving it.
                this.ShowToolRunWarningMessage = false;
            }

            //Get target page model and start
            if (targetPage == this._entitiesPageId)
            {
                // Each prepare call runs before its refresh toggle, so the refreshed view reads
                // prepared data. The flag is flipped rather than set to true, so every visit
                // changes the value and bindings react.
                PrepareEntitiesPage();
                this.RefreshEntities = !this._refreshEntities;
            }
            else if (targetPage == this._relationshipsPageId)
            {
                PrepareRelationshipsPage();
                this.RefreshRelationships = !this._refreshRelationships;
            }
            else if (targetPage == this._propertiesPageId)
            {
                PreparePropertiesPage();
                this.RefreshProperties = !this._refreshProperties;
            }
            else if (targetPage == this._spatialsPageId)
            {
                // The spatials page has no prepare step; only its refresh flag is toggled.
                this.RefreshSpatials = !this._refreshSpatials;
            }
            else if (_isProvenanceSupported && targetPage == this._provenancesPageId)
            {
                PrepareProvenancesPage();
                this.RefreshProvenances = !this._refreshProvenances;
            }
            else if (targetPage == this._reviewRunPageId)
            {
                // Show warning message for running the graph import
                this.ShowToolRunWarningMessage = true;
                // The warning is turned on before the review page is prepared.
                PrepareReviewRunPage();
            }

            // Validate page rows errors
            ValidatePageErrors();

        }

        private void ValidatePageDetailsVisibility()
        {
            // Each Show flag is true only when the selected page matches its id. The provenance
            // page also requires provenance support, so it stays hidden when support is off.
            this.ShowWelcomePage = _selectedPage == this._welcomePageId;
            this.ShowEntitiesPage = _selectedPage == this._entitiesPageId;
            this.ShowRelationshipsPage = _selectedPage == this._relationshipsPageId;
            this.ShowPropertiesPage = _selectedPage == this._propertiesPageId;
            this.ShowSpatialsPage = _selectedPage == this._spatialsPageId;
            this.ShowProvenancesPage = _isProvenanceSupported && _selectedPage == this._provenancesPageId;
            this.ShowReviewRunPage = _selectedPage == this._reviewRunPageId;
            this.ShowSettingsPage = _selectedPage == this._settingsPageId;
        }

        #endregion
    }
}
