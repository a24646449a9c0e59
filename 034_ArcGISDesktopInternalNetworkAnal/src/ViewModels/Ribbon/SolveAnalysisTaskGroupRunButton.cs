using System;
using System.Text;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
  /// <summary>
  /// Ribbon button that runs the solve for the task group. Its icon and tooltip follow whether
  /// ArcGIS Online or a portal is used, and it is enabled only while no solve is in progress.
  /// </summary>
  internal sealed class SolveAnalysisTaskGroupRunButton : Button, IDisposable
  {
    #region Member variables

    private bool _disposed = false;
    private bool _initialized = false;

    private string _baseTooltip = string.Empty;
    private string _prevLargeImageResourceKey = string.Empty;

    #endregion

    #region Public methods

    //
    // Constructors
    //
    private SolveAnalysisTaskGroupRunButton()
      : base()
    {
      // The solve command comes from this view model, and OnClick runs it.
      TaskGroupVM = new NATaskGroupContextSolveTaskTypeViewModel();
    }

    //
    // Destructor
    //
    ~SolveAnalysisTaskGroupRunButton()
    {
      if (!_disposed)
        this.Dispose();
    }

    //
    // IDisposable
    //
    public void Dispose()
    {
      if (!_disposed)
      {
        _disposed = true;

        // Both handlers are attached only in Initialize, so unhook them only if Initialize ran.
        if (_initialized)
        {
          // unhook events that have not been already unhooked
          //
          NetworkAnalysisTransportationModule.NDSourceConnections.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(NDSourceConnections_PropertyChanged);
          NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(AnalysisContext_PropertyChanged);
        }
      }
    }

    #endregion

    #region Event Handlers

    private void AnalysisContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // check to see if this thread has access to change the info.
      //
      // if not we can use the Dispatcher object to post a delegate to the dispatcher
      // object of the owning thread
      //
      if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
      {
        // place this method call on the owner thread which will invoke again we we know we can.
        Application.Current.Dispatcher.Invoke((Action<object, System.ComponentModel.PropertyChangedEventArgs>)AnalysisContext_PropertyChanged, System.Windows.Threading.DispatcherPriority.Normal, sender, e);
        return;
      }

      // Only a change in the service used affects the tooltip and icon.
      switch (e.PropertyName)
      {
        case "UsesAGOL":
        case "UsesPortal":
          RefreshProperties();
          break;
        default:
          break;
      }
    }

    private void NDSourceConnections_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // check to see if this thread has access to change the info.
      //
      // if not we can use the Dispatcher object to post a delegate to the dispatcher
      // object of the owning thread
      //
      if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
      {
        // place this method call on the owner thread which will invoke again we we know we can.
        Application.Current.Dispatcher.Invoke((Action<object, System.ComponentModel.PropertyChangedEventArgs>)NDSourceConnections_PropertyChanged, System.Windows.Threading.DispatcherPriority.Normal, sender, e);
        return;
      }
    }

    protected override void OnUpdate()
    {
      if (!_initialized)
        Initialize();

      // This runs on every update, so the enabled state follows the stage type even without a
      // property change event.
      RefreshProperties();
    }

    protected override async void OnClick()
    {
      // recommended for a framework programmer CanExecute check for null vs. waiting for exception to thrown during execution
      TaskGroupVM.ExecuteNAGPToolAsyncCmd?.Execute(null);
      AnalysisContext.RefreshDirectionsAsync();
    }

    #endregion

    #region Private methods

    internal void Initialize()
    {
      RefreshProperties();

      NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(AnalysisContext_PropertyChanged);
      NetworkAnalysisTransportationModule.NDSourceConnections.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(NDSourceConnections_PropertyChanged);

      _initialized = true;
    }

    private void RefreshProperties()
    {
      var usesAGOL = NetworkAnalysisTransportationModule.AnalysisContext.UsesAGOL;
      var usesPortal = NetworkAnalysisTransportationModule.AnalysisContext.UsesPortal;

      // tooltip
      if (string.IsNullOrEmpty(_baseTooltip))
        _baseTooltip = Tooltip;
      // The tooltip is rebuilt from the first captured tooltip each time, so the credit notice is
      // never added twice.
      var sb = new StringBuilder();
      sb.Append(_baseTooltip);
      // The credit notice follows a blank line and is shown for ArcGIS Online only, not for a
      // portal.
      if (usesAGOL)
      {
        var agolCreditsInfo = Resources.Inform_AGOL_UsesCredits_Solve_NALayer;
        sb.Append(Environment.NewLine);
        sb.Append(Environment.NewLine);
        sb.Append(agolCreditsInfo);
      }
      Tooltip = sb.ToString();

      // largeImage
      var key = SolveAnalysisTaskGroupRunButton.RunAnalysisCategoryTypeImageResourceKey(usesAGOL, usesPortal);
      // The image is reloaded only when the key changes. The empty starting key forces the first
      // load.
      if (string.IsNullOrEmpty(_prevLargeImageResourceKey) || (string.Compare(key, _prevLargeImageResourceKey, StringComparison.Ordinal) != 0))
      {
        _prevLargeImageResourceKey = key;
        LargeImage = NAImageResourceHelper.FindResourceImage(key);
      }

      // enabled
      var naStageType = NetworkAnalysisTransportationModule.NATaskGroupContext.GroupStageType;
      // The button is disabled in any other stage, so a new solve cannot start while one is
      // running.
      Enabled = ((naStageType == NAStageType.None) || (naStageType == NAStageType.Finished));
    }

    private static string RunAnalysisCategoryTypeBaseImageResourceKey(bool usesAGOL, bool usesPortal)
    {
      // ArcGIS Online wins when both flags are set, giving "AGOLServiceRun", "PortalServiceRun" or
      // "GenericRun". The service type is never empty, so the base key is never empty either.
      var naServiceType = usesAGOL || usesPortal ? (usesAGOL ? "AGOLService" : "PortalService") : "Generic";
      var baseKey = (!string.IsNullOrEmpty(naServiceType) ? string.Format("{0}Run", naServiceType) : string.Empty);
      return baseKey;
    }

    /// <summary>
    /// The size defaults to 32 and is turned into a descriptor that becomes part of the resource
    /// key.
    /// </summary>
    internal static string RunAnalysisCategoryTypeImageResourceKey(bool usesAGOL, bool usesPortal, int size = 32)
    {
      var baseKey = RunAnalysisCategoryTypeBaseImageResourceKey(usesAGOL, usesPortal);

      var sizeDesc = NAImageResourceHelper.GetSizeDescriptor(size);
      return NAImageResourceHelper.GetImageResourceKey(baseKey, sizeDesc, string.Empty);
    }

    #endregion

    #region Public properties

    // tool group vm
    public NATaskGroupContextViewModelBase TaskGroupVM { get; private set; }

    #endregion
  }
}
