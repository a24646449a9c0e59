/*
 * Holds the text and visibility state of a banner warning that an aggregation went over the
 * configured limit, and exposes commands a view binds to. A caller raises the banner through
 * ShowAggregationBanner, passing the kind of aggregation and a count, which fills both messages.
 * The yes and no commands then run the actions supplied to the constructor, and a third command
 * opens the knowledge graph options sheet. Property setters go through SetProperty so bound views
 * are notified of each change.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.KnowledgeGraph;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class AggregationLimitManager : PropertyChangedBase
  {
    /// <summary>
    /// Either action may be null; the matching command then does nothing when run.
    /// </summary>
    private System.Action _yesCommandAction;
    private System.Action _noCommandAction;

    public AggregationLimitManager(System.Action yesCommand, System.Action noCommand)
    {
      _yesCommandAction = yesCommand;
      _noCommandAction = noCommand;
    }

    string _showAggregationLimitBannerMessage;
    public string ShowAggregationLimitBannerMessage
    {
      get
      {
        return _showAggregationLimitBannerMessage;
      }
      set
      {
        SetProperty(ref _showAggregationLimitBannerMessage, value);
      }
    }

    string _showAggregationLimitBannerLimitsMessage;
    public string ShowAggregationLimitBannerLimitsMessage
    {
      get
      {
        return _showAggregationLimitBannerLimitsMessage;
      }
      set
      {
        SetProperty(ref _showAggregationLimitBannerLimitsMessage, value);
      }
    }

    bool _showAggregationLimitBanner;
    public bool ShowAggregationLimitBanner
    {
      set
      {
        SetProperty(ref _showAggregationLimitBanner, value);
      }
      get
      {
        return _showAggregationLimitBanner;
      }
    }

    /// <summary>
    /// Formats the headline with the current AggregationLimit option and the second line with
    /// totalCount, picking the resource pair by banner type. A type outside the three cases leaves
    /// both messages as they were but still shows the banner. Each call clears WasCancelled, so an
    /// earlier cancellation does not carry over to the new banner.
    /// </summary>
    internal void ShowAggregationBanner(ShowAggregationBannerType showAggregationBannerType, double totalCount)
    {
      switch (showAggregationBannerType)
      {
        case ShowAggregationBannerType.Relationship:
          ShowAggregationLimitBannerMessage = string.Format(Properties.Resources.AggregationWarningMessageRelationship, BackStageOptions.AggregationLimit);
          ShowAggregationLimitBannerLimitsMessage = string.Format(Properties.Resources.AggregationLimitWarningMessageRelationship, totalCount);
          break;
        case ShowAggregationBannerType.Provenance:
          ShowAggregationLimitBannerMessage = string.Format(Properties.Resources.AggregationWarningMessageProvenance, BackStageOptions.AggregationLimit);
          ShowAggregationLimitBannerLimitsMessage = string.Format(Properties.Resources.AggregationLimitWarningMessageProvenance, totalCount);
          break;
        case ShowAggregationBannerType.Document:
          ShowAggregationLimitBannerMessage = string.Format(Properties.Resources.AggregationWarningMessageDocument, BackStageOptions.AggregationLimit);
          ShowAggregationLimitBannerLimitsMessage = string.Format(Properties.Resources.AggregationLimitWarningMessageDocument, totalCount);
          break;
      }
      ShowAggregationLimitBanner = true;
      WasCancelled = false;
    }
       
    ICommand _showAggregationLimitBannerYesCmd;
    public ICommand ShowAggregationLimitBannerYesCmd
    {
      get
      {
        // Created once on first access and reused on later reads, so bindings always get the same
        // instance.
        return _showAggregationLimitBannerYesCmd ??
            (_showAggregationLimitBannerYesCmd = new RelayCommand(
                () => { if (_yesCommandAction != null) _yesCommandAction.Invoke(); }, true));
      }
    }

    ICommand _showAggregationLimitBannerNoCmd;
    public ICommand ShowAggregationLimitBannerNoCmd
    {
      get
      {
        return _showAggregationLimitBannerNoCmd ??
            (_showAggregationLimitBannerNoCmd = new RelayCommand(
                () => { if (_noCommandAction != null) _noCommandAction.Invoke(); }, true));
      }
    }

    ICommand _modifyAggregationLimitCommand;
    public ICommand ModifyAggregationLimitCommand
    {
      get
      {
        return _modifyAggregationLimitCommand ??
            (_modifyAggregationLimitCommand = new RelayCommand(() =>
            {
              // Opens the knowledge graph back-stage options sheet by its ID.
              KnowledgeGraphModule.InternalCoreModule.ShowOptionsSheet(KnowledgeGraphConstants.KnowledgeGraph_BackStagePropertySheetID);
            }, true));
      }
    }
    /// <summary>
    /// Can only be set from within the assembly; ShowAggregationBanner resets it to false.
    /// </summary>
    public bool WasCancelled { get; internal set; }
  }
}
