/*
 * Loads a network diagram's property set from the single selected catalog item and splits it into
 * three bindable name/value lists for a property page. InitializeAsync runs the base
 * initialization and checks for a data connection and exactly one selected item. It then fetches a
 * nested property set and routes its general, statistics and last-update subsets into separate
 * collections. Each collection has its own lock object and binding helper, and its getter enables
 * collection synchronization with the same lock that guards the additions. SourceIsLoaded and
 * SourceStatus report the outcome to the view.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDiagrams
{
  internal class NetworkDiagramPropertiesViewModel : ProjectItemPropertyPage
  {
    #region fields

    /// <summary>
    /// Set from the first selected project item once the selection checks in InitializeAsync pass.
    /// </summary>
    private ArcGIS.Desktop.Core.Item _projectItem = null;

    private ObservableCollection<NameValuePairViewModel> _generalProperties =
        new ObservableCollection<NameValuePairViewModel>();

    /// <summary>
    /// Guards additions to _generalProperties and is the same lock handed to the binding helper, so
    /// both sides of the synchronization agree.
    /// </summary>
    private object _generalLockObj = new object();

    private ObservableCollection<NameValuePairViewModel> _diagramStatisticsProperties =
        new ObservableCollection<NameValuePairViewModel>();

    private object _statisticsLockObj = new object();

    private ObservableCollection<NameValuePairViewModel> _diagramUpdatesProperties =
        new ObservableCollection<NameValuePairViewModel>();
    
    private object _updatesLockObj = new object();

    private bool _sourceIsLoaded;

    /// <summary>
    /// Keeps the loading message until InitializeAsync replaces it on failure; a successful load
    /// leaves it unchanged.
    /// </summary>
    private string _sourceStatus = ArcGIS.Desktop.Internal.Catalog.Properties.Resources.LoadingMessage;

    private CollectionBindingHelper _generalBindingHelper = new CollectionBindingHelper();

    private CollectionBindingHelper _statisticsBindingHelper = new CollectionBindingHelper();
    
    private CollectionBindingHelper _updatesBindingHelper = new CollectionBindingHelper();
    
    #endregion fields

    #region constructor

    public NetworkDiagramPropertiesViewModel()
    {
    }

    ~NetworkDiagramPropertiesViewModel()
    {
    }

    #endregion constructor

    #region properties

    public ObservableCollection<NameValuePairViewModel> GeneralProperties
    {
      get
      {
        // Enables synchronization on every read, so the view's first binding sets it up before the
        // collection is returned.
        _generalBindingHelper.EnableCollectionSynchronization(_generalProperties, _generalLockObj);
        return _generalProperties;
      }
    }

    public ObservableCollection<NameValuePairViewModel> DiagramStatisticsProperties
    {
      get
      {
        _statisticsBindingHelper.EnableCollectionSynchronization(_diagramStatisticsProperties, _statisticsLockObj);
        return _diagramStatisticsProperties;
      }
    }

    public ObservableCollection<NameValuePairViewModel> DiagramUpdatesProperties
    {
      get
      {
        _updatesBindingHelper.EnableCollectionSynchronization(_diagramUpdatesProperties, _updatesLockObj);
        return _diagramUpdatesProperties;
      }
    }

    public bool SourceIsLoaded
    {
      get
      {
        return _sourceIsLoaded;
      }
      set
      {
        SetProperty(ref _sourceIsLoaded, value, () => SourceIsLoaded);
      }
    }

    public string SourceStatus
    {
      get
      {
        return _sourceStatus;
      }
      set
      {
        SetProperty(ref _sourceStatus, value, () => SourceStatus);
      }
    }

    #endregion properties

    #region overrides

    /// <summary>
    /// Initialize the Network diagram properties
    /// </summary>
    protected override async Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();

        // These early returns skip the IsEnabled assignment at the end of the method, leaving the
        // page as the base set it.
        if (!CanShowProperties)
          return;

        if (DataConnection == null)
        {
          PushErrorMessage(Properties.Resources.Error_CannotRetrieveProperties, true, false);
          return;
        }

        // check if the item is a single item and selected
        if (ProjectItemManager == null || !IsSingleProjectItem)
        {
          Trace.WriteLine("--------> NetworkDiagramPropertiesViewModel : Initialize failed, select one item only");
          return;
        }

        if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
        {
          Trace.WriteLine("--------> NetworkDiagramPropertiesViewModel : Initialize failed, nothing is selected");
          return;
        }

        // Index 0 is the single item confirmed by IsSingleProjectItem above.
        _projectItem = ProjectItemManager.ProjectItems[0];
        if (_projectItem == null)
        {
          Trace.WriteLine("--------> NetworkDiagramPropertiesViewModel : Initialize failed, selected item is null");
          return;
        }

        INativePropertySet nativePropertySet;

        try
        {
          nativePropertySet = await ItemInfoHelper.GetDiagramPropertiesFromItemInfoAsync(ProjectItem.ItemInfoValue);
        }
        catch (Exception ex)
        {
          Trace.WriteLine("--------> NetworkDiagramPropertiesViewModel : Initialize failed, exception while retrieving diagram properties: \n" + ex);
          // Rethrowing sends the error to the outer catch, which reports the data source as
          // unavailable.
          throw;
        }

        // A null set means no diagram information, so the page shows the error status instead of
        // empty lists.
        if (nativePropertySet == null)
        {
          SourceStatus = ArcGIS.Desktop.Internal.Catalog.Properties.Resources.Error_DataSourceInfoNotAvailable;
          SourceIsLoaded = false;
          return;
        }

        for (int index = 0; index < nativePropertySet.Count(); index++)
        {
          String key = string.Empty;
          Object value;

          nativePropertySet.GetKeyValue(index, out key, out value);

          // Only nested property sets with a non-empty key are considered; scalar top-level
          // entries are skipped.
          if (!string.IsNullOrEmpty(key) && value != null && value is INativePropertySet)
          {
            ObservableCollection<NameValuePairViewModel> observableCollection = null;
            object lockObject = null;

            // Keys are matched exactly and case-sensitively; any other nested set is skipped by
            // the continue below.
            if (string.Equals(key, "GENERAL_PROPERTIES"))
            {
              observableCollection = _generalProperties;
              lockObject = _generalLockObj;
            }
            else
            {
              if (string.Equals(key, "STATISTICS_PROPERTIES"))
              {
                observableCollection = _diagramStatisticsProperties;
                lockObject = _statisticsLockObj;
              }
              else
              {
                if (string.Equals(key, "LAST_UPDATE_PROPERTIES"))
                {
                  observableCollection = _diagramUpdatesProperties;
                  lockObject = _updatesLockObj;
                }
                else
                {
                  continue;
                }
              }
            }

            INativePropertySet attribute = value as INativePropertySet;
            // Taken because the binding helper was given this same lock, so the view does not read
            // the collection while items are added.
            lock (lockObject)
            {
              for (int attributeIndex = 0; attributeIndex < attribute.Count(); attributeIndex++)
              {
                String attributeKey = string.Empty;
                Object attributeValue;

                attribute.GetKeyValue(attributeIndex, out attributeKey, out attributeValue);

                // An entry is skipped when its key is empty, its value is null, or the value
                // converts to an empty string.
                if (!string.IsNullOrEmpty(attributeKey) && attributeValue != null && !string.IsNullOrEmpty(Convert.ToString(attributeValue)))
                {
                  // Doubles use the "N" format of the current culture, with group separators and
                  // two decimals by default; for example 1234.5 becomes "1,234.50" under en-US.
                  if (attributeValue is Double)
                  {
                    double dbl = Convert.ToDouble(attributeValue);
                    observableCollection.Add(new NameValuePairViewModel(attributeKey, dbl.ToString("N")));
                  }
                  else
                  {
                    observableCollection.Add(new NameValuePairViewModel(attributeKey, Convert.ToString(attributeValue)));
                  }
                }
              }
            }
          }
        }

        // Makes bindings read the getters again, and each read calls
        // EnableCollectionSynchronization again.
        NotifyPropertyChanged(() => GeneralProperties);
        NotifyPropertyChanged(() => DiagramStatisticsProperties);
        NotifyPropertyChanged(() => DiagramUpdatesProperties);
        SourceIsLoaded = true;
      }
      catch (Exception ex)
      {
        // Any exception, including the rethrow above, ends in this failure status; entries already
        // added stay in their collections.
        SourceStatus = ArcGIS.Desktop.Internal.Catalog.Properties.Resources.Error_DataSourceInfoNotAvailable;
        SourceIsLoaded = false;

        Trace.WriteLine("--- NetworkDiagramPropertiesViewModel : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- NetworkDiagramPropertiesViewModel : end ---");
      }

      // Reached only after a full load, a null property set, or a caught exception, not after the
      // early returns in the try block.
      IsEnabled = true;
    }
    #endregion overrides
  }
}
