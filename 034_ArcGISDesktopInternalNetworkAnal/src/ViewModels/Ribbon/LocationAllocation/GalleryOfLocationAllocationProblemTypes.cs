/*
 * Ribbon gallery of location-allocation problem types that shows the solver's current type as the
 * selected item and in the tooltip. The first ribbon update captures the static tooltip, builds
 * the items, selects the current type and subscribes to the analysis context. Uninitialize removes
 * the subscription, so the next update initializes again. Opening the drop-down rebuilds and
 * reselects. A click on a different, known type is written to the solver through
 * AnalysisContext.SetSolverPropertyNotify.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.LocationAllocation
{
  internal sealed class GalleryOfLocationAllocationProblemTypes : Gallery
  {
    #region private constructors

    private GalleryOfLocationAllocationProblemTypes()
    {
      AlwaysFireOnClick = false;
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// The gallery initializes on its first update after construction or after Uninitialize, and it
    /// is always enabled.
    /// </summary>
    protected override void OnUpdate()
    {
      if (!_initialized)
        Initialize();

      // Setup ribbon's enabled
      Enabled = true;
      base.OnUpdate();
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// ??= keeps the tooltip captured the first time. Re-initializing after Uninitialize therefore
    /// does not treat the already extended tooltip as the base, and the current-type header is not
    /// appended twice.
    /// </summary>
    internal void Initialize()
    {
      // Init BaseTooltip w/ StaticTooltip
      BaseTooltip ??= Tooltip ?? string.Empty;

      Refill();
      RefreshProperties();
      NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;

      _initialized = true;
    }

    /// <summary>
    /// Clearing _initialized makes the next OnUpdate subscribe again, and the check stops a second
    /// unsubscribe.
    /// </summary>
    protected override void Uninitialize()
    {
      base.Uninitialize();
      if (_initialized)
      {
        NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
        _initialized = false;
      }
    }

    /// <summary>
    /// Items are rebuilt on each open, so the list and selection reflect the solver at that moment.
    /// </summary>
    protected override void OnDropDownOpened()
    {
      base.OnDropDownOpened();
      Refill();
      RefreshProperties();
    }

    protected override void OnClick(GalleryItem item)
    {
      LocationAllocationProblemTypeGalleryItem __problemTypeGalleryItem = item as LocationAllocationProblemTypeGalleryItem;

      // Click validation
      bool __changed = false;
      // A write needs three things: the item is a problem-type item, its type differs from the
      // solver's current type, and it is not Unknown. Clicking the type already set changes
      // nothing.
      if (__problemTypeGalleryItem != null &&
          NetworkAnalysisTransportationModule.AnalysisContext.NALocationAllocationProperties.ProblemType != __problemTypeGalleryItem.ProblemType &&
          __problemTypeGalleryItem.ProblemType != ServiceContract.NALocationAllocationProblemType.Unknown)
      {
        __changed = true;
      }

      // Bail if no changes
      if (!__changed)
        return;

      // Case: Refresh solver values skip
      if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
        AnalysisContext.SetSolverPropertyNotify(NAPropertyType.LocationAllocation_ProblemType, __problemTypeGalleryItem.ProblemType);
    }

    /// <summary>
    /// Only solver property changes are handled, on the UI thread when not in test mode; schema
    /// changes do not rebuild the gallery here.
    /// </summary>
    private void AnalysisContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.Invoke(new Action<object, System.ComponentModel.PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), DispatcherPriority.Normal, sender, e);
        return;
      }
      // Case: solver Changed
      if (e.PropertyName == nameof(AnalysisContext.NALocationAllocationProperties))
        RefreshProperties();
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Refill does not set a selection; RefreshProperties is called after it to select the current
    /// type.
    /// </summary>
    internal void Refill()
    {
      Clear();

      // Add 
      foreach (GalleryItem __item in System.Enum.GetValues<NALocationAllocationProblemType>().Where(problemType => problemType != NALocationAllocationProblemType.Unknown).Select(ProblemTypeVMFactory))
        Add(__item);
    }

    /// <summary>
    /// The first item whose type equals the solver's type is selected. If none matches, for example
    /// when the solver reports Unknown, nothing is selected and the mixed description is used.
    /// </summary>
    internal void RefreshProperties()
    {
      // Get item from solver's problem type
      NALocationAllocationProblemType __problemType = NetworkAnalysisTransportationModule.AnalysisContext.NALocationAllocationProperties.ProblemType;
      LocationAllocationProblemTypeGalleryItem __commandItem = null;
      foreach (object __item in ItemCollection)
      {
        LocationAllocationProblemTypeGalleryItem __locationAllocationProblemTypeGalleryItem = __item as LocationAllocationProblemTypeGalleryItem;
        if (__locationAllocationProblemTypeGalleryItem != null &&
            __locationAllocationProblemTypeGalleryItem.ProblemType == __problemType)
        {
          __commandItem = __locationAllocationProblemTypeGalleryItem;
          break;
        }
      }
      // Determine description
      string __description = string.Empty;
      if (__commandItem != null)
        __description = NAEnumConverter.LocationAllocationProblemTypeToString(__commandItem.ProblemType);
      else
        __description = CommandsRes.LocationAllocation_ProblemType_Current_Mixed_Description;

      // Calculate dynamic part of tooltip
      string __dynamicTooltip = string.Format(CommandsRes.LocationAllocation_ProblemType_Current_HeaderFormat1Arg, __description);
      // The tooltip is the base text, a blank line, then the formatted header. With base "B" and
      // header "H" it reads "B", an empty line and "H".
      StringBuilder __sb = new StringBuilder();
      // Append Generic
      __sb.Append(BaseTooltip);
      // Append Dynamic Part
      __sb.AppendLine();
      __sb.AppendLine();
      __sb.Append(__dynamicTooltip);

      // Refresh UI from selected item
      SelectedItem = __commandItem;
      Tooltip = __sb.ToString();
    }

    private static GalleryItem ProblemTypeVMFactory(NALocationAllocationProblemType problemType)
    {
      return new LocationAllocationProblemTypeGalleryItem(problemType);
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// This holds the tooltip without the current-type header, captured once in Initialize.
    /// </summary>
    private string BaseTooltip { get; set; }

    #endregion

    #region Private Fields

    private bool _initialized;

    #endregion
  }
}
