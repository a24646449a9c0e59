/*
 * View model for a series node in the product tree. Child series and products share one private
 * observable collection guarded by a lock, exposed through a read-only wrapper and a sorted,
 * filterable view. Search filters each level's view recursively, highlighting matching names and
 * expanding series that still show children. A rename goes through the Name setter while
 * IsRenaming is set: the name is validated, then every product below gets its series path
 * rewritten through the data source, and the old name comes back if that fails. Count and Has
 * properties are recomputed from the children on each read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Dialogs;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Maritime.Resources;

namespace ArcGIS.Desktop.Internal.Maritime.Controls {
	internal class S57SeriesVM : TreeViewItemViewModel, IPMTreeNode {
		private ListCollectionView _pmTreeNodesView;
		private string _name;
		private HighlightedText _highlightedName;
		private ObservableCollection<IPMTreeNode> _pmTreeNodes { get; set; } = new ObservableCollection<IPMTreeNode>();
		private PMTreeNodeRO _pmTreeNodesRO;
		private bool _isRenaming;

		private object _collectionLock = new object();
		private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

		public S57SeriesVM(string name, S57SeriesVM parent, S57ProductsDataSourceVM dataSource)
			: base(dataSource, parent, true) {
			this.Name = name;
			this.HighlightedName = new HighlightedText(this.Name);

			Parent = parent;
			this.ProductsDataSource = dataSource;
			// The wrapper is over the same collection, so later adds and removes show through it.
			this._pmTreeNodesRO = new PMTreeNodeRO(_pmTreeNodes);
		}

		public void AddSeries(S57SeriesVM series) {
			lock (_collectionLock) {
				_pmTreeNodes.Add(series);
			}
			// Only CountSeries is raised here; HasSeries gets no notification from this method.
			NotifyPropertyChanged("CountSeries");
		}

		public void AddProduct(S57ProductNodeVM product) {
			lock (_collectionLock) {
				_pmTreeNodes.Add(product);
			}
			NotifyPropertyChanged("CountProducts");
		}

		/// <summary>
		/// Only direct child products are searched, and notifications go out after the lock is
		/// released, only when something was removed.
		/// </summary>
		public void RemoveProduct(long objectID) {
			bool removed = false;
			lock (_collectionLock) {
				var node = FindProduct(objectID);
				if (node != null) {
					// Like AddProduct this changes the collection under the lock and raises
					// CountProducts.
					removed = _pmTreeNodes.Remove(node);
				}
			}
			if (removed) {
				NotifyPropertyChanged("CountProducts");
				NotifyPropertyChanged("HasProducts");
			}
		}

		public S57ProductNodeVM FindProduct(long objectID) {
			// Returns null when no direct child product has this ID; RemoveProduct calls it inside
			// its lock.
			return _pmTreeNodes.OfType<S57ProductNodeVM>().FirstOrDefault(x => x.ObjectID == objectID);
		}

		public ICollectionView PMTreeNodesView {
			get {
				if (_pmTreeNodesView == null) {
					// Built once, so the comparer and any later filter apply to the same view that
					// Children and search read.
					_pmTreeNodesView = (ListCollectionView) CollectionViewSource.GetDefaultView(PMTreeNodes);
					_pmTreeNodesView.CustomSort = new PMTreeNodesComparer();
				}

				return _pmTreeNodesView;
			}
		}

		/// <summary>
		/// Clears highlights and filters depth-first through all nested series before clearing this
		/// level's filter.
		/// </summary>
		public void ResetSearchFilter() {
			lock (_collectionLock) {
				foreach (var node in PMTreeNodes) {
					if (node is S57SeriesVM series) {
						series.ResetSearchFilter();
						series.HighlightedName.Reset();
					} else if (node is S57ProductNodeVM product) {
						product.HighlightedName.Reset();
					}
				}
				PMTreeNodesView.Filter = null;
				PMTreeNodesView.Refresh();
			}
		}

		internal void SetSearchFilter(string searchText) {
			// Runs for each direct child on Refresh. A series whose own name does not match still
			// passes when its filtered view keeps any child, and it is expanded so the match is
			// visible. For example, searching "ab" with only a grandchild product "xab1" matching
			// keeps that product, its series and every ancestor series shown.
			Predicate<object> filterPredicate = (object obj) => {
				S57SeriesVM series = obj as S57SeriesVM;
				S57ProductNodeVM product = obj as S57ProductNodeVM;

				bool match = false;

				if (series != null) {
					if (S57ProductManagerUtils.ContainsIgnoreCase(series.Name, searchText)) {
						series.HighlightedName.Highlight(searchText);
						match = true;
					}
				} else if (product != null) {
					if (S57ProductManagerUtils.ContainsIgnoreCase(product.Name, searchText)) {
						product.HighlightedName.Highlight(searchText);
						match = true;
					}
				}

				if (series != null && (series.HasProducts || series.HasSeries)) {
					// The nested view is filtered first, so the IsEmpty check below sees the new
					// filter.
					series.SetSearchFilter(searchText);

					if (!series.PMTreeNodesView.IsEmpty) {
						series.IsExpanded = true;
						match = true;
					}
				}

				return match;
			};

			lock (_collectionLock) {
				PMTreeNodesView.Filter = filterPredicate;
				PMTreeNodesView.Refresh();
			}
		}

		public string Name {
			get => _name;
			set {
				// Trim means a null value throws, and outside a rename the trimmed value is simply
				// stored, as in the constructor.
				string trimmedName = value.Trim();

				// An invalid name during a rename ends the rename and keeps the current name.
				if (IsRenaming && !IsValidName(trimmedName)) {
					IsRenaming = false;					
					return;
				}

				string oldName = _name;

				bool changed = SetProperty(ref _name, trimmedName, nameof(Name));

				// Only an active rename that actually changed the name goes on to persist it;
				// IsRenaming is cleared before that.
				if (!IsRenaming) {
					return;
				}
				IsRenaming = false;
				if (!changed) {					
					return;
				}
				// Rename is async void, so the setter returns before the data source update
				// finishes; failures are handled inside Rename.
				Rename(oldName, trimmedName);
			}
		}

		public HighlightedText HighlightedName {
			get => _highlightedName;
			set => SetProperty(ref _highlightedName, value, nameof(HighlightedName));
		}

		public bool IsDefaultSeries {
			get {
				// Exact match; IsValidName rejects DEFAULT in any casing, so a rename cannot
				// produce another default series.
				return Name == "DEFAULT";
			}
		}

		public S57ProductsDataSourceVM ProductsDataSource { get; }

		/// <summary>
		/// Slash-joined names from the root down, for example root A with child B gives "A/B".
		/// </summary>
		public string Path {
			get {
				if (Parent == null) {
					return Name;
				}
				return $"{((S57SeriesVM) Parent).Path}/{Name}";
			}
		}

		public int CountSeries {
			get {
				// Counts over a snapshot list rather than the live collection.
				return _pmTreeNodes.ToList().Count(x => x is S57SeriesVM);
			}
		}

		public PMTreeNodeRO PMTreeNodes {
			get {
				_collectionBindingHelper.EnableCollectionSynchronization(_pmTreeNodesRO, _collectionLock);
				return _pmTreeNodesRO;
			}
		}

		public int CountProducts {
			get {
				return _pmTreeNodes.ToList().Count(x => x is S57ProductNodeVM);
			}
		}

		public bool IsProductNode {
			get {
				return false;
			}
		}

		public bool HasSeries {
			get {
				return CountSeries > 0;
			}
		}

		public bool HasProducts {
			get {
				return CountProducts > 0;
			}
		}

		public bool IsRenaming {
			get => _isRenaming;
			set => SetProperty(ref _isRenaming, value, nameof(IsRenaming));
		}

		/// <summary>
		/// Collects every product below this series, recursing depth-first into nested series.
		/// </summary>
		private List<S57ProductNodeVM> GetAllProducts() {
			List<S57ProductNodeVM> products = new();
			foreach (var item in _pmTreeNodes) {
				if (item.IsProductNode) {
					products.Add((S57ProductNodeVM) item);
				} else {
					products.AddRange(((S57SeriesVM) item).GetAllProducts());
				}
			}
			return products;
		}

		private async void Rename(string oldName, string newName) {
			// By now _name already holds newName, so Path is the new path and the old one is
			// rebuilt from the parent path plus oldName. Renaming B to C under A gives "A/B" to
			// "A/C", and a product path "A/B/X" becomes "A/C/X"; every product path must start
			// with oldPath.
			string newPath = this.Path;
			string oldPath = oldName;

			if (Parent != null) {
				oldPath = $"{((S57SeriesVM) Parent).Path}/{oldName}";
			}
			try {
				var products = GetAllProducts();
				Dictionary<long, string> productIdToUpdatedSeriesPath = new Dictionary<long, string>();
				foreach (var product in products) {
					var trailingPath = product.SeriesPath.Substring(oldPath.Length);
					var updatedSeriesPath = $"{newPath}{trailingPath}";
					productIdToUpdatedSeriesPath[product.ObjectID] = updatedSeriesPath;
				}

				// Local paths are updated only after this call succeeds, so a failure leaves the
				// products' paths untouched.
				await ProductsDataSource.ModifySeriesPathForProducts(productIdToUpdatedSeriesPath);

				foreach (var product in products) {
					product.SeriesPath = productIdToUpdatedSeriesPath[product.ObjectID];
				}

				this.HighlightedName = new HighlightedText(newName);				
			} catch (Exception ex) {
				// IsRenaming is already false here, so this just stores the old name without
				// starting another rename.
				Name = oldName;
				this.HighlightedName = new HighlightedText(oldName);

				if (ex is InvalidOperationException) {

					MessageBox.Show(S57ProductManagerRes.CannotCompleteWhenEditing, "Error renaming a series", MessageBoxButton.OK, MessageBoxImage.Error);
				}
				else {
					MessageBox.Show(ex.Message, "Error renaming a series", MessageBoxButton.OK, MessageBoxImage.Error);					
				}
			}
		}

		/// <summary>
		/// Rejects empty names, names containing the path separator '/', DEFAULT in any casing, and
		/// an exact match with a sibling series name.
		/// </summary>
		private bool IsValidName(string name) {
			name = name.Trim();
			if (string.IsNullOrEmpty(name)) {
				return false;
			}

			if (name.IndexOf('/') >= 0) {
				return false;
			}

			if (name.ToUpper() == "DEFAULT".ToUpper()) {
				return false;
			}

			var existingSeries = GetSiblingSeries();

			foreach (var series in existingSeries) {
				if (series.Name == name) {
					return false;
				}
			}

			return true;
		}

		public List<S57SeriesVM> GetSiblingSeries() {
			List<S57SeriesVM> siblings = new List<S57SeriesVM>();
			// Siblings come from the parent's children or, for a top-level series, the data
			// source's top-level nodes, always excluding this series.
			var pmTreeNodes = (Parent as S57SeriesVM)?.PMTreeNodes ?? ProductsDataSource.PMTreeNodes;
			if (pmTreeNodes != null) {
				foreach (var pmItem in pmTreeNodes) {
					if (pmItem is S57SeriesVM series && series != this) {
						siblings.Add(series);
					}
				}
			}
			return siblings;
		}

		public void Clear() {
			lock (_collectionLock) {
				_pmTreeNodes.Clear();
			}
		}

		/// <summary>
		/// Checks direct children first, then recurses into child series, stopping at the first
		/// subtree that removed it. CountSeries is raised at this level even when the removal
		/// happened deeper down.
		/// </summary>
		public bool RemoveSeries(S57SeriesVM series) {
			bool removed = false;
			lock (_collectionLock) {
				 removed = _pmTreeNodes.Remove(series);
			}

			foreach(var item in _pmTreeNodes.OfType<S57SeriesVM>()) {
				if(item.RemoveSeries(series)) {
					removed = true;
					break;
				}
			}

			if(removed) {
				NotifyPropertyChanged("CountSeries");
			}
			return removed;
		}

		public override bool IsCompatibleWithSelection {
			get {
				// A series is never compatible with the current selection.
				return false;
			}
		}

		protected override void ItemSelected() {
			ProductsDataSource.UpdateSelection();
		}

		protected override void ItemUnSelected() {
			ProductsDataSource.UpdateSelection();
		}

		public override ObservableCollection<TreeViewItemViewModel> Children {
			get {
				// A fresh collection is built on each read from the sorted, filtered view, so it
				// holds only visible children in display order and does not track later changes.
				ObservableCollection<TreeViewItemViewModel> result = new ObservableCollection<TreeViewItemViewModel>(PMTreeNodesView.Cast<TreeViewItemViewModel>().ToList());
				return result;
			}
		}
	}
}
