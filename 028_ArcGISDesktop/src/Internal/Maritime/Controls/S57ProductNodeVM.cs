/*
 * View model for one product node in the product tree. It holds the product's identity, series
 * path and edition fields, and fetches its coverage object IDs and export history from the
 * products data source on demand. Exports live in a private observable collection, exposed
 * read-only and through a view sorted by EDTN descending; reading HasExports triggers the export
 * load. Selecting or unselecting the node makes the data source recompute its selection, and
 * IsCompatibleWithSelection lets this product share a selection only with a selected product of
 * the same series path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Maritime.Controls {
	internal class S57ProductNodeVM : TreeViewItemViewModel, IPMTreeNode {
		private HighlightedText _highlightedName;
		private ObservableCollection<S57ProductExport> _exports = new ObservableCollection<S57ProductExport>();
		private ReadOnlyObservableCollection<S57ProductExport> _exportsRO;

		private ListCollectionView _exportsView;

		private string _seriesPath;
		private short _edtn;
		private short _updn;
		private string _cscl;
		private bool _published;
		private bool _isCut;

		public List<long> CoverageOids;
		public List<long> NoCoverageOids;

		private object _collectionLock = new object();
		private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

		public S57ProductNodeVM(long objectID, Guid productGuid, string name, S57SeriesVM parentSeries)
			: base(parentSeries.ProductsDataSource, parentSeries, true) {
			this.ProductsDataSource = parentSeries.ProductsDataSource;
			this.ObjectID = objectID;
			this.ProductGUID = productGuid;
			this.Name = name;
			this.HighlightedName = new HighlightedText(this.Name);
			_exportsRO = new ReadOnlyObservableCollection<S57ProductExport>(_exports);
		}

		public bool HasSameSeriesPath(S57ProductNodeVM other) {
			// A null path and the literal DEFAULT count as the same series, so a product with no
			// series path matches one in the default series; other paths must match exactly.
			return SeriesPath == other.SeriesPath || (SeriesPath == null && other.SeriesPath == "DEFAULT") || (other.SeriesPath == null && SeriesPath == "DEFAULT");
		}

		public bool IsDifferent(S57ProductNodeVM other) {
			// Any differing identity or edition field makes this true; the path check goes through
			// HasSameSeriesPath, so null versus DEFAULT counts as unchanged.
			return ProductGUID != other.ProductGUID
				|| ObjectID != other.ObjectID
				|| Name != other.Name
				|| !HasSameSeriesPath(other)
				|| Published != other.Published
				|| EDTN != other.EDTN
				|| UPDN != other.UPDN
				|| CSCL != other.CSCL;
		}

		public S57ProductsDataSourceVM ProductsDataSource { get; }
		public bool IsProductNode { get => true; }

		public string Name { get; }
		public HighlightedText HighlightedName {
			get => _highlightedName;
			set => SetProperty(ref _highlightedName, value, nameof(HighlightedName));
		}

		public long ObjectID { get; }
		public Guid ProductGUID { get; }
		public string SeriesPath {
			get => _seriesPath;
			set => SetProperty(ref _seriesPath, value, nameof(SeriesPath));
		}
		public short EDTN {
			get => _edtn;
			set => SetProperty(ref _edtn, value, nameof(EDTN));
		}
		public short UPDN {
			get => _updn;
			set => SetProperty(ref _updn, value, nameof(UPDN));
		}
		public string CSCL {
			get => _cscl;
			set => SetProperty(ref _cscl, value, nameof(CSCL));
		}
		public bool Published {
			get => _published;
			set => SetProperty(ref _published, value, nameof(Published));
		}

		public ReadOnlyObservableCollection<S57ProductExport> Exports {
			get {
				// Each read registers the backing collection and its lock with the binding helper
				// before handing out the read-only wrapper.
				_collectionBindingHelper.EnableCollectionSynchronization(_exports, _collectionLock);
				return _exportsRO;
			}
		}

		public ICollectionView ExportsView {
			get {
				if (_exportsView == null) {
					// Built once over the read-only wrapper and cached, so later reads return the
					// same sorted view instead of re-sorting.
					_exportsView = (ListCollectionView) CollectionViewSource.GetDefaultView(Exports);
					_exportsView.CustomSort = new ExportHistoryComparer("EDTN", ListSortDirection.Descending);
					_exportsView.Refresh();
				}

				return _exportsView;
			}
		}

		public bool HasExports {
			get {
				// Reading this property performs the first export load synchronously.
				InitializeExports();
				return Exports.Count > 0;
			}
		}

		public bool CoveragesInitialized { get; private set; } = false;
		public bool ExportsInitialized { get; private set; } = false;

		/// <summary>
		/// Fetches valid and invalid coverage IDs for this one object ID in a single call; until it
		/// finishes, CoverageOids and NoCoverageOids stay null, and after success later calls do
		/// nothing.
		/// </summary>
		public async Task InitializeCoverageOids() {
			if (!CoveragesInitialized) {
				(List<long> validCoverageOids, List<long> invalidCoverageOids) = await ProductsDataSource.GetRelatedProductCoveragesAsync(new List<long>() { ObjectID });
				CoverageOids = validCoverageOids;
				NoCoverageOids = invalidCoverageOids;
				
				CoveragesInitialized = true;
			}
		}

		public void InitializeExports() {
			if (!ExportsInitialized) {
				// .Result blocks the caller until the asynchronous fetch completes; an exception
				// there propagates and leaves ExportsInitialized false.
				foreach (var export in ProductsDataSource.GetRelatedProductExportsAsync(new List<long>() { ObjectID }, Progressor.None).Result) {
					_exports.Add(export);
				}
			}
			// Set even when the fetch returned nothing, so an empty history is not requested
			// again.
			ExportsInitialized = true;
		}

		public bool IsCut {
			get => _isCut;
			set => SetProperty(ref _isCut, value, nameof(IsCut));
		}

		public override bool IsCompatibleWithSelection {
			get {
				// A selected series makes no product compatible, and with nothing selected the
				// result is also false.
				if (ProductsDataSource.SelectedPMTreeNode is S57SeriesVM) {
					return false;
				}
				if (ProductsDataSource.SelectedPMTreeNode is S57ProductNodeVM selectedProduct) {
					return HasSameSeriesPath(selectedProduct);
				}

				return false;
			}
		}

		protected override void ItemSelected() {
			ProductsDataSource.UpdateSelection();
		}

		protected override void ItemUnSelected() {
			ProductsDataSource.UpdateSelection();
		}
	}
}
