/*
 * Two property pages for a knowledge graph investigation. The display page reads the display
 * expression stored for the selected entity or relationship type. It fills a field picker with
 * that type's non-geometry properties and lets the user choose one property or build an Arcade
 * expression; commit writes the result back to the type info. The general page edits and validates
 * the investigation name and renames the investigation on commit when the name changed. Both pages
 * bind to the KnowledgeGraphViewVM shown in the active contents dock pane and run CIM and
 * data-model work inside QueuedTask.Run.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using quaraRel;
using MimeTypes;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows.Input;
using Path = System.IO.Path;
using ArcGIS.Core.Geometry;
using RelayCommand = ArcGIS.Desktop.Framework.RelayCommand;
using ArcGIS.Desktop.Framework;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// _valueExpressionInfo is the single pending display expression. Picker selections and the
    /// expression builder both overwrite it, and CommitAsync serializes whatever it holds; when it
    /// is null, nothing is written.
    /// </summary>
    internal class InvestigationPropertiesDisplayPageViewModel : BasePropertyPageViewModel
    {
        private KnowledgeGraphViewVM _kgvm;
        private List<IGraphProperty> _properties = null;

        private ArcGIS.Core.CIM.CIMExpressionInfo _valueExpressionInfo = null;
        private ArcGIS.Desktop.Mapping.FieldDescription[] _fields;
        private ArcGIS.Desktop.Internal.Mapping.CommonControls.FieldsPickerProperties _fieldPickerProps;
        private ICommand _showExpressionBuilderCmd;

        /// <summary>
        /// The field types the picker may show. Geometry, blob and raster are not in this list,
        /// which matches the geometry properties being filtered out of _properties during
        /// initialization.
        /// </summary>
        private List<ArcGIS.Core.CIM.esriFieldType> _allowedFieldTypes = new List<ArcGIS.Core.CIM.esriFieldType>()
        {
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString,
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDate,
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble,
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger,
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeOID,
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSingle,
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSmallInteger,
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGlobalID,
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeXML,
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGUID,
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeBigInteger,
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDateOnly,
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeTimeOnly,
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeTimestampOffset
        };
        /// <summary>
        /// Every picker this page creates receives this same list instance, and each assignment of
        /// it is made under this lock.
        /// </summary>
        private object _allowedFieldTypesLock = new object();

        /// <summary>
        /// On finalization the page marks itself invalid and disabled and drops its references to
        /// the view model and the cached property data.
        /// </summary>
        ~InvestigationPropertiesDisplayPageViewModel()
        {
            IsValid = false;
            IsEnabled = false;
            _kgvm = null;
            _properties = null;
            _valueExpressionInfo = null;
            _fields = null;
        }

        /// <summary>
        /// If the active window is not a contents dock pane showing a knowledge graph view, the
        /// method returns before IsValid and IsEnabled are set. Otherwise it loads the first
        /// selected type's info and properties, derives the expression to show, and builds the
        /// picker from them.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            KnowledgeGraphViewVM kgvm;

            if (FrameworkApplication.ActiveWindow is not ContentsDockPaneViewModel dockpane ||
                dockpane?.Contents?.ContentsViewModel is not KnowledgeGraphViewVM)
                return;
            kgvm = dockpane.Contents.ContentsViewModel as KnowledgeGraphViewVM;

            _kgvm = kgvm;
            IsValid = true;
            IsEnabled = true;

            // Only the first selected table-of-contents item is used. With no selection,
            // _properties stays null and no picker is built.
            var selectedType = _kgvm.SelectedItemInTOC.FirstOrDefault();
            if (selectedType == null)
                return;

            // _properties is set to an empty list here so that, if the type lookup below fails,
            // ShowExpressionBuilder finds an empty list rather than stale data.
            _properties = [];
            bool isNew = false;
            ArcGIS.Core.CIM.CIMKnowledgeGraphInvestigationTypeInfo KGEntityOrRelTypeInfo = null;

            // The out variables are captured by the lambda, filled on the queued thread, and read
            // after the await.
            await QueuedTask.Run(() =>
            {
                Utilities.GetTypeInfo(_kgvm.InvestigationCimPath, selectedType.DisplayName, out isNew, out KGEntityOrRelTypeInfo);
            });

            if (KGEntityOrRelTypeInfo == null)
                return;
            if (selectedType.Dataset == KnowledgeGraphItemType.Entity)
            {
                _properties = await QueuedTask.Run(() => DataModelHelper.GetEntityPropertiesNameAndType(selectedType.DisplayName, kgvm.DataConnection, false));

                // Geometry properties are removed, so they appear neither in the picker nor in the
                // expression builder's field list.
                _properties = [.. _properties.Where(x => x.Type != quaraRel.esriFieldType.esriFieldTypeGeometry)];
            }
            else if (selectedType.Dataset == KnowledgeGraphItemType.Relationship)
            {
                _properties = await QueuedTask.Run(() => DataModelHelper.GetRelationshipPropertiesNameAndType(selectedType.DisplayName, kgvm.DataConnection));

                _properties = [.. _properties.Where(x => x.Type != quaraRel.esriFieldType.esriFieldTypeGeometry)];
            }

            string propertyToSelect = null;
            bool hasAdditionalValues = false;
            // With no stored expression, the data model's display property is wrapped as a simple
            // expression; for example, property "Name" becomes "$feature.Name".
            if (KGEntityOrRelTypeInfo.DisplayExpressionInfo == null)
            {
                if (selectedType.Dataset == KnowledgeGraphItemType.Entity)
                {
                    propertyToSelect = await DataModelHelper.GetEntityDisplayPropertyAsync(_kgvm.DataConnection, selectedType.DisplayName);
                }
                else if (selectedType.Dataset == KnowledgeGraphItemType.Relationship)
                {
                    propertyToSelect = await DataModelHelper.GetRelationshipDisplayPropertyAsync(_kgvm.DataConnection, selectedType.DisplayName);
                }
                SetExpressionForSimpleProperty(propertyToSelect);
            }
            else
            {
                _valueExpressionInfo = KGEntityOrRelTypeInfo.DisplayExpressionInfo;
                // If the stored expression is recognised as a single-property expression, that
                // property is selected. Otherwise the expression's title is added as an extra
                // picker entry and selected.
                if (Utilities.TryGetSimplePropertyExpression(KGEntityOrRelTypeInfo.DisplayExpressionInfo.Expression, out string displayName))
                    propertyToSelect = displayName;
                else
                {
                    hasAdditionalValues = true;
                    propertyToSelect = _valueExpressionInfo.Title;
                }
            }

            // One FieldDescription is built per remaining property, in the same order as
            // _properties.
            _fields = new ArcGIS.Desktop.Mapping.FieldDescription[_properties.Count];
            for (int i = 0; i < _properties.Count; ++i)
            {
                var prop = _properties[i];
                // The name is the CIM description's field name (the property's name).
                _fields[i] = new ArcGIS.Desktop.Mapping.FieldDescription(CIMFieldDescription.GetDefaultDescription(Utilities.GetDatabaseField(prop)),
                    Utilities.ConvertGeodatabaseTypeToDataFieldType(prop.Type))
                {
                    Alias = prop.AliasName,
                    IsVisible = true,
                };
            }
            // A null title becomes an empty string, so a complex expression still has an entry the
            // picker can select.
            var fieldPickerProperties = new Mapping.CommonControls.FieldsPickerProperties(_fields)
            {
                AdditionalValues = hasAdditionalValues ? [KGEntityOrRelTypeInfo.DisplayExpressionInfo.Title ?? ""] : null,
                SelectedFieldName = propertyToSelect
            };
            // SelectedFieldName was set in the initializer before this assignment attaches the
            // PropertyChanged handler. The initial selection therefore does not replace the
            // expression or mark the page modified.
            FieldPickerProps = fieldPickerProperties;
            lock (_allowedFieldTypesLock)
            {
                FieldPickerProps.FieldTypesToDisplay = _allowedFieldTypes;
            }
        }

        /// <summary>
        /// The type info is read again rather than reused from initialization, because the update
        /// needs the current isNew flag. Failures are logged with Trace and are not rethrown, so
        /// the page closes without reporting an error.
        /// </summary>
        protected override async Task CommitAsync()
        {
            try
            {
                var selectedType = _kgvm.SelectedItemInTOC.FirstOrDefault();
                if (selectedType == null)
                    return;

                var isNew = false;
                ArcGIS.Core.CIM.CIMKnowledgeGraphInvestigationTypeInfo KGEntityOrRelTypeInfo = null;
                await QueuedTask.Run(() =>
                {
                    Utilities.GetTypeInfo(_kgvm.InvestigationCimPath, selectedType.DisplayName, out isNew, out KGEntityOrRelTypeInfo);
                });
                if (KGEntityOrRelTypeInfo == null)
                    return;

                if (_valueExpressionInfo == null)
                    return;
                await QueuedTask.Run(() =>
                {
                    // The pending expression is stored as the serialized CIM XML of the expression
                    // info.
                    Utilities.UpdateOrCreateDisplayExpressionInTypeInfo(_kgvm.InvestigationCimPath, selectedType.DisplayName, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(_valueExpressionInfo),
                        isNew, KGEntityOrRelTypeInfo);
                });
            }
            catch (Exception e)
            {
                Trace.TraceError("Setting display expression failed - " + e.Message);
            }
        }

        public Mapping.CommonControls.FieldsPickerProperties FieldPickerProps
        {

            get => _fieldPickerProps;
            // The handler is moved from the old picker object to the new one, so only the current
            // picker's selection changes update the expression.
            set
            {
                if (FieldPickerProps != null)
                    FieldPickerProps.PropertyChanged -= FieldPickerProps_PropertyChanged;
                if (SetProperty(ref _fieldPickerProps, value))
                {
                    if (FieldPickerProps != null)
                        FieldPickerProps.PropertyChanged += FieldPickerProps_PropertyChanged;
                }
            }
        }

        public ICommand ShowExpressionBuilderCmd
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                _showExpressionBuilderCmd ??= new RelayCommand(() =>
                {
                    ShowExpressionBuilder();
                }, true);
                return _showExpressionBuilderCmd;
            }
        }

        /// <summary>
        /// A null title marks expressions that only reference one property. The display-load code
        /// treats an expression with a title as a complex one and shows that title in the picker.
        /// </summary>
        private void SetExpressionForSimpleProperty(string displayFieldName)
        {
            _valueExpressionInfo = new CIMExpressionInfo()
            {
                Expression = "$feature." + displayFieldName,
                Title = null
            };
        }

        private void ShowExpressionBuilder()
        {
            // Returns true only when a pending expression exists and both its expression text and
            // title match the builder's result, ignoring case. A match means the dialog made no
            // change.
            bool IsDisplayExpressionNotEdited(CIMExpressionInfo tempValueExpressionInfo)
            {
                return _valueExpressionInfo != null
                    && string.Equals(_valueExpressionInfo.Expression, tempValueExpressionInfo.Expression, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(_valueExpressionInfo.Title, tempValueExpressionInfo.Title, StringComparison.OrdinalIgnoreCase);
            };
            // The builder starts from the current expression and title and offers only the Arcade
            // engine.
            Mapping.Controls.TextExpressionBuilder.BasicExpressionViewModel vm =
                new(
                    _kgvm.DataConnection,
                    _valueExpressionInfo?.Expression,
                    _valueExpressionInfo?.Title,
                    [LabelExpressionEngine.Arcade],
                    LabelExpressionEngine.Arcade)
                {
                    ExpressionType = ServiceContracts.ExpressionType.Basic
                };

            // Builder fields come from _properties with their types converted to CIM types. With
            // no properties, an empty Fields object is passed.
            var fields = new ArcGIS.Core.Internal.CIM.Fields();
            if (_properties != null && _properties.Any())
            {
                var fieldArray = new ArcGIS.Core.Internal.CIM.Field[_properties.Count];
                for (int i = 0; i < _properties.Count; ++i)
                {
                    fieldArray[i] = new ArcGIS.Core.Internal.CIM.Field()
                    {
                        Name = _properties[i].Name,
                        AliasName = _properties[i].AliasName,
                        Type = Utilities.ConvertGeodatabaseTypeToCimType(_properties[i].Type),
                    };
                }
                fields.FieldArray = fieldArray;
            }

            vm.Fields = fields;
            var popup = new Mapping.Controls.TextExpressionBuilder.ExpressionBuilderPopupViewModel(vm);
            DialogManager.ShowDialog(popup);
            // A dialog closed without a result leaves the page unchanged.
            if (!popup.DialogResult.HasValue) //For Escape key and Cross Button
                return;

            CIMExpressionInfo expressionInfo = new()
            {
                Expression = vm.Expression,
                Title = vm.Title
            };

            // Single-property result: the matching property is selected in the picker, any extra
            // expression entry is removed, and the expression is rebuilt as "$feature.<name>".
            if (Utilities.TryGetSimplePropertyExpression(vm.Expression, out string displayName))
            {
                if (IsDisplayExpressionNotEdited(expressionInfo))
                    return;

                IsModified = true;
                // Changing the selection can raise PropertyChanged. Its handler performs the same
                // picker reset and expression update as the steps below, so the final state is the
                // same either way.
                FieldPickerProps?.SelectedFieldName = displayName;
                if (!string.IsNullOrEmpty(_valueExpressionInfo?.Expression))
                {
                    ResetAdditionalDisplayValue(FieldPickerProps);
                }
                SetExpressionForSimpleProperty(displayName);
                IsModified = true;
            }
            else
            {
                // Complex result: the expression is kept as written, and its title becomes the
                // picker's extra, selected entry.
                if (IsDisplayExpressionNotEdited(expressionInfo))
                    return;

                IsModified = true;
                _valueExpressionInfo = expressionInfo;

                var fieldPickerProperties = new ArcGIS.Desktop.Internal.Mapping.CommonControls.FieldsPickerProperties(_fields)
                {
                    UseFieldAliases = true,
                    AdditionalValues = [_valueExpressionInfo.Title],
                };
                lock (_allowedFieldTypesLock)
                {
                    fieldPickerProperties.FieldTypesToDisplay = _allowedFieldTypes;
                }
                // The selection is set before the picker is assigned to FieldPickerProps. The
                // handler is therefore not yet attached and cannot overwrite the complex
                // expression with a simple one.
                fieldPickerProperties.SelectedFieldName = _valueExpressionInfo.Title;
                FieldPickerProps = fieldPickerProperties;
            }
        }

        /// <summary>
        /// Any user pick in the picker replaces the expression with a single-property one and drops
        /// the extra entry. For example, picking "Name" after a complex expression titled "Full
        /// label" removes "Full label" and sets "$feature.Name".
        /// </summary>
        private void FieldPickerProps_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is not Mapping.CommonControls.FieldsPickerProperties fieldsPickerProperties)
                return;
            if (e.PropertyName == "SelectedFieldName")
            {
                if (!string.IsNullOrEmpty(_valueExpressionInfo?.Expression))
                {
                    ResetAdditionalDisplayValue(fieldsPickerProperties);
                }
                SetExpressionForSimpleProperty(fieldsPickerProperties.SelectedFieldName);
                IsModified = true;
            }
        }
        /// <summary>
        /// Builds a new picker with the same fields and selection but without AdditionalValues,
        /// which removes the complex expression's entry. It then clears the pending expression, and
        /// every caller follows with SetExpressionForSimpleProperty. Setting the selection before
        /// the assignment keeps the handler from firing again.
        /// </summary>
        private void ResetAdditionalDisplayValue(Mapping.CommonControls.FieldsPickerProperties props)
        {
            var fieldPickerProperties = new Mapping.CommonControls.FieldsPickerProperties(_fields)
            {
                UseFieldAliases = true,
            };
            lock (_allowedFieldTypesLock)
            {
                fieldPickerProperties.FieldTypesToDisplay = _allowedFieldTypes;
            }
            fieldPickerProperties.SelectedFieldName = props.SelectedFieldName;
            FieldPickerProps = fieldPickerProperties;
            _valueExpressionInfo = null;
        }
    }

    /// <summary>
    /// Edits the investigation name and renames the investigation on commit.
    /// </summary>
    internal class InvestigationPropertiesGeneralPageViewModel : BasePropertyPageViewModel
    {
        private KnowledgeGraphViewVM _kgvm;
        /// <summary>
        /// Holds the name read at initialization and is used in CommitAsync to detect a change.
        /// </summary>
        private string oldName;

        ~InvestigationPropertiesGeneralPageViewModel()
        {
            IsValid = false;
            IsEnabled = false;
            _kgvm = null;
            oldName = null;
        }

        private string _investigationName;
        public string InvestigationName
        {
            get => _investigationName;
            // Every real change marks the page modified and re-runs validation, including the
            // first assignment made in InitializeAsync.
            set
            {
                if (SetProperty(ref _investigationName, value, nameof(InvestigationName)))
                {
                    IsModified = true;
                    ValidateProperty(nameof(InvestigationName));
                }
            }
        }
        /// <summary>
        /// Completes synchronously. Without a knowledge graph view in the active dock pane, the
        /// page stays not valid and not enabled.
        /// </summary>
        protected override Task InitializeAsync()
        {
            base.InitializeAsync();

            KnowledgeGraphViewVM kgvm;
            if (FrameworkApplication.ActiveWindow is not ContentsDockPaneViewModel dockpane ||
                dockpane?.Contents?.ContentsViewModel is not KnowledgeGraphViewVM)
                return Task.CompletedTask;
            kgvm = dockpane.Contents.ContentsViewModel as KnowledgeGraphViewVM;

            _kgvm = kgvm;
            InvestigationName = _kgvm.InvestigationName;
            oldName = _kgvm.InvestigationName;
            IsValid = true;
            IsEnabled = true;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Only InvestigationName is validated. A null or empty name returns the resource message,
        /// and every other property returns null.
        /// </summary>
        protected override string ValidateProperty(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(InvestigationName):
                    if (string.IsNullOrEmpty(InvestigationName))
                        return Resources.InvestigationNameEmpty;
                    break;
            }

            return null;
        }

        /// <summary>
        /// The project is marked dirty before the name check, so it is marked even when the name
        /// did not change. The rename happens only when a view model is bound and the name differs
        /// by ordinal, case-sensitive comparison. Errors are traced and not rethrown.
        /// </summary>
        protected override async Task CommitAsync()
        {
            try
            {
                ArcGIS.Desktop.Core.Project.Current?.SetDirty(true);
                await QueuedTask.Run(() =>
                {
                    if (_kgvm != null && !String.Equals(oldName, InvestigationName))
                        KnowledgeGraphModule.RenameInvestigation(Project.Current.ID, _kgvm?.InvestigationCimPath, InvestigationName);
                });
            }
            catch (Exception e)
            {
                Trace.TraceError($"RenameInvestigation - " + e.Message);
            }
        }

        #region MVVMHelper methods
        /// <summary>
        /// Exposes the protected commit to callers that bound the view model through
        /// MVVMHelper_InitializeAsync.
        /// </summary>
        internal Task MVVMHelper_CommitAsync()
        {
            return CommitAsync();
        }

        /// <summary>
        /// Sets the same state as InitializeAsync from a supplied view model instead of the active
        /// window. kgvm is dereferenced immediately, so it must not be null.
        /// </summary>
        internal void MVVMHelper_InitializeAsync(KnowledgeGraphViewVM kgvm)
        {
            _kgvm = kgvm;
            InvestigationName = _kgvm.InvestigationName;
            oldName = _kgvm.InvestigationName;
            IsValid = true;
            IsEnabled = true;
        }

#endregion
    }
}
