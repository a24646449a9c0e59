using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using System;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// Base class for ElevationSourceTypePropertyPage and specific elevation source type property page. 
  /// This is internal only since the ElevationSourceTypePropertyPage should be used for all pages specific to an elevation source type.
  /// </summary>
  public class ElevationSourcePropertyPage : Page
  {
    /// <summary>
    /// These are the core properties of the elevation surface layer. And are used by all Elevation Source specific property pages.
    /// See <see cref="ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage.ElevationPropertyManager"/>
    /// </summary>
    protected ElevationPropertyManager _elevationPropertyManager;
    /// <summary>
    /// Backing field for IsInitialized, raised through SetProperty so bindings see the change.
    /// </summary>
    private bool _isInitialized = false;

    /// <summary>
    /// See <see cref="ArcGIS.Desktop.Framework.Contracts.Page"/>
    /// </summary>
    protected override async Task InitializeAsync()
    {
      // A derived page or an internal caller may already have assigned the manager; only otherwise
      // is it taken from the first matching item in Data.
      if (_elevationPropertyManager == null)
      {
        for (int nIndex = 0; nIndex < Data.Length; ++nIndex)
        {
          if (Data[nIndex] is ElevationPropertyManager)
          {
            ElevationPropertyManager = Data[nIndex] as ElevationPropertyManager;
            break;
          }
        }
      }

      // With no manager found the page still becomes enabled, but IsSingleElevationSource reports
      // false and ElevationSource returns null.
      if (_elevationPropertyManager != null)
      {
        await _elevationPropertyManager.InitializeAsync();
      }

      // Enabled only after the manager finishes initializing, so edits cannot start against a
      // half-loaded source list.
      IsEnabled = true;
    }
    /// <summary>
    /// See <see cref="Page"/>
    /// </summary>
    public ElevationSourcePropertyPage()
      : base()
    {
      // Starts disabled until InitializeAsync completes.
      IsEnabled = false;

      IsInitialized = false;
    }

    /// <summary>
    /// Is there a single elevation source per relevant to the page. 
    /// When only one surface is selected on top level page or only one elevation source per selected surface. 
    /// This should always be true for derived type specific elevation source pages.
    /// </summary>
    public bool IsSingleElevationSource
    {
      get
      {
        if (_elevationPropertyManager == null)
          return false;

        // Exactly one source; zero or several both give false.
        return _elevationPropertyManager.ElevationSources.Count() == 1;
      }
    }

    /// <summary>
    /// If there is single elevation source this is not null. Otherwise it will be null always.
    /// </summary>
    public ElevationSource ElevationSource
    {
      get
      {
        if (IsSingleElevationSource)
          return _elevationPropertyManager.ElevationSources[0];

        return null;
      }
    }

    /// <summary>
    /// Whether the elevation source is versioned. Not reported by this page, so always null.
    /// </summary>
    public bool? IsVersioned
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// This is the common source provider between the top most surface selected and the all are mutually exclusive
    /// </summary>
    public ElevationPropertyManager ElevationPropertyManager
    {
      get { return _elevationPropertyManager; }
      protected set { _elevationPropertyManager = value; }
    }

    /// <summary>
    /// See <see cref="ArcGIS.Desktop.Framework.Contracts.Page"/>
    /// </summary>
    protected override void Uninitialize()
    {
      base.Uninitialize();

      if (IsSelected && _elevationPropertyManager != null)
      {
        // Remembers the selected page so the sheet can reopen on it; this assumes the manager is
        // still set when a page is selected.
        _elevationPropertyManager.LastSelectedPageId = ID;
      }

      // Released so a later InitializeAsync searches Data again rather than reusing a stale
      // manager.
      _elevationPropertyManager = null;
    }

    /// <summary>
    /// When we edit the source the source definition is modified.
    /// When a new source is selected then we know that the source is modified.
    /// If a new source is set we set this to be true
    /// </summary>
    public bool SourceDefinitionModified
    {
      // Delegates to the manager and throws if it has not been set or was cleared by Uninitialize.
      get { return _elevationPropertyManager.SourceDefinitionModified; }
      set { _elevationPropertyManager.SourceDefinitionModified = value; }
    }

    /// <summary>
    /// We set NotifyPropertyChanged of Initialize so the property is it is initialized.
    /// </summary>
    public bool IsInitialized
    {
      get { return _isInitialized; }
      set
      {
        SetProperty(ref _isInitialized, value, () => IsInitialized);
      }
    }
  }
}
