/*
 * Tree node for one reviewer result row: it wraps an IListItem and reads its OBJECTID,
 * LIFECYCLESTATUS and ORIGINTABLE fields by name for display. It listens to the item's
 * PropertyChanged and re-raises a LIFECYCLESTATUS change as a change of Status. GroupName is taken
 * from the status name once, at construction.
 */
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable;

namespace ArcGIS.Desktop.Internal.DataReviewer.UpdateResults
{
    class ReviewerResultViewModel : ReviewerResultsTreeViewItemViewModel
    {
        #region Private Fields

        private IListItem _pagedItem;
        private UpdateResultsTreeViewModel _root = null;
        #endregion

        #region Public Constructors
        /// <summary>
        /// The base receives a null parent, so its tree root is built from parent.Root; Parent is
        /// assigned afterwards.
        /// </summary>
        public ReviewerResultViewModel(LifeCycleStatusGroupsViewModel parent, IListItem pagedItem, bool hasChildren)
          : base(parent.Root, null, hasChildren)
        {
            Parent = parent;
            _root = parent.Root;

            _pagedItem = pagedItem;
            GroupName = StatusName;

            _pagedItem.PropertyChanged += _pagedItem_PropertyChanged;
        }

        public void _pagedItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LIFECYCLESTATUS")
            {
                NotifyPropertyChanged(() => Status);
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// OID is the list item's own ID, read separately from the OBJECTID field below.
        /// </summary>
        public int OID
        {
            get
            {
                return _pagedItem.ID;
            }
        }

        public int OBJECTID
        {
            get
            {
                return _pagedItem.GetValue<int>("OBJECTID");
            }
        }

        public int Status
        {
            get
            {
                return _pagedItem.GetValue<int>("LIFECYCLESTATUS");
            }
        }

        public string StatusName
        {
            get
            {
                var converter = new LifecycleStatusConverter();


                // The converter is asked for a string target type, so the numeric status code
                // comes back as its display name.
                return converter.Convert(_pagedItem.GetValue<int>("LIFECYCLESTATUS"), "".GetType(), null, null).ToString();
            }
        }

        public string DisplayName
        {
            get
            {
                // An ORIGINTABLE of Roads with OBJECTID 42 gives "Roads (ID: 42)".
                return (_pagedItem.GetValue<string>("ORIGINTABLE")).ToString() + " (ID: " + OBJECTID.ToString() + ")";
            }
        }

        public IListItem PagedItem { get { return _pagedItem; } }
        #endregion
    }
}
