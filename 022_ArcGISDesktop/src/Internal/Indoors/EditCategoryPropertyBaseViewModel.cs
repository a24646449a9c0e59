/*
 * Base view model for the category property editors. It holds the category being edited and drives
 * a parent dock-pane view model: title, subtitle, dirty, valid and runnable flags, and validation
 * labels. ParentVM must be set before Initialize, validation or the message helpers run, since
 * each dereferences it. Initialize subscribes to application closing, project closing, active-map
 * changes and portal changes, and each of these can send the parent back to its
 * configure-categories view; Dispose removes those subscriptions. GetFieldInfos fills the
 * protected field list, OID name and display field that subclasses read.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Indoors;
using Geodatabase = ArcGIS.Core.Data.Geodatabase;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Indoors
{
    internal class EditCategoryPropertyBaseViewModel : ViewModelBase, IDisposable
    {
        #region Member Variables
        // selected category
        protected CategoryBase _categoryItem = null;
        /// <summary>
        /// Written only by GetFieldInfos, which resets all four values before reading a layer.
        /// </summary>
        protected List<FieldNameInfo> _fieldInfos = new List<FieldNameInfo>();
        protected bool _isFeatureServiceLayer = false;
        protected string _oidFieldName = string.Empty;
        protected string _displayFieldName = string.Empty;

        private ConfigureCategoryDockPaneViewModel _parentVM = null;

        /// <summary>
        /// Starts at -1 and is overwritten when ParentVM is assigned, so a map-view change to the
        /// map that was active when the pane opened is ignored.
        /// </summary>
        private int LastActiveMapId
        {
            get;
            set;
        } = -1;
        #endregion

        #region Constructor
        /// <summary>
        /// Private, so every instance must be created with a category.
        /// </summary>
        private EditCategoryPropertyBaseViewModel() : base()
        {
            ; // hide the parameter-less constructor
        }

        public EditCategoryPropertyBaseViewModel(CategoryBase item) : base()
        {
            _categoryItem = item;
        }

        public virtual void Initialize()
        {
            ApplicationClosingEvent.Subscribe(ClearPane, false);
            ProjectClosingEvent.Subscribe(ClearPane, false);
            ActiveMapViewChangedEvent.Subscribe(OnMapChangedAsync, false);
            ActivePortalChangedEvent.Subscribe(OnActivePortalChanged, false);

            // These defaults are applied first; subclasses call this and then overwrite the title
            // and unsaved-edits text.
            this.ParentVM.UnsavedEditsMessage = ConfigureCategoriesRes.UnsavedEdits_Generic;
            this.ParentVM.Subtitle = _categoryItem == null ? string.Empty : _categoryItem.Name;
            this.ParentVM.IsDirty = false;
            ClearValidationMessage();
        }

        public virtual void Dispose()
        {
            ApplicationClosingEvent.Unsubscribe(ClearPane);
            ProjectClosingEvent.Unsubscribe(ClearPane);
            ActiveMapViewChangedEvent.Unsubscribe(OnMapChangedAsync);
            ActivePortalChangedEvent.Unsubscribe(OnActivePortalChanged);
        }
        #endregion

        /// <summary>
        /// Recording the active map id here gives OnMapChangedAsync its baseline for deciding
        /// whether the map really changed.
        /// </summary>
        internal ConfigureCategoryDockPaneViewModel ParentVM
        {
            get { return _parentVM; }
            set 
            { 
                SetProperty(ref _parentVM, value, () => ParentVM);
                this.LastActiveMapId = MapUtilities.ActiveMapId;
            }
        }

        /// <summary>
        /// The default marks the pane invalid and never runnable. Subclasses replace it with their
        /// own checks.
        /// </summary>
        public virtual bool ValidateRunnable()
        {
            this.ParentVM.IsValid = false;
            this.ParentVM.IsRunnable = false;
            ClearValidationMessage();

            return this.ParentVM.IsRunnable;
        }

        /// <summary>
        /// The default reports failure without doing anything.
        /// </summary>
        public virtual Task<bool> ExecuteAsync()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Returns false when the layer is not in the cache or reading its fields throws. If the
        /// cached entry's layer is null, it returns true with an empty field list and empty names.
        /// Every output is reset first, so a failed call never leaves values from an earlier layer.
        /// </summary>
        internal async Task<bool> GetFieldInfos(string layerUri)
        {
            // getting here OK
            bool foundInfo = true;
            _fieldInfos = new List<FieldNameInfo>();
            _oidFieldName = string.Empty;
            _displayFieldName = string.Empty;
            _isFeatureServiceLayer = false;

            CategoryLayer cl = IndoorsModule.LayersCache.FindCachedLayer(layerUri);
            if (cl == null)
                return false;

            FeatureLayer flayer = cl.Layer;
            // the category layer may have gone away            
            if (flayer != null)
            {
                await QueuedTask.Run(async () =>
                {
                    FeatureClass featureClass = null;
                    try
                    {
                        featureClass = flayer.GetFeatureClass();
                        var fields = featureClass.Fields();
                        foreach (var field in fields)
                        {
                            // Only these seven field types are collected; all others are skipped.
                            // If more than one OID field appears, the last one seen sets
                            // _oidFieldName.
                            if (field.FieldType == FieldType.String ||
                                field.FieldType == FieldType.SmallInteger ||
                                field.FieldType == FieldType.Integer ||
                                field.FieldType == FieldType.Single ||
                                field.FieldType == FieldType.Double ||
                                field.FieldType == FieldType.Date ||
                                field.FieldType == FieldType.OID)
                            {
                                _fieldInfos.Add(
                                    new FieldNameInfo { Name = field.Name, Alias = field.AliasName, DataType = field.FieldType });

                                if (field.FieldType == FieldType.OID)
                                {
                                    _oidFieldName = field.Name;
                                }
                            }
                        }

                        // A display field is read only for layers that are not feature-service
                        // layers and whose geodatabase is local or remote. Otherwise
                        // _displayFieldName stays empty.
                        _isFeatureServiceLayer = flayer.IsFeatureServiceLayer();
                        if (!_isFeatureServiceLayer)
                        {
                            using (var gdb = (Geodatabase)featureClass.GetDatastore())
                            {
                                if (gdb != null)
                                {
                                    if (gdb.GetGeodatabaseType() == GeodatabaseType.LocalDatabase ||
                                        gdb.GetGeodatabaseType() == GeodatabaseType.RemoteDatabase)
                                    {
                                        // The display field comes from the layer's CIM feature
                                        // table and is kept only when non-empty.
                                        var layerDef = await ((IInternalLayer)flayer).QueryCIMDefinitionAsync();
                                        if (layerDef is ICIMBasicFeatureLayer)
                                        {
                                            var flDef = (ICIMBasicFeatureLayer)layerDef;
                                            if (flDef != null)
                                            {
                                                var flTable = flDef.FeatureTable;
                                                if (flTable != null)
                                                {
                                                    if (!string.IsNullOrEmpty(flTable.DisplayField))
                                                    {
                                                        _displayFieldName = flTable.DisplayField;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure while reading the feature class makes the method return
                        // false; the finally block still disposes the feature class.
                        Logger.Error(e);
                        foundInfo = false;
                    }
                    finally
                    {
                        if (featureClass != null)
                            featureClass.Dispose();
                    }
                });
            }
            return foundInfo;
        }

        /// <summary>
        /// Clearing first means at most one of the error, warning or info labels is shown. An
        /// unknown type sets the message text with no label.
        /// </summary>
        public void ShowValidationMessage(ValidationMessageType messageType, string message)
        {
            ClearValidationMessage();
            this.ParentVM.ValidationMessage = message;
            switch (messageType)
            {
                case ValidationMessageType.Error:
                    this.ParentVM.ShowErrorLabel = true;
                    break;
                case ValidationMessageType.Warning:
                    this.ParentVM.ShowWarningLabel = true;
                    break;
                case ValidationMessageType.Info:
                    this.ParentVM.ShowInfoLabel = true;
                    break;
                default:
                    break;
            }
        }

        public void ClearValidationMessage()
        {
            this.ParentVM.ValidationMessage = string.Empty;
            this.ParentVM.ShowErrorLabel = false;
            this.ParentVM.ShowWarningLabel = false;
            this.ParentVM.ShowInfoLabel = false;
        }

        /// <summary>
        /// Closing the application or project sends the parent back to its configure-categories
        /// view. The event needs a Task, so an already-completed one is returned.
        /// </summary>
        private Task ClearPane(object eventArgs)
        {
            if (ParentVM != null)
                this.ParentVM.ShowConfigureCategoriesView = true;

            return Task.FromResult(0);
        }

        private void OnActivePortalChanged(ActivePortalChangedEventArgs args)
        {
            if (ParentVM != null)
                this.ParentVM.ShowConfigureCategoriesView = true;
        }

        /// <summary>
        /// Null views, null maps and scenes are ignored. Example: if LastActiveMapId is 3, an
        /// incoming map with id 3 does nothing, while id 5 stores 5 and switches the parent back to
        /// its configure-categories view. Exceptions are logged and swallowed.
        /// </summary>
        private void OnMapChangedAsync(ActiveMapViewChangedEventArgs evt)
        {
            try
            {
                if (evt == null || evt.IncomingView == null || evt.IncomingView.Map == null || evt.IncomingView.Map.IsScene)
                    return;

                int mapId = MapUtilities.GetMapId(evt.IncomingView.Map);

                if (this.LastActiveMapId == mapId)
                    return;

                this.LastActiveMapId = mapId;

                if (ParentVM != null)
                    this.ParentVM.ShowConfigureCategoriesView = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

    }
}
