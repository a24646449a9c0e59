/*
 * Tree node for one lifecycle status group: it stores its label as GroupName, has no parent node
 * and loads its children lazily.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer.UpdateResults
{
    class LifeCycleStatusGroupsViewModel : ReviewerResultsTreeViewItemViewModel
    {
        #region Public Constructors

        public LifeCycleStatusGroupsViewModel(UpdateResultsTreeViewModel root, string strGroupName)
          : base(root, null, true)
        {
            GroupName = strGroupName;
        }
        #endregion
    }
}
