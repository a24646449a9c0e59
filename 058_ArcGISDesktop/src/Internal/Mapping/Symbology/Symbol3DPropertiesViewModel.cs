/*
 * Reads 3D and halo settings from a list of symbol references and shows one shared value per
 * setting, or null (-1 for the combo boxes) when the point symbols disagree. Edits are written
 * back to every point symbol in the list. InitializeAsync (or UpdateSymbols) has to supply the
 * list before any setter runs, because ApplyProperty iterates _symbols. Each edit is wrapped in
 * DelayUpdateSymbols and UpdateSymbols on the picker, so the owner receives the changed list. The
 * billboard checkbox and menu state come from per-marker counts collected during initialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	public class Symbol3DPropertiesViewModel : ReadOnlyViewModelBase, ISymbolUpdate, IUnitHandler
	{
		private ISymbolUpdate _symbolUpdate;
		private MapViewingMode _viewingMode;
		private List<CIMSymbolReference> _symbols;
		private double _maxHaloSize;

		private GroupExpanderHelper _groupExpanderHelper;
		private int _haloGroupId;
		/// <summary>
		/// Static, so the expanded state is shared by every instance and carries over to newly
		/// created view models.
		/// </summary>
		private static bool _isHaloGroupExpanded = false;

		private int _3DBehaviorGroupId;
		private static bool _is3DBehaviorGroupExpanded = false;

		private bool? _hasBillboard;
		private List<BillboardItem> _billboardItems;
		private DominantSizeAxis? _dominantSizeAxis;
		private RotationOrder? _rotationOrder;
		/// <summary>
		/// Counts of marker layers per billboard mode across all point symbols: index 0 None, 1
		/// FaceNearPlane, 2 SignPost.
		/// </summary>
		private int[] _billboardModes = new int[3];
		/// <summary>
		/// Menu selection: 0 is full rotation, 1 is upright, -1 means no item is selected.
		/// </summary>
		private int _billboardModeIndex = -1;

		/// <summary>
		/// Stays true until some point symbol has a non-null HaloSymbol; HasHalo returns its
		/// negation.
		/// </summary>
		private bool _allNullHaloSymbol = true;
		private CIMPolygonSymbol _haloSymbol;
		private HaloSymbolViewModel _haloSymbolVM;
		private double? _haloSize;

		public Symbol3DPropertiesViewModel(SymbolPickerViewModel symbolPickerVM, GroupExpanderHelper groupExpanderHelper) : base()
		{
			_symbolUpdate = symbolPickerVM;
			_groupExpanderHelper = groupExpanderHelper;

			// The helper can set the expansion through these callbacks; the returned ids are
			// passed back to ExpandGroup by the setters.
			_haloGroupId = groupExpanderHelper.RegisterGroup(x => IsHaloGroupExpanded = x);
			_3DBehaviorGroupId = groupExpanderHelper.RegisterGroup(x => Is3DBehaviorGroupExpanded = x);

			HaloSymbolVM = new HaloSymbolViewModel(symbolPickerVM, LocalResources.LabelClassTextSymbolRes.HaloLabel, -1) { IsNullable = true };

			_billboardItems = new List<BillboardItem>();
			_billboardItems.Add(new BillboardItem(LocalResources.SymbolRes.Billboard_FullRotation, "Images/BillboardPresetAnchorCenter32.png"));
			_billboardItems.Add(new BillboardItem(LocalResources.SymbolRes.Billboard_UprightRotation, "Images/BillboardPresetSignpostAnchorCenter32.png"));

			// The value is bound to HaloSize by property name, and this instance acts as the unit
			// handler.
			HaloSizeWithUnits = new ValueWithUnits(this, nameof(HaloSize), null);
		}

		public async Task InitializeAsync(MapViewingMode viewingMode, List<CIMSymbolReference> symbols)
		{
			_viewingMode = viewingMode;
			_symbols = symbols;

			// For a null or empty list, the method returns before the reset, so values and
			// notifications from an earlier call stay as they are.
			if (_symbols == null || _symbols.Count == 0)
				return;

			// Reset so that repeated calls don't add to the previous counts.
			_billboardModes[0] = _billboardModes[1] = _billboardModes[2] = 0;
			_dominantSizeAxis = null;
			_rotationOrder = null;
			_maxHaloSize = 0;
			_haloSize = null;
			_haloSymbol = null;
			_allNullHaloSymbol = true;
			bool first = true;

			foreach (var item in _symbols)
			{
				// Non-point symbols are skipped and affect none of the cached values.
				CIMPointSymbol pointSymbol = item.Symbol as CIMPointSymbol;
				if (pointSymbol is not null)
				{
					// See if there's any halo symbol for 2D/minimum LOD.
					if (pointSymbol.HaloSymbol is not null)
						_allNullHaloSymbol = false;

					// create ourselves an instance in case Symbol3DProperties is null
					var props = pointSymbol?.Symbol3DProperties ?? new CIM3DSymbolProperties();

					// Taken over every point symbol, including ones whose other settings differ.
					if (pointSymbol.HaloSize > _maxHaloSize)
						_maxHaloSize = pointSymbol.HaloSize;

					// Counted for every point symbol, not only the first.
					QueryBillboardMode(pointSymbol);

					// Persist properties from the first of the selected symbols.
					// But only if they all have the same properties
					if (first)
					{
						_dominantSizeAxis = props.DominantSizeAxis3D;
						_rotationOrder = props.RotationOrder3D;
						_haloSize = pointSymbol.HaloSize;
						// If the first symbol has no halo, a default polygon symbol is used. A
						// later symbol whose HaloSymbol is null then compares unequal, which
						// clears _haloSymbol.
						_haloSymbol = GetHaloSymbol(pointSymbol);
						first = false;
					}
					else
					{
						// Once cleared, the HasValue check keeps the value null. Example: axes A,
						// B, A become null at B and stay null.
						if (_dominantSizeAxis.HasValue && _dominantSizeAxis.Value != props.DominantSizeAxis3D)
							_dominantSizeAxis = null;

						if (_rotationOrder.HasValue && _rotationOrder.Value != props.RotationOrder3D)
							_rotationOrder = null;

						if (_haloSize.HasValue && _haloSize.Value != pointSymbol.HaloSize)
							_haloSize = null;

						if (_haloSymbol is not null)
						{
							// Each comparison runs on the QueuedTask and is awaited in turn, so
							// symbols are compared one after another.
							if (!await HaloSymbolAreEqualAsync(_haloSymbol, pointSymbol.HaloSymbol))
								_haloSymbol = null;
						}
					}
				}
			}
						
			NotifyPropertyChanged(() => HaloSize);
			NotifyPropertyChanged(() => MaxHaloSize);
			await HaloSymbolVM.InitHalo(this, _symbols);
			NotifyPropertyChanged(() => HaloSymbolVM);
			NotifyPropertyChanged(() => HasHalo);

			
			// calculate our hasBillboard property - see doc for HasBillboard for details
			if (_billboardModes[0] == 0)
			{ // no marker has billboarding turned off
				// Example counts {0,3,0}: no None and no SignPost, so checked with index 0. Counts
				// {0,0,0} (no markers at all) give checked with index 1.
				_hasBillboard = true;
				// no full rotation markers: choose the upright rotation
				if (_billboardModes[1] == 0)
					_billboardModeIndex = 1; // init the index (this is for the second menu item)
				// no upright markers: choose the full rotation
				else if (_billboardModes[2] == 0)
					_billboardModeIndex = 0; // init the index (this is for the first menu item)
				else
					_billboardModeIndex = -1;
			}
			else if ((_billboardModes[1] == 0) && (_billboardModes[2] == 0))
			{ // no symbols have a set billboard setting
				// Example counts {2,0,0}: every marker has billboarding off, so the box is
				// unchecked.
				_hasBillboard = false;
				_billboardModeIndex = -1;
			}
			else
			{ // indeterminant state
				// Example counts {1,1,0}: a mix of off and on gives the indeterminate checkbox.
				_hasBillboard = null;
				_billboardModeIndex = -1;
			}

			NotifyPropertyChanged(() => HasBillboard);
			NotifyPropertyChanged(() => BillboardRotationIndex);
			NotifyPropertyChanged(() => BillboardRotationIndexEnabled);

			NotifyPropertyChanged(() => DominantSizeAxisProp);
			NotifyPropertyChanged(() => RotationOrderProp);
		}

		/// <summary>
		/// Two nulls are equal and a single null is unequal. Otherwise the symbols are equal only
		/// if their serialized XML strings match exactly.
		/// </summary>
		private Task<bool> HaloSymbolAreEqualAsync(CIMPolygonSymbol polySymbol1, CIMPolygonSymbol polySymbol2)
		{
			return QueuedTask.Run(() =>
			{
				if (polySymbol1 is null && polySymbol2 is null)
					return true;

				if (polySymbol1 is not null && polySymbol2 is not null)
				{
					var polySymbol1Xml = XmlUtil.SerializeCartoXObject(polySymbol1);
					var polySymbol2Xml = XmlUtil.SerializeCartoXObject(polySymbol2);
					
					if (polySymbol1Xml == polySymbol2Xml)
						return true;
				}
				
				return false;
			});
		}

		private void QueryBillboardMode(CIMPointSymbol pointSymbol)
		{
			// Only CIMMarker layers are counted; modes other than the three listed are ignored.
			foreach (var sl in ((CIMMultiLayerSymbol)pointSymbol).SymbolLayers)
			{
				var m = sl as CIMMarker;
				if (m is not null)
				{
					switch (m.BillboardMode3D)
					{
						case BillboardMode.None: _billboardModes[0]++; break;
						case BillboardMode.FaceNearPlane: _billboardModes[1]++; break;
						case BillboardMode.SignPost: _billboardModes[2]++; break;
						default: break;
					}
				}
			}
		}

		private CIMPolygonSymbol GetHaloSymbol(CIMPointSymbol pointSymbol)
		{
			if (pointSymbol is null)
				return null;

			if (pointSymbol.HaloSymbol is not null)
				return pointSymbol.HaloSymbol;

			// Fallback halo: a white fill with Alpha 100, used when the symbol defines none.
			return SymbolUtil.DefaultPolygonSymbol(new CIMRGBColor() { R = 255, G = 255, B = 255, Alpha = 100 });
		}

		#region ISymbolUpdate

		public void DelayUpdateSymbols()
		{
			if (_symbolUpdate is not null)
				_symbolUpdate.DelayUpdateSymbols();
		}

		public void UpdateSymbols(List<CIMSymbolReference> symbols, ViewModelBase caller)
		{
			// The list is stored so later ApplyProperty calls edit it. It is forwarded with this
			// instance as caller; the caller argument passed in is not used.
			_symbols = symbols;

			if (_symbolUpdate is not null)
				_symbolUpdate.UpdateSymbols(symbols, this);
		}

		#endregion ISymbolUpdate

		public List<CIMSymbolReference> UpdatedSymbols
		{
			get { return _symbols; }
		}

		#region Binding(Group state)

		public bool IsHaloGroupExpanded
		{
			get
			{
				return _isHaloGroupExpanded;
			}
			set
			{
				_groupExpanderHelper.ExpandGroup(_haloGroupId, value);
				// The helper is told first, then the static field is set and the change is
				// notified.
				SetProperty(ref _isHaloGroupExpanded, value, () => IsHaloGroupExpanded);
			}
		}

		public bool Is3DBehaviorGroupExpanded
		{
			get
			{
				return _is3DBehaviorGroupExpanded;
			}
			set
			{
				_groupExpanderHelper.ExpandGroup(_3DBehaviorGroupId, value);
				SetProperty(ref _is3DBehaviorGroupExpanded, value, () => Is3DBehaviorGroupExpanded);
			}
		}
		#endregion

		#region Binding(HasBillboard, BillboardItems, BillboardRotationIndex)

		/// <summary>
		/// Indicates whether all the selected symbols have billboard checkbox 'on', 'off', or 'indeterminant' (e.g. a mix of on's and off's).
		/// This property is the checkbox state.   When checked, this property sets each marker's Billboard property to the current value from the BillboardRotationIndex property
		/// When unchecked, this property sets the BillboardProperty to BillboardMode.None
		/// </summary>
		public bool? HasBillboard
		{
			get
			{
				return _hasBillboard;
			}
			set
			{
				// A null (indeterminate) value becomes false. If the field is already false,
				// SetProperty reports no change and nothing is applied.
				if (value == null)
					value = false;

				if (SetProperty(ref _hasBillboard, value, () => HasBillboard))
				{
					// NOTE: (indeterminant can NEVER OCCUR here)
					// If _hasBillboard is true, set each marker to a billboard mode:
					//    upright rotation when _billboardModeIndex is 1, otherwise full rotation.
					// else set the billboard mode to BillboardMode.None
					var newBillboardMode = _hasBillboard == false ? BillboardMode.None : (_billboardModeIndex == 1 ? BillboardMode.SignPost : BillboardMode.FaceNearPlane);

					// Enabling the rotation menu depends on the new checkbox value.
					NotifyPropertyChanged(() => BillboardRotationIndexEnabled);

					// Uses the point-symbol overload. Every marker layer of each point symbol gets
					// the same mode, replacing any mix.
					ApplyProperty(x =>
					{
						foreach (var sl in ((CIMMultiLayerSymbol)x).SymbolLayers)
						{
							var m = sl as CIMMarker;
							if (m is not null)
								m.BillboardMode3D = newBillboardMode;
						}
					});
				}
			}
		}

		public int BillboardRotationIndex
		{
			get
			{
				return _billboardModeIndex;
			}
			set
			{
				// Any index other than 0, including -1, maps to SignPost. The mode is written to
				// the markers whatever the checkbox state.
				if (SetProperty(ref _billboardModeIndex, value, () => BillboardRotationIndex))
				{
					// index 0 is the full rotation, index 1 is the upright rotation.
					BillboardMode newBillboardMode = _billboardModeIndex == 0 ? BillboardMode.FaceNearPlane : BillboardMode.SignPost;

					// Raised although _hasBillboard itself is unchanged here.
					NotifyPropertyChanged(() => HasBillboard);

					ApplyProperty(x =>
					{
						foreach (var sl in ((CIMMultiLayerSymbol)x).SymbolLayers)
						{
							var m = sl as CIMMarker;
							if (m is not null)
								m.BillboardMode3D = newBillboardMode;
						}
					});
				}
			}
		}

		public bool BillboardRotationIndexEnabled
		{
			get
			{
				// Enabled only when every counted marker is billboarded and the view model is
				// writable.
				return _hasBillboard != null && (bool)_hasBillboard == true && IsReadWrite;
			}
		}

		public List<BillboardItem> BillboardItems
		{
			get { return _billboardItems; }
		}
		#endregion

		public int DominantSizeAxisProp
		{
			get
			{
				// -1 stands for mixed values across the selected symbols.
				if (_dominantSizeAxis == null)
					return -1;

				return (int)_dominantSizeAxis;
			}
			set
			{
				// -1 only clears the cached value; no notification is raised and no symbol is
				// changed.
				if (value == -1)
				{
					_dominantSizeAxis = null;
					return;
				}

				if (_dominantSizeAxis == null || value != (int)_dominantSizeAxis)
				{
					_dominantSizeAxis = (DominantSizeAxis)value;
				NotifyPropertyChanged(() => DominantSizeAxisProp);
					// Goes through the 3D-properties overload, which creates missing properties
					// first.
					ApplyProperty(x => x.DominantSizeAxis3D = (DominantSizeAxis)value);
				}
			}
		}

		public int RotationOrderProp
		{
			get
			{
				if (_rotationOrder == null)
					return -1;

				return (int)_rotationOrder;
			}
			set
			{
				if (value == -1)
				{
					_rotationOrder = null;
					return;
				}

				if (_rotationOrder == null || value != (int)_rotationOrder)
				{
					_rotationOrder = (RotationOrder)value;
					NotifyPropertyChanged(() => RotationOrderProp);
					ApplyProperty(x => x.RotationOrder3D = (RotationOrder)value);
				}
			}
		}

		public HaloSymbolViewModel HaloSymbolVM
		{
			get
			{
				return _haloSymbolVM;
			}
			private set
			{
				SetProperty(ref _haloSymbolVM, value, () => HaloSymbolVM);
			}
		}

		public ValueWithUnits HaloSizeWithUnits { get; private set; }

		public double? HaloSize
		{
			get
			{
				return _haloSize;
			}
			set
			{
				// A null value is stored and notified but never written to the symbols.
				if (SetProperty(ref _haloSize, value, () => HaloSize) && value.HasValue)
				{
					ApplyProperty(x => x.HaloSize = value.Value);
				}
			}
		}

		public double MaxHaloSize
		{
			get
			{
				return _maxHaloSize;
			}
		}

		public bool HasHalo
		{
			get { return !_allNullHaloSymbol; }
		}

		#region IUnitHandler

		public void UnitChanged()
		{
			// Makes the bound halo size refresh in the new units; the halo view model is refreshed
			// too.
			NotifyPropertyChanged(() => HaloSizeWithUnits);
			if (HaloSymbolVM is not null)
				HaloSymbolVM.UnitChanged();
		}

		public bool? UseRealWorldForSizes()
		{
			// The real-world decision is delegated to the picker; null when the picker isn't a
			// unit handler.
			if (_symbolUpdate is IUnitHandler unitHandler)
			{
				return unitHandler.UseRealWorldForSizes();
			}
			return null;
		}

		#endregion IUnitHandler

		#region ApplyProperty

		private void ApplyProperty(Action<CIM3DSymbolProperties> apply)
		{
			// Updates are delayed before the loop and published once afterwards, so all symbols
			// change as one batch.
			if (_symbolUpdate is not null)
				_symbolUpdate.DelayUpdateSymbols();

			foreach (var cimSymbolReference in _symbols)
			{
				if (cimSymbolReference is not null)
				{
					CIMPointSymbol pointSymbol = cimSymbolReference.Symbol as CIMPointSymbol;
					
					if (pointSymbol is not null)
					{
						// Missing properties are created with ScaleY and ScaleZ of 1 before the
						// edit is applied.
						if (pointSymbol.Symbol3DProperties == null)
							pointSymbol.Symbol3DProperties = new CIM3DSymbolProperties() { ScaleY = 1, ScaleZ = 1 };
						apply(pointSymbol.Symbol3DProperties);
					}
				}
			}

			if (_symbolUpdate is not null)
				_symbolUpdate.UpdateSymbols(_symbols, this);
		}

		/// <summary>
		/// Overload for edits on the point symbol itself, such as halo size or marker layers.
		/// </summary>
		private void ApplyProperty(Action<CIMPointSymbol> apply)
		{
			if (_symbolUpdate is not null)
				_symbolUpdate.DelayUpdateSymbols();

			foreach (var cimSymbolReference in _symbols)
			{
				if (cimSymbolReference is not null)
				{
					CIMPointSymbol symbol = cimSymbolReference.Symbol as CIMPointSymbol;
					if (symbol is not null)
						apply(symbol);
				}
			}

			if (_symbolUpdate is not null)
				_symbolUpdate.UpdateSymbols(_symbols, this);
		}

		#endregion ApplyProperty
	}
}
