using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// A virtual container to wrap the base container families.
	/// </summary>
	public abstract class UVCBContainerBase : ViewModelBase
	{
		#region Properties

		public event EventHandler<EventArgs> OnStopChanged;

		bool _selected = false;
		bool _editing = false;

		// Symbol alternates
		bool _hasAlternateSymbols = false;
		bool _showAlternateSymbolDetails = false;
		List<double> _currentScaleStops = new List<double>();
		ObservableCollection<string> _stopSource = new ObservableCollection<string>();
		ObservableCollection<string> _minMaxSource = new ObservableCollection<string>();
		ObservableCollection<UVCBContainerBase> _scaleValuesCollection = new ObservableCollection<UVCBContainerBase>();
		RelayCommand _stopChangedCmd = null;
		RelayCommand _customPatchShapePickerCmd = null;
		object _genericLock = new object();
		internal bool _initialized = false;

		// Set true if the symbol is empty
		bool _empty = true;

		public UVCBContainerBase() : base()
		{
			// The picker command is enabled only while a parent exists and allows patch shape
			// changes.
			_customPatchShapePickerCmd = new RelayCommand(() => ShowCustomPatchShapePickerAsync(), () => CanChangePatchShape, true, true);
		}

		public UVCBContainerBase(string label, string description, ImageSource symbolImage, PatchShapeViewModel patchShape, SymbolizerViewModelBase parent = null) : this()
		{
			Init(label, description, symbolImage, patchShape, parent);
		}

		~UVCBContainerBase()
		{
			Dispose(true);
		}

		public void Init(string label, string description, ImageSource symbolImage, PatchShapeViewModel patchShape, SymbolizerViewModelBase parent = null)
		{
			// The flag stays false while properties are set, so setting SelectedPatchShape here
			// does not send a patch-shape change to the parent.
			_initialized = false;
			_empty = false;

			// Set the multi-range control properties
			Description = description;
			Label = label;
			SymbolImage = symbolImage;
			ParentViewModel = parent;
			_stopChangedCmd = new RelayCommand(new Action<object>(async (sender) => await StopChanged(sender)), () => { return true; }, true, true);
			SelectedPatchShape = patchShape;
			// Collection synchronization must be enabled on the UI thread. It shares _genericLock
			// with the edits, so bindings can read the collections while they are changed under
			// that lock.
			Utilities.RunOnUIThread(() =>
			{
				// For multi-stop coverage
				BindingOperations.EnableCollectionSynchronization(ScaleValuesCollection, _genericLock);
				BindingOperations.EnableCollectionSynchronization(StopSource, _genericLock);
				BindingOperations.EnableCollectionSynchronization(MinMaxSource, _genericLock);
				BindingOperations.EnableCollectionSynchronization(_currentScaleStops, _genericLock);
				// Make sure the sorting is correct
				var view = CollectionViewSource.GetDefaultView(ScaleValuesCollection);
				if (view != null)
				{
					// Rows are ordered by Max ascending. Max is 0 when there is no symbol
					// reference.
					view.SortDescriptions.Add(new SortDescription("Max", ListSortDirection.Ascending));
					view.Refresh();
				}
			});

			ScaleValuesCollection.CollectionChanged += ScaleValuesCollection_CollectionChanged;
			NotifyPropertyChanged("StopChangedCmd");
			_initialized = true;
		}

		bool _disposed = false;

		public virtual void Dispose(bool garbageCollector)
		{
			if (_disposed)
				return;
			// A UniqueValueContainer that never finished Init is skipped and not marked disposed.
			var uniqueValueContainer = this as UniqueValueContainer;
			if (uniqueValueContainer != null && !uniqueValueContainer._initialized)
				return;
			// The finalizer passes true, so only the flag is set. Commands and handlers are
			// released only on an explicit call with false.
			if (garbageCollector == false)
			{
				_stopChangedCmd?.Disconnect();
				_customPatchShapePickerCmd?.Disconnect();
				ScaleValuesCollection.CollectionChanged -= ScaleValuesCollection_CollectionChanged;
			}
			_disposed = true;
		}

		private void ScaleValuesCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			int count = 0;
			lock (_genericLock)
			{
				count = ScaleValuesCollection.Count;
			}
			// Alternates exist only when there is more than one range. Dropping to one range also
			// hides the details.
			if (count > 1)
				HasAlternateSymbols = true;
			else
			{
				HasAlternateSymbols = false;
				ShowAlternateSymbolDetails = false;
			}
		}

		/// <summary>
		/// Test for empty
		/// </summary>
		/// <returns></returns>
		public bool IsEmpty()
		{
			return _empty;
		}

		#endregion

		#region Patchshapes

		bool _isPatchShapePopupOpen = false;
		/// <summary>
		/// Determines if the popup is currently open
		/// </summary>
		public bool IsPatchShapePopupOpen
		{
			get
			{
				return _isPatchShapePopupOpen;
			}
			set
			{
				SetProperty(ref _isPatchShapePopupOpen, value, () => IsPatchShapePopupOpen);
			}
		}

		PatchShapeViewModel _selectedPatchShape = null;
		/// <summary>
		/// The selected PatchShape
		/// </summary>
		public PatchShapeViewModel SelectedPatchShape
		{
			get
			{
				return _selectedPatchShape;
			}
			set
			{
				// Close popup on patch shape selection
				IsPatchShapePopupOpen = false;

				// Undo/Redo
				var oldPatchShapeVM = _selectedPatchShape;

				if (SetProperty(ref _selectedPatchShape, value, () => SelectedPatchShape))
				{
					// NonAwait
					if (!FrameworkApplication.TestMode && SelectedPatchShape != null && _initialized)
					{
						var parentVM = _parentViewModel;
						var uvSymbolizerVM = parentVM as UniqueValueSymbolizerViewModel;
						if (uvSymbolizerVM != null)
						{
							Util.NonAwaitCall(async () => await uvSymbolizerVM.SelectedPatchShapeChanged(new List<UniqueValueContainer>() { this as UniqueValueContainer }, new List<PatchShapeViewModel>() { oldPatchShapeVM }, new List<PatchShapeViewModel>() { _selectedPatchShape }), "SelectedPatchShape");
							// Returning here keeps a unique value parent from also being tested as
							// a class breaks parent.
							return;
						}

						parentVM = _parentViewModel;
						var cbSymbolizerVM = parentVM as ClassbreaksSymbolizerViewModel;
						if (cbSymbolizerVM != null)
						{
							Util.NonAwaitCall(async () => await cbSymbolizerVM.SelectedPatchShapeChanged(new List<ClassBreakContainer>() { this as ClassBreakContainer }, new List<PatchShapeViewModel>() { oldPatchShapeVM }, new List<PatchShapeViewModel>() { _selectedPatchShape }), "SelectedPatchShape");
						}
					}
				}
			}
		}

		public ICommand CustomPatchShapePickerCmd => _customPatchShapePickerCmd;

		private bool CanChangePatchShape => (ParentViewModel != null) && ParentViewModel.CanChangePatchShape;

		private async Task ShowCustomPatchShapePickerAsync()
		{
			if (ParentViewModel == null)
				return;

			PatchShapeViewModel patchShape = await ParentViewModel?.GetCustomPatchShapeViewModelFromPicker();
			// A null result leaves the current patch shape unchanged.
			if (patchShape == null)
				return;

			SelectedPatchShape = patchShape;
		}

		public ICommand EditCellSymbolPatchCmd => ParentViewModel?.EditCellSymbolPatchCmd;
		public ICommand EditCellSymbolPatchWithCustomPatchShapeCmd => ParentViewModel?.EditCellSymbolPatchWithCustomPatchShapeCmd;
		
		#endregion



		/// <summary>
		/// Whether the details of the alternate symbols are shown
		/// </summary>
		public bool ShowAlternateSymbolDetails
		{
			get
			{
				return _showAlternateSymbolDetails;
			}
			set
			{
				SetProperty(ref _showAlternateSymbolDetails, value, () => ShowAlternateSymbolDetails);
			}
		}

		/// <summary>
		/// Interface upwards.
		/// </summary>
		SymbolizerViewModelBase _parentViewModel;
		public SymbolizerViewModelBase ParentViewModel
		{
			get { return _parentViewModel; }
			set { _parentViewModel = value; }
		}

		public bool IsMainSymbol { get; set; } = false;

		/// <summary>
		/// The description for the stop - commits on full path update
		/// </summary>
		string _description;
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				SetProperty(ref _description, value, () => Description);
			}
		}

		/// <summary>
		/// The label for the stop - commits on full path update
		/// </summary>
		string _label;
		public string Label
		{
			get
			{
				return _label;
			}
			set
			{
				SetProperty(ref _label, value, () => Label);
			}
		}

		public bool IsEditing
		{
			get
			{
				return _editing;
			}
			set
			{
				SetProperty(ref _editing, value, () => IsEditing);
			}
		}

		/// <summary>
		/// Each row has an image
		/// The symbol image representing the symbol.
		/// </summary>
		private ImageSource _symbolImage;
		public ImageSource SymbolImage
		{
			get
			{
				return _symbolImage;
			}
			set
			{
				SetProperty(ref _symbolImage, value, () => SymbolImage);
			}
		}

		public bool IsSelected
		{
			get
			{
				return _selected;
			}
			set
			{
				SetProperty(ref _selected, value, () => IsSelected);
			}
		}

		/// <summary>
		/// The serialized XML for the symbol reference
		/// </summary>
		public string SymbolReferenceXML { get; set; }

		/// <summary>
		/// The symbol reference
		/// </summary>
		public CIMSymbolReference SymbolReference { get; set; }

		public bool HasAlternateSymbols
		{
			get
			{
				return _hasAlternateSymbols;
			}
			set
			{
				SetProperty(ref _hasAlternateSymbols, value, () => HasAlternateSymbols);
			}
		}

		/// <summary>
		/// When editing for the multi-stop we use a collection of multi-maps
		/// Only editable in CIM directly.
		/// </summary>
		public ObservableCollection<UVCBContainerBase> ScaleValuesCollection
		{
			get
			{
				return _scaleValuesCollection;
			}
			set
			{
				SetProperty(ref _scaleValuesCollection, value, () => ScaleValuesCollection);
			}
		}

		/// <summary>
		/// The indices of scale ranges within a symbolizer
		/// </summary>
		public ObservableCollection<string> StopSource
		{
			get
			{
				return _stopSource;
			}
			set
			{
				SetProperty(ref _stopSource, value, () => StopSource);
			}
		}

		/// <summary>
		/// The minimum and maximum scale of the symbol reference
		/// </summary>
		public ObservableCollection<string> MinMaxSource
		{
			get
			{
				return _minMaxSource;
			}
			set
			{
				SetProperty(ref _minMaxSource, value, () => MinMaxSource);
			}
		}

		/// <summary>
		/// The maximum scale of the symbol reference
		/// </summary>
		public double Max
		{
			get
			{
				if (SymbolReference == null)
					return 0;
				return SymbolReference.MaxScale;
			}
		}

		public void UpdateMinMaxSource()
		{
			if (SymbolReference == null)
				return;
			lock (_genericLock)
			{
				MinMaxSource.Clear();
				// A MinScale of 0 is shown as Infinity and a MaxScale of 0 as Zero. Both mean no
				// limit on that side.
				if (SymbolReference.MinScale == 0)
					MinMaxSource.Add(MultiRangeSliderControl.Infinity);
				else
					MinMaxSource.Add(SymbolReference.MinScale.ToString());
				if (SymbolReference.MaxScale == 0)
					MinMaxSource.Add(MultiRangeSliderControl.Zero);
				else
					MinMaxSource.Add(SymbolReference.MaxScale.ToString());
			}
		}

		/// <summary>
		/// Add a stop between the left and right at a new stops value
		/// This will break apart the left into the new symbol reference range
		/// 
		/// SymbolReference are immutable, it is the container that manages the min/max
		/// we strictly copy a reference into the left and right sides then adjust the stops
		/// Note: when syncing, we use the ScaleValueCollection via the ScaleRanges and 
		/// apply the symbol via the symbol reference to the collection.
		/// </summary>
		/// <param name="stopToAdd">The stop value to add</param>
		/// <returns></returns>
		internal void AddStop(string stopToAdd)
		{
			// The slider has already placed the new stop in StopSource, so the stop list is
			// rebuilt from it and sorted in descending order, with Infinity as positive infinity
			// at the head. Example: stops Infinity, 50000, 10000 give [∞, 50000, 10000].
			lock (_genericLock)
			{
				_currentScaleStops.Clear();

				foreach (var stop in StopSource)
				{
					if (stop == MultiRangeSliderControl.Infinity)
						_currentScaleStops.Add(double.PositiveInfinity);
					else
						_currentScaleStops.Add(System.Convert.ToDouble(stop));
				}
				_currentScaleStops.Sort();
				_currentScaleStops.Reverse();

				// Insertion point
				int indexLocation = _currentScaleStops.IndexOf(System.Convert.ToDouble(stopToAdd));

				double previousStop = 0;
				double nextStop = 0;
				UVCBContainerBase newVMBase = null;
				if (this is UniqueValueContainer)
				{
					newVMBase = (this as UniqueValueContainer).Copy();
				}
				else if (this is ClassBreakContainer)
				{
					newVMBase = (this as ClassBreakContainer).Copy();
				}
				else if (this is DisplayFilter)
				{
					newVMBase = new DisplayFilter(SymbolizerRes.DisplayFilterDefaultLabel, ParentViewModel as SymbolizerDisplayFilterViewModel, null);
				}
				newVMBase.IsMainSymbol = false;
				newVMBase.SymbolReference = new CIMSymbolReference();
				newVMBase.SymbolReference.Symbol = (this.SymbolReference.Symbol);

				if (((indexLocation - 1) >= 0) && ((indexLocation - 1) < _currentScaleStops.Count()))
					previousStop = _currentScaleStops[indexLocation - 1];
				if (((indexLocation + 1) >= 0) && ((indexLocation + 1) < _currentScaleStops.Count()))
					nextStop = _currentScaleStops[indexLocation + 1];
				// A MinScale of 0 means the range has no outer limit, so an infinite neighbour is
				// stored as 0. Example: adding 50000 to [∞, 50000, 10000] gives a new range of Min
				// 0 and Max 50000.
				if (previousStop == double.PositiveInfinity)
					previousStop = 0;

				newVMBase.SymbolReference.MinScale = previousStop;
				newVMBase.SymbolReference.MaxScale = System.Convert.ToDouble(stopToAdd);

				// This is assumed to be a left assignment and needs an adjustment to the one on the right before copy
				newVMBase.UpdateMinMaxSource();
				// Adjust right guy
				foreach (var srcVM in ScaleValuesCollection)
				{
					// The range that spanned previousStop..nextStop is split. It keeps the part
					// below the new stop, and its symbol and image move to the new outer range.
					// The match is exact double equality, so the neighbours must equal the stored
					// scales.
					if (srcVM.SymbolReference.MinScale == previousStop &&
					   srcVM.SymbolReference.MaxScale == nextStop)
					{
						srcVM.SymbolReference.MinScale = System.Convert.ToDouble(stopToAdd);
						srcVM.UpdateMinMaxSource();
						newVMBase.SymbolImage = srcVM.SymbolImage;
						newVMBase.SymbolReference.Symbol = (srcVM.SymbolReference.Symbol);
						break;
					}
				}
				// The insert position follows the descending stop order, but display order comes
				// from the view sorted by Max.
				if (indexLocation < ScaleValuesCollection.Count)
					ScaleValuesCollection.Insert(indexLocation, newVMBase);
				else
					ScaleValuesCollection.Add(newVMBase);
			}
		}

		/// <summary>
		/// Moves stops - only a change in the stop value, we don't add or remove
		/// </summary>
		/// <param name="oldStop">The current position</param>
		/// <param name="newStop">The new position</param>
		internal void MoveStop(string oldStop, string newStop)
		{
			// When either min or max changes, we adjust two
			if (oldStop == MultiRangeSliderControl.Infinity)
			{
				// Moving the Infinity end changes the outermost range, the one whose MinScale of 0
				// means no limit.
				var container = ScaleValuesCollection.Where(x => x.SymbolReference.MinScale == 0).FirstOrDefault();
				if (container != null)
				{
					container.SymbolReference.MinScale = System.Convert.ToDouble(newStop);
					container.UpdateMinMaxSource();
				}
			}
			else if (oldStop == MultiRangeSliderControl.MaxValue)
			{
				// Moving the MaxValue end changes the innermost range, whose MaxScale of 0 means
				// no limit.
				var container = ScaleValuesCollection.Where(x => x.SymbolReference.MaxScale == 0).FirstOrDefault();
				if (container != null)
				{
					container.SymbolReference.MaxScale = System.Convert.ToDouble(newStop);
					container.UpdateMinMaxSource();
				}
			}
			else
			{
				double oldStopValue = System.Convert.ToDouble(oldStop);
				lock (_genericLock)
				{
					// An interior stop is shared by two ranges, so the one ending there and the
					// one starting there are both updated. Dragging a stop onto an end sets that
					// side back to 0.
					foreach (var vmContainer in ScaleValuesCollection)
					{
						if (oldStopValue == vmContainer.SymbolReference.MaxScale)
						{
							if (newStop == MultiRangeSliderControl.MaxValue)
								vmContainer.SymbolReference.MaxScale = 0;
							else
								vmContainer.SymbolReference.MaxScale = System.Convert.ToDouble(newStop);
							vmContainer.UpdateMinMaxSource();
						}
						else if (oldStopValue == vmContainer.SymbolReference.MinScale)
						{
							if (newStop == MultiRangeSliderControl.Infinity)
								vmContainer.SymbolReference.MinScale = 0;
							else
								vmContainer.SymbolReference.MinScale = System.Convert.ToDouble(newStop);
							vmContainer.UpdateMinMaxSource();
						}
					}
				}
			}
		}

		internal void DeleteStop(string stopToDelete)
		{
			DeleteStop(System.Convert.ToDouble(stopToDelete));
		}

		internal void DeleteStop(double stopToDelete)
		{
			lock (_genericLock)
			{
				_currentScaleStops.Clear();

				foreach (var stop in StopSource)
				{
					if (stop == MultiRangeSliderControl.Infinity)
						_currentScaleStops.Add(double.PositiveInfinity);
					else
						_currentScaleStops.Add(System.Convert.ToDouble(stop));
				}
				// The slider has already dropped the deleted stop from StopSource, so it is added
				// back here.
				_currentScaleStops.Add(stopToDelete);
				_currentScaleStops.Sort();
				_currentScaleStops.Reverse();
				UVCBContainerBase container1 = null;
				// The range ending at the deleted stop is merged into the range that starts there.
				// The main symbol is never chosen, so when it ends at the stop nothing changes.
				container1 = ScaleValuesCollection.Where(x => !x.IsMainSymbol && x.SymbolReference.MaxScale == stopToDelete).FirstOrDefault();
				if (container1 != null)
				{
					var container2 = ScaleValuesCollection.Where(x => x.SymbolReference.MinScale == stopToDelete).FirstOrDefault();
					if (container2 != null)
					{
						// The following range takes over the outer limit. Example: deleting 50000
						// from [0..50000] and [50000..10000] leaves one range, [0..10000].
						container2.SymbolReference.MinScale = container1.SymbolReference.MinScale;
						container2.UpdateMinMaxSource();
					}
				}
				if (container1 != null)
				{
					ScaleValuesCollection.Remove(container1);
					container1 = null;
				}
			}
		}

		public ICommand StopChangedCmd
		{
			get { return _stopChangedCmd; }
		}

		internal async Task StopChanged(object sender)
		{
			try
			{
				var mrsSCEA = sender as MultiRangeSliderStopChangedEventArgs;
				if (mrsSCEA == null)
				{
					await Task.FromResult(0);
					return;
				}

				// If no stop we remove it
				if (string.IsNullOrEmpty(mrsSCEA.NewStop) && !string.IsNullOrEmpty(mrsSCEA.OldStop))
				{
					DeleteStop(mrsSCEA.OldStop);
				}
				else if (string.IsNullOrEmpty(mrsSCEA.OldStop) && !string.IsNullOrEmpty(mrsSCEA.NewStop))
				{
					AddStop(mrsSCEA.NewStop);
				}
				else
				{
					MoveStop(mrsSCEA.OldStop, mrsSCEA.NewStop);
					if (OnStopChanged != null)
					{
						var args = EventArgs.Empty;
						OnStopChanged(this, args);
					}
				}

				// After any edit, the whole collection is pushed to the parent symbolizer so it
				// can rebuild its scale ranges.
				if (this is UniqueValueContainer)
				{
					// Update the main symbolizer from the collection
					await (_parentViewModel as UniqueValueSymbolizerViewModel).UpdateScaleRanges(ScaleValuesCollection);
				}
				else if (this is ClassBreakContainer)
				{
					// Update the main symbolizer from the collection
					await (_parentViewModel as ClassbreaksSymbolizerViewModel).UpdateScaleRanges(ScaleValuesCollection);
				}

			}
			catch
			{
				// Failures are only traced, so a failed edit can leave the rows and the parent out
				// of step.
				Trace.WriteLine("MultiRangeSlider: Stop Changed failed");
			}
		}
	}
}
