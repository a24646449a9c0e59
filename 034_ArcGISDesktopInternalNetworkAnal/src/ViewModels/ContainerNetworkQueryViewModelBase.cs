using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
    /// <summary>
    /// Base class for TreeView items that may hold other items within; for Network Queries:
    ///     Root
    ///     Source Name
    ///     Element Type
    /// </summary>
    public abstract class ContainerNetworkQueryViewModelBase : NetworkQueryViewModelBase
    {
        ObservableCollection<NetworkQueryViewModelBase> _children = new ObservableCollection<NetworkQueryViewModelBase>();
        NotifyCollectionChangedEventHandler _childrenChanged;

        /// <summary>
        /// Descriptive name for this item; often the same as Name, but could be different
        /// for cases such as Root, which may have a Name = "Simple Edges", but a Description = "Find Edges"
        /// </summary>
        public string Description { get; protected set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent of this instance; null if it's the root item</param>
        /// <param name="name">Name</param>
        /// <param name="description">Optional separate descriptive field; if not provided, uses Name</param>
        public ContainerNetworkQueryViewModelBase(NetworkQueryViewModelBase parent, string name, string description = "")
            : base(parent)
        {
            this.Name = name;
            // A null, empty or whitespace description falls back to the name.
            this.Description = (!string.IsNullOrWhiteSpace(description)) ? description : name;

            this._childrenChanged = (sender, e) =>
            {
                // Only Add and Remove refresh counts; Replace, Move and Reset raise no ItemCount
                // change.
                if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove)
                {
                    var nextAncestor = this;
                    do
                    {
                        nextAncestor.NotifyPropertyChanged("ItemCount");

                        // Propagation stops at the root, and also at any parent that is not a
                        // container.
                        if (nextAncestor is RootNetworkQueryViewModel) { break; }
                        nextAncestor = nextAncestor.Parent as ContainerNetworkQueryViewModelBase;
                    }
                    while (nextAncestor != null);
                }
            };
            this._children.CollectionChanged += this._childrenChanged;
        }
        /// <summary>
        /// Builds a parentless item.
        /// </summary>
        public ContainerNetworkQueryViewModelBase(string name, string description) : this(null, name, description) { }

        /// <summary>
        /// Count of all items in this Children collection; note that this is recursive
        /// in terms of asking children that are themselves containers for their counts as well.
        /// 
        /// -1 indicates that there is no defined content for this item, therefore the question is n/a.
        /// </summary>
        public int ItemCount { get { return QueryItemCount(); } }

        /// <summary>
        /// Child items of this instance
        /// </summary>
        public ObservableCollection<NetworkQueryViewModelBase> Children
        {
            get { return this._children; }
            // The change handler moves from the old collection to the one set here.
            set
            {
                if (this._children != null) { this._children.CollectionChanged -= this._childrenChanged; }
                this._children = value;
                if (this._children != null) { this._children.CollectionChanged += this._childrenChanged; }
                NotifyPropertyChanged("Children");
            }
        }

        /// <summary>
        /// Container children add their own recursive counts while leaves count as one; a child
        /// container reporting -1 lowers the total by one.
        /// </summary>
        private int QueryItemCount()
        {
            int count = -1;
            // -1 only when Children has been set to null; an empty collection gives 0.
            if (this.Children != null)
            {
                count = 0;
                foreach (var child in this.Children)
                {
                    if (child is ContainerNetworkQueryViewModelBase)
                    {
                        var as_cnqvmb = child as ContainerNetworkQueryViewModelBase;
                        count += as_cnqvmb.ItemCount;
                    }
                    else
                    {
                        count++;
                    }
                }
            }
            return count;
        }
    }
}
