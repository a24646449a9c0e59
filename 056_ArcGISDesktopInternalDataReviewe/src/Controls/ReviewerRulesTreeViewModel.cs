/*
 * Holds the rule items shown in the tree and raises change notification through SetProperty when
 * RuleItems is replaced.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  class ReviewerRulesTreeViewModel : ViewModelBase
  {
    #region Members
    private ObservableCollection<ReviewerRulesTreeViewItemViewModel> _ruleItems;
    #endregion

    #region Constructor
    public ReviewerRulesTreeViewModel()
    {
    }

    ~ReviewerRulesTreeViewModel()
    {
      // this will be called only if the object got finalized before being disposed.
      Dispose();
    }
    #endregion

    #region IDisposable Members
    /// <summary>
    /// Releases nothing: it only stops the finalizer from running, and the finalizer itself just
    /// calls this method.
    /// </summary>
    public void Dispose()
    {
      GC.SuppressFinalize(this);
    }
    #endregion

    #region Public Properties
    public ObservableCollection<ReviewerRulesTreeViewItemViewModel> RuleItems
    {
      get { return _ruleItems; }
      set { SetProperty(ref _ruleItems, value, () => RuleItems); }
    }
    #endregion
  }
}
