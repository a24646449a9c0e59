/*
 * Backs the dialog where the user chooses how the current project's thumbnail is produced:
 * manually, or automatically from the active view or from a chosen map. The constructor reads the
 * project's stored thumbnail options synchronously, copies the method, source and map URI into
 * fields, and lists the project's map items sorted by name. Init must run after the view is bound,
 * because it selects the stored map in the default collection view of Maps, whose current item the
 * map picker shares. The OK command reads that current item back, writes a new options object to
 * the project, publishes a change event, marks the project dirty and closes the dialog through
 * DialogResult.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.Data;

using ArcGIS.Desktop.Internal.Framework;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.IO;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Core
{
  internal class ProjectThumbnailOptionsViewModel : Desktop.Framework.Contracts.ViewModelBase
  {
    /// <summary>
    /// Null until OK runs; setting it to true after saving is what closes the view.
    /// </summary>
    private bool? _dialogResult = null;
    /// <summary>
    /// Map URI from the stored options; Init looks for a map item whose Path equals it, and it
    /// stays empty when the project has no stored options.
    /// </summary>
    private string _specifiedMapFromSettings = string.Empty;
    private ArcGIS.Core.CIM.CIMProjectThumbnailOptions _options = null;
    private ArcGIS.Core.CIM.ProjectThumbnailGenerationMethod _thumbnailGenerationMethod;
    private ArcGIS.Core.CIM.ProjectThumbnailAutomaticGenerationSource _thumbnailGenerationSource;
    private RelayCommand _okCommand;
    private RelayCommand _helpCommand;

    private ArcGIS.Desktop.Internal.Core.IInternalMappingItemInfo _mappingInfo;

    public ProjectThumbnailOptionsViewModel()
    {
      // retrieve current project thumbnail settings
      _options = CoreModule.CurrentProject.GetThumbnailOptionsAsync().Result;
      // With no stored options, method and source keep their enum defaults and a blank options
      // object is used instead.
      if (_options != null)
      {
        _thumbnailGenerationMethod = _options.GenerationMethod;
        _thumbnailGenerationSource = _options.AutomaticGenerationSource;
        _specifiedMapFromSettings = _options.MapURI;
      }
      else
      {
        _options = new ArcGIS.Core.CIM.CIMProjectThumbnailOptions();
      }

      _okCommand = new RelayCommand(() => OKCommandExecute(), () => OKCommandCanExecute(), false);
      _helpCommand = new RelayCommand(() => HelpCommandExecute(), false);

      // get the maps in the current project
      var items = CoreModule.CurrentProject.Items.Where(i => i.TypeID.StartsWith("cim_map_")).OrderBy(i => i.Name);
      // Only items whose TypeID starts with the map prefix are kept, ordered by name; with none,
      // Maps is still an empty collection, so bindings never see null.
      if (items != null && items.Count() > 0)
      {
        this.Maps = new ObservableCollection<Item>(items);
      }
      else
      {
        this.Maps = new ObservableCollection<Item>();
      }

      // Supplies whether a map is active and that map's URI, used after saving when the source is
      // the active view.
      _mappingInfo = ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_mapping") as ArcGIS.Desktop.Internal.Core.IInternalMappingItemInfo;
    }

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value); }
    }

#region Public properties
    public ProjectThumbnailGenerationMethod ThumbnailGenerationMethod
    {
      get { return _thumbnailGenerationMethod; }
      set { SetProperty(ref _thumbnailGenerationMethod, value, () => ThumbnailGenerationMethod); }
    }

    public ProjectThumbnailAutomaticGenerationSource ThumbnailGenerationSource
    {
      get { return _thumbnailGenerationSource; }
      set { SetProperty(ref _thumbnailGenerationSource, value, () => ThumbnailGenerationSource); }
    }

    public RelayCommand OKCommand
    {
      get { return _okCommand; }
    }

    public RelayCommand HelpCommand
    {
      get { return _helpCommand; }
    }

    public ObservableCollection<Item> Maps { get; set; }
#endregion

    /// <summary>
    /// When the stored choice is automatic-from-map with a map URI, this moves the shared view's
    /// current item to the item with that Path; if no item matches, the method is switched to
    /// Manual, so the dialog never opens on automatic-from-map with nothing selected.
    /// </summary>
    public void Init()
    {
      // if the generation method is automatic and the source is from a map
      if (ThumbnailGenerationMethod == ProjectThumbnailGenerationMethod.Automatic &&
          ThumbnailGenerationSource == ProjectThumbnailAutomaticGenerationSource.Map &&
          !string.IsNullOrEmpty(_specifiedMapFromSettings))
      {
        var mapItemCollection = CollectionViewSource.GetDefaultView(Maps);
        if (mapItemCollection != null)
        {
          //set the combo to the specified map
          var map = Maps.SingleOrDefault(m => m.Path == _specifiedMapFromSettings);
          if (map != null)
          {
            mapItemCollection.MoveCurrentTo(map);
            return;
          }

          // specified map not found: fall back to manual
          ThumbnailGenerationMethod = ProjectThumbnailGenerationMethod.Manual;
        }
      }
    }

    private bool OKCommandCanExecute()
    {
      return true;
    }

    /// <summary>
    /// Builds a new options object rather than editing _options, so the saved options carry only
    /// the method, source and map URI set here.
    /// </summary>
    private async void OKCommandExecute()
    {
      // save off to project
      var options = new ArcGIS.Core.CIM.CIMProjectThumbnailOptions();
      options.GenerationMethod = _thumbnailGenerationMethod;
      options.AutomaticGenerationSource = _thumbnailGenerationSource;

      if (this.ThumbnailGenerationMethod == ProjectThumbnailGenerationMethod.Automatic &&
          this.ThumbnailGenerationSource == ProjectThumbnailAutomaticGenerationSource.Map)
      {
        var mapItemCollection = CollectionViewSource.GetDefaultView(Maps);
        if (mapItemCollection != null)
        {
          // The default view's current item is the map the picker shows as selected; with nothing
          // selected, MapURI becomes null rather than empty.
          var mapItem = mapItemCollection.CurrentItem as Desktop.Core.Item;
          var specifiedMap = mapItem?.Path;
          options.MapURI = specifiedMap;
        }
      }
      else
      {
        // clear out any previous specification
        options.MapURI = string.Empty;
      }
      // The pane lookups below run only after this save has completed.
      await CoreModule.CurrentProject.SetThumbnailOptionsAsync(options);

      if (this.ThumbnailGenerationMethod == ProjectThumbnailGenerationMethod.Automatic)
      {
        if (this.ThumbnailGenerationSource == ProjectThumbnailAutomaticGenerationSource.ActiveView)
        {
          // For active-view thumbnails, finds the first pane whose ContentID equals the active
          // map's URI and calls GetViewerID on it; the loop stops at that first match even when
          // the pane is not a map pane view.
          if (_mappingInfo.HasActiveMap)
          {
            // find the pane (i.e. MapViewCore) with the active map URI
            var viewPanes = ArcGIS.Desktop.Framework.FrameworkApplication.Panes;
            foreach (var viewPane in viewPanes)
            {
              if (viewPane.ContentID == _mappingInfo.ActiveMapURI)
              {
                var internalMapPaneViewCore = viewPane as IInternalMapPaneViewCore;
                if (internalMapPaneViewCore == null) break;

                internalMapPaneViewCore.GetViewerID();
                break;
              }
            }
          }
        }
        else if (this.ThumbnailGenerationSource == ProjectThumbnailAutomaticGenerationSource.Map)
        {
          // find the pane (i.e. MapViewCore) with the specified map URI
          var viewPanes = ArcGIS.Desktop.Framework.FrameworkApplication.Panes;
          foreach (var viewPane in viewPanes)
          {
            // Same lookup as the active-view branch, matched against the map URI just saved.
            if (viewPane.ContentID == options.MapURI)
            {
              var internalMapPaneViewCore = viewPane as IInternalMapPaneViewCore;
              if (internalMapPaneViewCore == null) break;
              internalMapPaneViewCore.GetViewerID();
              break;
            }
          }
        }
      }

      // publish event to let app know options changed
      UpdatedThumbnailOptionChangedEvent
        .Publish(new UpdatedThumbnailOptionChangedEventArgs());

      // and flag dirty
      CoreModule.CurrentProject.SetDirty(true);

      //Close the view
      DialogResult = true;
    }

    private void HelpCommandExecute()
    {
      ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic("120003922");
    }
  }
}
