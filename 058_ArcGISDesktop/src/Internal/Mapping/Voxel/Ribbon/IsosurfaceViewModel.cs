/*
 * A view model for a ribbon control that lists the isosurfaces of the most recently selected voxel
 * layer, tracks which one is pinned and lets the user edit the selected isosurface's value. The
 * list is rebuilt from the layer's isosurface groups, behind a "None" placeholder, when
 * isosurfaces on that layer are created or removed. Property-change events for pinning and value
 * are mirrored back into the matching properties. The _busy flag marks these internal updates so
 * the setters do not write them back to the layer. User edits of Value are debounced by a
 * one-second timer and sent to the voxel layer service on the worker thread; a pending edit is
 * flushed when the selection changes or on Dispose.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel.Ribbon
{
	class IsosurfaceViewModel : CustomControl
	{
		#region private members
		/// <summary>
		/// Makes Dispose run its unhooking only once.
		/// </summary>
		private bool _disposed;
		// The table of contents hooked at construction, so Dispose unhooks the same one.
		private readonly MapTOC _toc = MappingModule.ActiveTOC;
		/// <summary>
		/// While true, the PinnedIsosurface and Value setters only store and notify; they neither
		/// pin, unpin nor start the debounce timer.
		/// </summary>
		private bool _busy;
		private bool _initializing;
		/// <summary>
		/// Guards _initializing so that a nested or concurrent Initialize returns instead of
		/// loading twice.
		/// </summary>
		private object _initializingLock = new object();
		private VoxelLayer _voxelLayer;
		private DispatcherTimer _valueChangedDelayTimer;
		/// <summary>
		/// Without a selected isosurface the value range is unbounded.
		/// </summary>
		private double _valueMinimum = double.MinValue;
		private double _valueMaximum = double.MaxValue;
		private double _value;
		/// <summary>
		/// The first list entry; choosing it as the pinned isosurface means unpinning.
		/// </summary>
		private Isosurface _noneIsosurface = new Isosurface(new CIMIsosurface() { Name = "None" }, null, null);
		private Isosurface _pinnedIsosurface;
		private Isosurface _selectedIsosurface;
		private readonly ObservableCollection<Isosurface> _isosurfaces = new ObservableCollection<Isosurface>();
		#endregion

		#region constructors
		public IsosurfaceViewModel()
		{
			_toc.SelectedLayers.CollectionChanged += SelectedLayers_CollectionChanged;
			_toc.SelectedIsosurfaces.CollectionChanged += IsosurfaceViewModel_CollectionChanged;

			VoxelIsosurfacePropertyChangedEvent.Subscribe(OnVoxelIsosurfacePropertyChanged);
			VoxelIsosurfaceCreatedEvent.Subscribe(OnVoxelIsosurfaceCreated);
			VoxelIsosurfaceRemovedEvent.Subscribe(OnVoxelIsosurfaceRemoved);

			// Each user change of Value restarts this timer, so only the value left standing for
			// one second is applied. For example, edits at 0, 400 and 900 ms give a single update
			// at about 1900 ms.
			_valueChangedDelayTimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(1000.0) };
			_valueChangedDelayTimer.Tick += _valueChangedDelayTimer_Tick;

			// This returns early when no voxel layer is selected; OnUpdate and layer selection
			// changes retry until Initialized is true.
			Initialize();
		}

		protected override void OnUpdate()
		{
			if (!Initialized)
				Initialize();
		}

		private void IsosurfaceViewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// The first selected isosurface becomes the selection; an empty selection sets null.
			SelectedIsosurface = MappingModule.ActiveTOC.SelectedIsosurfaces.FirstOrDefault();
		}

		private void Initialize()
		{
			try
			{
				if (Initialized)
				{
					return;
				}

				// A non-voxel selection leaves Initialized false, so a later call can try again.
				_voxelLayer = MappingModule.ActiveTOC.MostRecentlySelectedLayer as VoxelLayer;
				if (_voxelLayer is null)
				{
					return;
				}

				lock (_initializingLock)
				{
					if (_initializing)
						return;
					_initializing = true;
				}

				// The finally block runs on every exit, including the early returns, so Enabled
				// always ends up true again.
				Enabled = false;
				NotifyPropertyChanged(() => Enabled);

				LoadIsosurfaces();

				SelectedIsosurface = MappingModule.ActiveTOC.SelectedIsosurfaces.FirstOrDefault();

				// Once this is true, Initialize returns at once, so _voxelLayer is not replaced by
				// later layer selections.
				Initialized = true;

				return;
			}
			catch
			{
				Trace.WriteLine($"--------> LabFailed to query fields");
				return;
			}
			finally
			{
				Enabled = true;
				NotifyPropertyChanged(() => Enabled);

				lock (_initializingLock)
				{
					_initializing = false;
				}
			}
		}

		private Task OnVoxelIsosurfaceRemoved(VoxelIsosurfaceRemovedEventArgs arg)
		{
			if (!Initialized)
			{
				return Task.CompletedTask;
			}

			if (arg is null)
			{
				return Task.CompletedTask;
			}

			// The list is reloaded only if a removed isosurface belonged to the layer shown here.
			if (arg.RemovedIsosurfaces.Any(p => p.VoxelLayer == _voxelLayer))
				LoadIsosurfaces();

			return Task.CompletedTask;
		}

		private Task OnVoxelIsosurfaceCreated(VoxelIsosurfaceCreatedEventArgs arg)
		{
			if (!Initialized)
			{
				return Task.CompletedTask;
			}

			if (arg is null || arg.Isosurface is null || arg.Isosurface.VoxelLayer != _voxelLayer)
			{
				return Task.CompletedTask;
			}

			LoadIsosurfaces();

			return Task.CompletedTask;
		}

		private Task OnVoxelIsosurfacePropertyChanged(VoxelIsosurfacePropertyChangedEventArgs arg)
		{
			if (!Initialized)
			{
				return Task.CompletedTask;
			}

			if (arg is null || arg.Layer != _voxelLayer)
			{
				return Task.CompletedTask;
			}

			try
			{
				// Set busy so that the pin and value changes taken from the event are not written
				// back or debounced again.
				_busy = true;

				for (var i = 0; i < arg.Properties.Length; ++i)
				{
					// The event arrays are parallel by index: the group is found by variable name
					// and the isosurface by item index, and entries that match nothing are
					// skipped.
					var group = _voxelLayer.IsosurfaceGroups.FirstOrDefault(p => p.Name == arg.VariableNames[i]);
					var isosurface = group?.Isosurfaces.ElementAtOrDefault(arg.ItemIndices[i]);
					if (isosurface != null)
					{
						if (arg.Properties[i] == VoxelIsosurfaceProperty.IsPinned)
						{
							// Unpinning clears the pin shown here only if it was the isosurface
							// shown as pinned; unpinning another one leaves it alone.
							if (!((bool)arg.Values[i]))
							{
								if (PinnedIsosurface == isosurface)
									PinnedIsosurface = _noneIsosurface;
							}
							else
							{
								PinnedIsosurface = isosurface;
							}
						}
						else if (arg.Properties[i] == VoxelIsosurfaceProperty.Value && SelectedIsosurface == isosurface)
						{
							// Value follows only changes to the currently selected isosurface.
							Value = (double)arg.Values[i];
						}
					}
				}
			}
			finally
			{
				_busy = false;
			}

			return Task.CompletedTask;
		}
		#endregion

		#region event handlers
		private void SelectedLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			Initialize();
		}

		/// <summary>
		/// Applies the last debounced value to the selected isosurface on the worker thread.
		/// SelectedIsosurface and Value are read when the tick fires.
		/// </summary>
		private void _valueChangedDelayTimer_Tick(object sender, EventArgs e)
		{
			// The timer is stopped so the edit is applied once; the SelectedIsosurface setter and
			// Dispose also call this directly to flush a pending edit.
			_valueChangedDelayTimer.Stop();

			// Both are read on the UI thread when the tick fires, before the work is queued.
			var isosurface = SelectedIsosurface;
			var value = Value;

			QueuedTask.Run(
				() =>
				{
					MappingModule.Current.VoxelLayerService.UpdateVoxelIsosurface(
						InternalProjectExtensions.GetID(ArcGIS.Desktop.Core.Project.Current),
						isosurface.VoxelLayer.Map.URI,
						isosurface.VoxelLayer.URI,
						new[] { isosurface.Variable },
						new[] { isosurface.ItemIndex },
						VoxelIsosurfaceProperty.Value,
						new object[] { value });
				});
		}
		#endregion

		#region private methods
		private void LoadIsosurfaces()
		{
			// Busy suppresses the SetPinned calls that PinnedIsosurface would otherwise make while
			// the list is rebuilt.
			_busy = true;

			Isosurfaces.Clear();
			Isosurfaces.Add(_noneIsosurface);

			// If several isosurfaces are pinned, the last one in group order wins; if none are,
			// the placeholder is used.
			var pinnedIsosurface = _noneIsosurface;
			if (_voxelLayer != null)
			{
				foreach (var group in _voxelLayer.IsosurfaceGroups)
				{
					foreach (var isosurface in group.Isosurfaces)
					{
						Isosurfaces.Add(isosurface);

						if (isosurface.IsPinned)
							pinnedIsosurface = isosurface;
					}
				}
			}

			PinnedIsosurface = pinnedIsosurface;

			_busy = false;
		}

		private async Task InitializeIsosurfaceValuePropertiesAsync()
		{
			if (IsIsosurfaceSelected)
			{
				var valueMinimum = 0.0;
				var valueMaximum = 0.0;

				// The value range comes from the variable's statistics, which are queried on the
				// worker thread.
				await QueuedTask.Run(() =>
				{
					SelectedIsosurface.VoxelLayer.QueryVariableStatistics(SelectedIsosurface.Variable, out valueMinimum, out valueMaximum);
				});

				ValueMinimum = valueMinimum;
				ValueMaximum = valueMaximum;

				_busy = true;
				// Set under busy so that loading the stored value does not start the debounce
				// timer.
				Value = SelectedIsosurface.VariableValue;
				_busy = false;
			}
			else
			{
				ValueMinimum = double.MinValue;
				ValueMaximum = double.MaxValue;

				_busy = true;
				Value = 0.0;
				_busy = false;
			}
		}

		/// <summary>
		/// Fire-and-forget: this finds whichever isosurface the layer has pinned and unpins it, and
		/// does nothing when none is pinned.
		/// </summary>
		private async void ClearPinnedIsosurface()
		{
			var previousPinnedIsosurface = GetPinnedIsosurface(_voxelLayer);
			if (previousPinnedIsosurface is null)
				return;

			await previousPinnedIsosurface.SetPinned(false);
		}

		/// <summary>
		/// Returns the first pinned isosurface in group order, or null.
		/// </summary>
		private Isosurface GetPinnedIsosurface(VoxelLayer voxelLayer)
		{
			foreach (var group in voxelLayer.IsosurfaceGroups)
			{
				foreach (var isosurface in group.Isosurfaces)
				{
					if (isosurface.IsPinned)
						return isosurface;
				}
			}

			return null;
		}
		#endregion

		#region public properties
		public ObservableCollection<Isosurface> Isosurfaces
		{
			get => _isosurfaces;
		}

		public Isosurface PinnedIsosurface
		{
			get => _pinnedIsosurface;
			set
			{
				if (SetProperty(ref _pinnedIsosurface, value, () => PinnedIsosurface))
				{
					// Only a user change acts: choosing a real isosurface pins it, and choosing
					// the placeholder unpins the layer's current pin.
					if (!_busy)
					{
						if (PinnedIsosurface != _noneIsosurface)
						{
							Util.NonAwaitCall(() => PinnedIsosurface.SetPinned(true));
						}
						else
						{
							ClearPinnedIsosurface();
						}
					}
				}
			}
		}

		public Isosurface SelectedIsosurface
		{
			get => _selectedIsosurface;
			set
			{
				// A pending edit belongs to the previous isosurface, and the tick reads
				// SelectedIsosurface, so it must be flushed before the field changes.
				if (_valueChangedDelayTimer.IsEnabled && value != _selectedIsosurface)
					_valueChangedDelayTimer_Tick(this, EventArgs.Empty);

				if (SetProperty(ref _selectedIsosurface, value, () => SelectedIsosurface))
				{
					// Not awaited, so the range and value fill in after the statistics query
					// finishes.
					InitializeIsosurfaceValuePropertiesAsync();
					NotifyPropertyChanged(() => IsIsosurfaceSelected);
				}
			}
		}

		public bool IsIsosurfaceSelected
		{
			get => SelectedIsosurface != null;
		}

		public double Value
		{
			get => _value;
			set
			{
				if (SetProperty(ref _value, value, () => Value))
				{
					if (!_busy)
					{
						// Stop then Start restarts the full one-second wait on each change.
						_valueChangedDelayTimer.Stop();
						_valueChangedDelayTimer.Start();
					}
				}
			}
		}

		public double ValueMinimum
		{
			get => _valueMinimum;
			set
			{
				SetProperty(ref _valueMinimum, value, () => ValueMinimum);
			}
		}

		public double ValueMaximum
		{
			get => _valueMaximum;
			set
			{
				SetProperty(ref _valueMaximum, value, () => ValueMaximum);
			}
		}

		public bool Initialized { get; private set; }
		#endregion

		#region Dispose
		public void Dispose()
		{
			if (_disposed)
				return;

			_toc.SelectedLayers.CollectionChanged -= SelectedLayers_CollectionChanged;
			_toc.SelectedIsosurfaces.CollectionChanged -= IsosurfaceViewModel_CollectionChanged;

			VoxelIsosurfacePropertyChangedEvent.Unsubscribe(OnVoxelIsosurfacePropertyChanged);
			VoxelIsosurfaceCreatedEvent.Unsubscribe(OnVoxelIsosurfaceCreated);
			VoxelIsosurfaceRemovedEvent.Unsubscribe(OnVoxelIsosurfaceRemoved);

			// A pending edit is flushed before the tick handler is detached.
			if (_valueChangedDelayTimer.IsEnabled)
				_valueChangedDelayTimer_Tick(this, EventArgs.Empty);

			_valueChangedDelayTimer.Tick -= _valueChangedDelayTimer_Tick;

			_disposed = true;
		}
		#endregion
	}
}
