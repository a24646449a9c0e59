/*
 * Forms the container layer of the network query tree. Each container holds an observable Children
 * collection and reports ItemCount, the number of non-container descendants summed through nested
 * containers. Adding or removing a child raises ItemCount change notices on this node and on each
 * container ancestor up to the first root. QueryDescendants flattens the subtree into a list
 * supplied by the caller.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource
{
	public abstract class ContainerNetworkQueryViewModelBase : NetworkQueryViewModelBase
	{
		public ContainerNetworkQueryViewModelBase(NetworkQueryViewModelBase parent
		                                        , string                    name
		                                        , string                    description = "") : base(parent)
		{
			Name        = name;
			// An empty or whitespace description falls back to the name, so the description is
			// blank only when the name is.
			Description = !string.IsNullOrWhiteSpace(description) ? description : name;

			// Only Add and Remove start the walk; Replace, Move and Reset (as from Clear) raise no
			// ItemCount notice. The walk stops at the first RootNetworkQueryViewModel even when
			// that root has a Parent, as an adjacency root does, so counts above it are left
			// alone.
			_childrenChanged = (sender, e) =>
			                               {
				                               if (e.Action == NotifyCollectionChangedAction.Add ||
				                                   e.Action == NotifyCollectionChangedAction.Remove)
				                               {
					                               for (var vman = this;
					                                    vman != null;
					                                    vman     = vman.Parent as ContainerNetworkQueryViewModelBase)
					                               {
						                               vman.NotifyPropertyChanged(nameof(ItemCount));
						                               if (vman is RootNetworkQueryViewModel)
						                               {
							                               break;
						                               }
					                               }
				                               }
			                               };
			_children.CollectionChanged += _childrenChanged;
		}
		public ContainerNetworkQueryViewModelBase(string name, string description) : this(null, name, description)
		{
		}

		#region Properties

		public string Description { get; protected set; }
		public int    ItemCount => QueryItemCount();

		private NotifyCollectionChangedEventHandler _childrenChanged;
		private ObservableCollection<NetworkQueryViewModelBase> _children = new ObservableCollection<NetworkQueryViewModelBase>();
		public ObservableCollection<NetworkQueryViewModelBase> Children
		{
			get => _children;
			set
			{
				// Replacing the collection moves the CollectionChanged handler to the new collection.
				if (_children != null)
					_children.CollectionChanged -= _childrenChanged;
				_children = value;
				if (_children != null)
					_children.CollectionChanged += _childrenChanged;
				NotifyPropertyChanged(nameof(Children));
			}
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Counts leaves recursively: a nested container adds its own ItemCount and any other child
		/// adds one. A root holding an Edge container with one source of 3 elements and a Junction
		/// container with an empty source gives 3 + 0 = 3. A nested container whose Children is
		/// null adds -1.
		/// </summary>
		private int QueryItemCount()
		{
			//A container without a children collection gets an item count of -1
			var count = -1;

			var children = Children;
			if (children != null)
			{
				count = 0;

				foreach (var child in children)
				{
					var ccd = child as ContainerNetworkQueryViewModelBase;
					if (ccd != null)
						count += ccd.ItemCount;
					else
						count++;
				}
			}

			return count;
		}

		/// <summary>
		/// Walks the subtree depth first and appends each match to the caller's list, adding a
		/// matching container after its own descendants. A null list or null Children returns
		/// without change, and nothing is de-duplicated.
		/// </summary>
		internal void QueryDescendants<T>(List<T> descendants) where T : NetworkQueryViewModelBase
		{
			if (descendants == null)
				return;

			if (Children == null)
				return;

			foreach (var child in Children)
			{
				if (child is ContainerNetworkQueryViewModelBase ccd)
				{
					ccd.QueryDescendants(descendants);
				}

				if (child is T t)
				{
					descendants.Add(t);
				}
			}
		}

		#endregion
	}
}
