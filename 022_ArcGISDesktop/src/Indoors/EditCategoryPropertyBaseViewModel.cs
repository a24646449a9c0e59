/*
 * Shared behaviour for the category property editors. It holds the category item and a link to the
 * parent dock pane view model, which keeps the title, validity, dirty and message state. It also
 * has helpers that read a layer's fields. Initialize subscribes to application closing, project
 * closing, active map view and portal events; each one sends the parent pane back to its category
 * list. Dispose removes the same subscriptions. ParentVM must be set before Initialize or the
 * message helpers are called.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  internal class EditCategoryPropertyBaseViewModel : ViewModelBase, IDisposable
  {
    /// <summary>
    /// The category being edited; when it is null, the subclass Initialize methods return early.
    /// </summary>
    protected CategoryBase _categoryItem;

    protected bool _isFeatureServiceLayer;

    /// <summary>
    /// Filled by GetFieldInfos with the layer's OID, numeric, string and date fields; the OID and
    /// display field names below come from the same call.
    /// </summary>
    protected List<FieldNameInfo> _fieldInfos = new List<FieldNameInfo>();

    protected string _oidFieldName = string.Empty;

    protected string _displayFieldName = string.Empty;

    #region Constructor
    /// <summary>
    /// Constructor (hidden)
    /// </summary>
    /// <remarks>Prohibits clients from calling this constructor.</remarks>
    EditCategoryPropertyBaseViewModel()
    {
    }

    public EditCategoryPropertyBaseViewModel(CategoryBase item)
    {
      _categoryItem = item;
    }

    public virtual void Initialize()
    {
      ApplicationClosingEvent.Subscribe(ClearPane, false);
      ProjectClosingEvent.Subscribe(ClearPane, false);
      ActiveMapViewChangedEvent.Subscribe(OnMapChangedAsync, false);
      ActivePortalChangedEvent.Subscribe(OnActivePortalChanged, false);

      // Resets the pane for this editor: a generic unsaved-edits message that subclasses replace,
      // the item name as the subtitle, and a clean state with no message.
      ParentVM.UnsavedEditsMessage = ConfigureCategoriesRes.UnsavedEdits_Generic;
      ParentVM.Subtitle = _categoryItem == null ? string.Empty : _categoryItem.Name;
      ParentVM.IsDirty = false;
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

    #region PropertyBase members

    /// <summary>
    /// Starts at -1 and is set whenever ParentVM is assigned, so the map that was active at that
    /// moment doesn't count as a change.
    /// </summary>
    private int LastActiveMapId { get; set; } = -1;

    internal ConfigureCategoryDockPaneViewModel ParentVM
    {
      get { return _parentVM; }
      set
      {
        base.SetProperty(ref _parentVM, value, () => ParentVM);

        LastActiveMapId = MapUtilities.ActiveMapId;
      }
    }
    private ConfigureCategoryDockPaneViewModel _parentVM;

    public virtual bool ValidateRunnable()
    {
      // By default an editor is never valid or runnable, and ExecuteAsync reports failure.
      ParentVM.IsValid = false;
      ParentVM.IsRunnable = false;
      ClearValidationMessage();

      return ParentVM.IsRunnable;
    }

    public virtual Task<bool> ExecuteAsync()
    {
      return Task.FromResult(false);
    }
    #endregion

    #region Helpers

    internal async Task<bool> GetFieldInfos(string layerUri)
    {
      bool okay = true;

      // All outputs are reset first, so a missing layer or a non-feature layer returns true with
      // empty results instead of keeping an earlier layer's values.
      _fieldInfos = new List<FieldNameInfo>();
      _oidFieldName = string.Empty;
      _displayFieldName = string.Empty;
      _isFeatureServiceLayer = false;

      MapMember mm = MapUtilities.ActiveMap.FindLayer(layerUri);
      FeatureLayer editLayer = mm as FeatureLayer;
      if (editLayer != null)
      {
        await QueuedTask.Run(async () =>
        {
          try
          {
            foreach (ArcGIS.Core.Data.Field thisField in editLayer.GetFeatureClass().Fields())
            {
              // Fields of other types are skipped; if more than one OID field appears, the last
              // one wins.
              if (thisField.FieldType == FieldType.OID |
                thisField.FieldType == FieldType.Integer |
                thisField.FieldType == FieldType.SmallInteger |
                thisField.FieldType == FieldType.Single |
                thisField.FieldType == FieldType.Double |
                thisField.FieldType == FieldType.String |
                thisField.FieldType == FieldType.Date)
              {
                _fieldInfos.Add(
                  new FieldNameInfo()
                  {
                    Name = thisField.Name,
                    Alias = thisField.AliasName,
                    DataType = thisField.FieldType
                  }
                );

                if (thisField.FieldType == FieldType.OID)
                  _oidFieldName = thisField.Name;
              }
            }

            _isFeatureServiceLayer = editLayer.IsFeatureServiceLayer();

            if (!_isFeatureServiceLayer)
            {
              Geodatabase gdb = (Geodatabase)editLayer.GetFeatureClass().GetDatastore();
              if (gdb != null)
              {
                // The display field is read from the layer's CIM definition only for local or
                // remote geodatabases; feature service layers and other data stores leave it
                // empty.
                if (gdb.GetGeodatabaseType() == GeodatabaseType.LocalDatabase || gdb.GetGeodatabaseType() == GeodatabaseType.RemoteDatabase)
                {
                  ICIMBasicFeatureLayer layerDefinition = await ((IInternalLayer)editLayer).QueryCIMDefinitionAsync() as ICIMBasicFeatureLayer;
                  if (layerDefinition != null)
                  {
                    CIMDisplayTable displayTable = layerDefinition.FeatureTable;
                    if (displayTable != null && !string.IsNullOrEmpty(displayTable.DisplayField))
                      _displayFieldName = displayTable.DisplayField;
                  }
                }

                gdb.Dispose();
              }
            }
          }
          catch (Exception e)
          {
            Logger.Error(e);
            // Fields collected before the exception stay in _fieldInfos; only the return value
            // reports the failure.
            okay = false;
          }
        });
      }

      return okay;
    }

    public void ShowValidationMessage(ValidationMessageType messageType, string message)
    {
      // Earlier messages and labels are cleared, so at most one of the error, warning and info
      // labels shows; other message types show the text with no label.
      ClearValidationMessage();
      ParentVM.ValidationMessage = message;

      switch (messageType)
      {
        default:
          break;
        case ValidationMessageType.Error:
          ParentVM.ShowErrorLabel = true;
          break;

        case ValidationMessageType.Warning:
          ParentVM.ShowWarningLabel = true;
          break;

        case ValidationMessageType.Info:
          ParentVM.ShowInfoLabel = true;
          break;
      }
    }

    public void ClearValidationMessage()
    {
      ParentVM.ValidationMessage = string.Empty;
      ParentVM.ShowErrorLabel = false;
      ParentVM.ShowWarningLabel = false;
      ParentVM.ShowInfoLabel = false;
    }
    #endregion

    #region Event Handlers

    /// <summary>
    /// Closing the application or the project sends the pane back to its category list; the
    /// returned task is already complete.
    /// </summary>
    Task ClearPane(object eventArgs)
    {
      if (ParentVM != null)
        ParentVM.ShowConfigureCategoriesView = true;

      return Task.FromResult(0);
    }

    private void OnActivePortalChanged(ActivePortalChangedEventArgs args)
    {
      if (ParentVM != null)
        ParentVM.ShowConfigureCategoriesView = true;
    }

    private void OnMapChangedAsync(ActiveMapViewChangedEventArgs evt)
    {
      try
      {
        // Scene views and null views are ignored. E.g. with LastActiveMapId 3, switching to map 3
        // does nothing, while switching to map 5 stores 5 and returns the pane to its category
        // list.
        if (evt != null && evt.IncomingView != null && evt.IncomingView.Map != null && !evt.IncomingView.Map.IsScene)
        {
          int mapID = MapUtilities.GetMapId(evt.IncomingView.Map);
          if (LastActiveMapId == mapID)
            return;
          LastActiveMapId = mapID;

          if (ParentVM != null)
            ParentVM.ShowConfigureCategoriesView = true;
        }
      }
      catch (Exception exc)
      {
        Logger.Error(exc);
      }
    }

    #endregion
  }
}
