/*
 * Shows and edits the arrangement settings of the selected glossary table elements: the fitting
 * strategy, the minimum font size and five gap values. Query reads each setting from the elements
 * through InitialValue and raises change notifications. Each setter stores the new value, writes
 * it with WriteValue and commits it under the glossary-table operation name. The gap items hold a
 * reference back to this view model and read and commit through it. The gap list is built on the
 * first Query that finds elements, and later queries only refresh it.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class GlossaryTableArrangementPanelVM : GeneralPanelVM
  {
    /// <summary>
    /// These are nullable, and a null value is never written back because both Commit methods
    /// return early on null.
    /// </summary>
    private TableFrameFittingStrategy? _fittingStrategy;
    private double? _minFontSize;

    /// <summary>
    /// This list is filled lazily on the first read of FittingStrategyList.
    /// </summary>
    private ObservableCollection<Tuple<string, TableFrameFittingStrategy>> _fittingStrategyList = new ObservableCollection<Tuple<string, TableFrameFittingStrategy>>();

    /// <summary>
    /// This stays null until a Query finds elements, so Gaps is null before that.
    /// </summary>
    private ObservableCollection<GlossaryTableGapItem> _gaps = null;

    #region Overrides

    internal override void Create()
    {
      base.Create();
    }

    internal override void Dispose()
    {
      base.Dispose();      
    }

    internal override async Task Query()
    {
      // With no elements, nothing is read, the gaps are not built and base.Query is skipped as
      // well.
      if (_elements == null || _elements.Length < 1)
        return;

      this._fittingStrategy = InitialValue<TableFrameFittingStrategy?>("FittingStrategy");
      NotifyPropertyChanged(() => this.FittingStrategy);
      this._minFontSize = InitialValue<double?>("MinFontSize");
      NotifyPropertyChanged(() => this.MinFontSize);

      // Visibility depends on the strategy just read, so it is notified after the strategy.
      NotifyPropertyChanged(() => this.IsMinFontSizeVisible);

      RefreshGaps();

      await base.Query();
    }    

    #endregion

    #region Properties

    public bool IsLicensed
    {
      get { return LicenseUtil.IsTopographicLicensed(); }
    }

    internal override string Caption
    {
      get { return Resources.Arrangement; }
    }    

    public ObservableCollection<Tuple<string, TableFrameFittingStrategy>> FittingStrategyList
    {
      get
      {
        // The list is built once and offers two strategies. IsMinFontSizeVisible also tests
        // AdjustFontSize, which is not in this list.
        if (_fittingStrategyList.Count == 0)
        {
          _fittingStrategyList.Add(new Tuple<string, TableFrameFittingStrategy>(Resources.FittingStrategyAdjustSize, TableFrameFittingStrategy.AdjustColumnsAndSize));
          _fittingStrategyList.Add(new Tuple<string, TableFrameFittingStrategy>(Resources.FittingStrategyAdjustFrame, TableFrameFittingStrategy.AdjustFrame));          
        }

        return _fittingStrategyList;
      }
    }

    public TableFrameFittingStrategy? FittingStrategy
    {
      get { return _fittingStrategy; }
      set
      {
        // A commit happens only when the value actually changed. The commit task is not awaited,
        // so the setter returns before the operation completes.
        if (SetProperty(ref _fittingStrategy, value, () => FittingStrategy))
        {
          CommitFittingStrategy(_fittingStrategy);
          NotifyPropertyChanged(() => this.IsMinFontSizeVisible);
        }
      }
    }

    internal async Task CommitFittingStrategy(TableFrameFittingStrategy? fittingStrategy)
    {
      // A null strategy is ignored, so the elements keep their current value.
      if (fittingStrategy == null)
        return;

      WriteValue("FittingStrategy", fittingStrategy.Value);
      await CommitAsync(Resources.OperationUpdateGlossaryTable, false);
    }

    public double? MinFontSize
    {
      get { return _minFontSize; }
      set
      {
        if (SetProperty(ref _minFontSize, value, () => MinFontSize))
        {
          CommitMinFontSize(_minFontSize);
        }
      }
    }

    internal async Task CommitMinFontSize(double? MinFontSize)
    {
      // A null size is ignored, so the elements keep their current value.
      if (MinFontSize == null)
        return;

      WriteValue("MinFontSize", MinFontSize.Value);
      await CommitAsync(Resources.OperationUpdateGlossaryTable, false);
    }        

    public bool IsMinFontSizeVisible
    {
      get
      {
        // This is true for AdjustColumnsAndSize or AdjustFontSize, and false for AdjustFrame or a
        // null strategy.
        return this._fittingStrategy == TableFrameFittingStrategy.AdjustColumnsAndSize
          || this._fittingStrategy == TableFrameFittingStrategy.AdjustFontSize;
      }
    }

    public ObservableCollection<GlossaryTableGapItem> Gaps
    {
      get { return _gaps; }      
    }

    /// <summary>
    /// The first call creates five items, each tied to one gap property name and to this view
    /// model, and then notifies Gaps. Later calls keep the same items and make each one re-read its
    /// value.
    /// </summary>
    private void RefreshGaps()
    {
      if (_gaps == null)
      {
        _gaps = new ObservableCollection<GlossaryTableGapItem>();
        _gaps.Add(new GlossaryTableGapItem(TopographicRes.GlossaryTableTitleGap, TopographicRes.GlossaryTableTitleGapTip, this, "TitleGap"));
        _gaps.Add(new GlossaryTableGapItem(TopographicRes.GlossaryTableHeadingGap, TopographicRes.GlossaryTableHeadingGapTip, this, "HeadingGap"));
        _gaps.Add(new GlossaryTableGapItem(TopographicRes.GlossaryTableRowGap, TopographicRes.GlossaryTableRowGapTip, this, "RowGap"));
        _gaps.Add(new GlossaryTableGapItem(TopographicRes.GlossaryTableHorizontalTextGap, TopographicRes.GlossaryTableHorizontalTextGapTip, this, "HorizontalTextGap"));
        _gaps.Add(new GlossaryTableGapItem(TopographicRes.GlossaryTableVerticalTextGap, TopographicRes.GlossaryTableVerticalTextGapTip, this, "VerticalTextGap"));
        NotifyPropertyChanged(() => this.Gaps);
      }
      else
      {
        foreach (GlossaryTableGapItem gapItem in _gaps)
          gapItem.RefreshGap();
      }
    }
    #endregion
  }
}
