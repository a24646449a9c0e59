/*
 * Ribbon buttons for labeling on the active map view. LabelingViewUnplacedButton flips the map's
 * draw-unplaced-labels setting and mirrors it in its checked state. The two Show…DialogButton
 * classes are enabled only when the map uses Maplex and open dialogs that edit the Maplex general
 * placement properties, saving changes through a callback. Each of these three subscribes to map
 * events in its constructor and calls Initialize to refresh its state. Dispose unsubscribes once,
 * guarded by a flag, and the finalizer calls Dispose. The last class passes false to its font-size
 * base class.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Labeling.Operations;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon
{
	/// <summary>
	/// View the unplaced labels on the map
	/// </summary>
	internal class LabelingViewUnplacedButton : Button, IDisposable
	{
		#region Private members

		/// <summary>
		/// Set by the first Dispose call so that a later explicit call or the finalizer does not
		/// unsubscribe twice.
		/// </summary>
		private bool _disposed;
		private SubscriptionToken _mapPropertyChangedToken;
		private SubscriptionToken _activeMapViewChangedToken;
		private SubscriptionToken _mapClosedToken;

		#endregion

		#region Constructor

		public LabelingViewUnplacedButton()
		{
			// Map property changes, active view switches and map closing all re-run Initialize so
			// the checked state follows the current map; the tokens are kept for Dispose.
			_mapPropertyChangedToken = MapPropertyChangedEvent.Subscribe(OnMapPropertyChangedEvent, false);
			_activeMapViewChangedToken = ActiveMapViewChangedEvent.Subscribe(OnMapChangedEvent, false);
			_mapClosedToken = MapClosedEvent.Subscribe(OnMapClosedEvent, false);

			// Runs after subscribing so the button starts with the active map's current value.
			Initialize();
		}

		~LabelingViewUnplacedButton()
		{
			Dispose();
		}

		#endregion

		#region IDisposable

		public void Dispose()
		{
			if (_disposed)
				return;
			_disposed = true;

			#region Unsubscribe from events

			if (_mapPropertyChangedToken != null)
			{
				MapPropertyChangedEvent.Unsubscribe(_mapPropertyChangedToken);
				_mapPropertyChangedToken = null;
			}
			if (_activeMapViewChangedToken != null)
			{
				ActiveMapViewChangedEvent.Unsubscribe(_activeMapViewChangedToken);
				_activeMapViewChangedToken = null;
			}
			if (_mapClosedToken != null)
			{
				MapClosedEvent.Unsubscribe(_mapClosedToken);
				_mapClosedToken = null;
			}

			#endregion
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Button on click event handler
		/// </summary>
		protected override async void OnClick()
		{
			#region pre-checks

			var activeMapView = MappingModule.ActiveMapViewInternal;
			if (activeMapView == null)
				return;

			var map = activeMapView?.Map;
			if (map == null)
				return;
			#endregion

			// The placement properties are read and written on the QueuedTask. The current value
			// is read and inverted, so true becomes false and false becomes true. IsChecked is not
			// changed here; it is refreshed by Initialize when one of the subscribed events fires.
			await QueuedTask.Run(() =>
			{
				var newProperties = map.GetGeneralPlacementProperties();
				// With no placement properties, nothing is toggled.
				if (newProperties == null)
					return;

				newProperties.DrawUnplacedLabels = !newProperties.DrawUnplacedLabels;
				map.SetGeneralPlacementProperties(newProperties);

			});
		}
		#endregion

		#region Private Members
		/// <summary>
		/// When there is no active view or map, IsChecked keeps its previous value rather than
		/// being cleared.
		/// </summary>
		private void Initialize()
		{
			Map map = null;
			var activeMapView = MappingModule.ActiveMapViewInternal;
			if (activeMapView != null)
				map = activeMapView.Map;

			if (map == null)
				return;

			this.IsChecked = map.DrawUnplacedLabels;
		}

		private void OnMapPropertyChangedEvent(MapPropertyChangedEventArgs e)
		{
			Initialize();
		}

		private void OnMapChangedEvent(ActiveMapViewChangedEventArgs e)
		{
			Initialize();
		}

		private void OnMapClosedEvent(MapClosedEventArgs e)
		{
			// After a map closes, Initialize either picks up the newly active map or leaves the
			// checked state as it was.
			Initialize();
		}
		#endregion

	}

	/// <summary>
	/// A class for the "labeling view options" button.
	/// This button's main purpose is to show the maplex abbreviation dictionary dialog box.
	/// </summary>
	internal class ShowAbbreviationDialogButton : Button, IDisposable
	{
		#region Private members

		/// <summary>
		/// Unlike the unplaced-labels button, this button does not listen for map closing.
		/// </summary>
		private ArcGIS.Core.Events.SubscriptionToken _mapPropertyChangedToken;
		private ArcGIS.Core.Events.SubscriptionToken _activeMapChangedToken;

		#endregion

		#region Constructor

		public ShowAbbreviationDialogButton()
		{
			_mapPropertyChangedToken = MapPropertyChangedEvent.Subscribe(OnMapPropertyChanged, false);
			_activeMapChangedToken = ActiveMapViewChangedEvent.Subscribe(OnMapChanged, false);

			Initialize();
		}

		~ShowAbbreviationDialogButton()
		{
			Dispose();
		}

		#endregion

		#region IDisposable

		bool _disposed = false;
		public void Dispose()
		{
			if (_disposed)
				return;

			_disposed = true;

			if (_mapPropertyChangedToken != null)
			{
				MapPropertyChangedEvent.Unsubscribe(_mapPropertyChangedToken);
				_mapPropertyChangedToken = null;
			}
			if (_activeMapChangedToken != null)
			{
				ActiveMapViewChangedEvent.Unsubscribe(_activeMapChangedToken);
				_activeMapChangedToken = null;
			}
		}
		#endregion

		#region private events

		/// <summary>
		/// The button is enabled only for maps that use Maplex; with no map, Enabled keeps its last
		/// value.
		/// </summary>
		private void Initialize()
		{
			var map = MappingModule.ActiveMapViewInternal != null ? MappingModule.ActiveMapViewInternal.Map : null;
			if (map == null)
				return;

			this.Enabled = map.UsesMaplex;
		}
		private void OnMapPropertyChanged(MapPropertyChangedEventArgs e)
		{
			Initialize();
		}
		private void OnMapChanged(ActiveMapViewChangedEventArgs e)
		{
			Initialize();
		}
		#endregion

		#region Overrides

		protected override async void OnClick()
		{
			var map = MappingModule.ActiveMapViewInternal?.Map;
			if (map == null)
				return;

			try
			{
				// The cast yields null for placement properties that are not Maplex, and the click
				// then does nothing.
				var generalPlacementProps = await QueuedTask.Run(() =>
				{
					return map.GetGeneralPlacementProperties();
				}) as CIMMaplexGeneralPlacementProperties;

				if (generalPlacementProps == null)
					return;

				// The save callback receives the edited properties and passes on only their
				// Dictionaries; when the properties or their dictionaries are null, it returns an
				// already completed task.
				var maplexAbbreviationDictionaryViewModel = new MaplexAbbreviationDictionaryViewModel(
					generalPlacementProps,
					(generalPlacementProperties) =>
					{
						if (generalPlacementProperties?.Dictionaries != null)
							return SaveMaplexDictionaries(generalPlacementProperties.Dictionaries);
						return Task.FromResult(0);
					});

				// The view model is initialized before the dialog is shown.
				maplexAbbreviationDictionaryViewModel.Initialize();
				DialogManager.ShowDialog(maplexAbbreviationDictionaryViewModel, null, null);
			}
			catch (Exception ex)
			{
				// Any failure while fetching or showing is written to the trace and not rethrown.
				Trace.WriteLine("--- ShowAbbreviationDialogButton : begin ---");
				Trace.WriteLine(ex);
				Trace.WriteLine("--- ShowAbbreviationDialogButton : end ---");
			}
		}

		/// <summary>
		/// Returns false when there is no map, when the current properties are not Maplex, or when
		/// applying them throws, and true otherwise.
		/// </summary>
		private Task<bool> SaveMaplexDictionaries(CIMMaplexDictionary[] dictionaries)
		{
			var map = MappingModule.ActiveMapView?.Map;
			if (map == null)
				return Task.FromResult(false);

			return QueuedTask.Run(() =>
			{
				try
				{
					// Get the latest general placement properties (could have changed)
					var generalPlacementProps = map.GetGeneralPlacementProperties() as CIMMaplexGeneralPlacementProperties;

					if (generalPlacementProps == null)
						return false;

					// Only the dictionaries come from the dialog, so other placement changes made
					// since the dialog opened are kept.
					generalPlacementProps.Dictionaries = dictionaries;
					// The change is applied through an operation run by the map's OperationManager
					// rather than by setting the properties directly.
					UpdateGeneralPlacementPropertiesOperation op = new UpdateGeneralPlacementPropertiesOperation(
						map, generalPlacementProps, OperationsRes.LabelingDictionaryUpdate);
					map.OperationManager.Do(op);

					return true;
				}
				catch
				{
					Trace.WriteLine("-----> MaplexAbbreviationDictionary : Failed to save dictionary");
					return false;
				}
			});
		}

		#endregion
	}

	/// <summary>
	/// A class for the "labeling view options" button.
	/// This button's main purpose is to show the maplex key number group dialog box.
	/// </summary>
	internal class ShowKeyNumberGroupDialogButton : Button, IDisposable
	{
		#region Private members

		private ArcGIS.Core.Events.SubscriptionToken _mapPropertyChangedToken;
		private ArcGIS.Core.Events.SubscriptionToken _activeMapViewChangedToken;

		#endregion

		#region Constructor

		public ShowKeyNumberGroupDialogButton()
		{
			_mapPropertyChangedToken = MapPropertyChangedEvent.Subscribe(OnMapPropertyChanged, false);
			_activeMapViewChangedToken = ActiveMapViewChangedEvent.Subscribe(OnMapChanged, false);

			Initialize();
		}

		~ShowKeyNumberGroupDialogButton()
		{
			Dispose();
		}

		#endregion

		#region IDisposable

		bool _disposed = false;
		public void Dispose()
		{
			if (_disposed)
				return;

			_disposed = true;

			if (_mapPropertyChangedToken != null)
			{
				MapPropertyChangedEvent.Unsubscribe(_mapPropertyChangedToken);
				_mapPropertyChangedToken = null;
			}
			if (_activeMapViewChangedToken != null)
			{
				ActiveMapViewChangedEvent.Unsubscribe(_activeMapViewChangedToken);
				_activeMapViewChangedToken = null;
			}
		}
		#endregion

		#region private events

		private void Initialize()
		{
			var map = MappingModule.ActiveMapViewInternal != null ? MappingModule.ActiveMapViewInternal.Map : null;
			if (map == null)
				return;

			// Same Maplex-only enablement as the abbreviation button.
			this.Enabled = map.UsesMaplex;
		}
		private void OnMapPropertyChanged(MapPropertyChangedEventArgs e)
		{
			Initialize();
		}
		private void OnMapChanged(ActiveMapViewChangedEventArgs e)
		{
			Initialize();
		}
		#endregion

		#region Overrides

		protected override async void OnClick()
		{
			var map = MappingModule.ActiveMapViewInternal?.Map;
			if (map == null)
				return;

			try
			{
				var generalPlacementProps = await QueuedTask.Run(() =>
				{
					return map.GetGeneralPlacementProperties();
				}) as CIMMaplexGeneralPlacementProperties;

				if (generalPlacementProps == null)
					return;

				// Unlike the dictionary dialog, this callback hands over the whole edited
				// properties object.
				var maplexKeyNumberGroupViewModel = new MaplexKeyNumberGroupViewModel(
					generalPlacementProps,
					(generalPlacementProperties) =>
					{
						if (generalPlacementProperties != null)
							return SaveKeyNumberGroup(generalPlacementProperties);
						return Task.FromResult(0);
					});

				maplexKeyNumberGroupViewModel.Initialize();
				DialogManager.ShowDialog(maplexKeyNumberGroupViewModel, null, null);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- ShowKeyNumberGroupDialogButton : begin ---");
				Trace.WriteLine(ex);
				Trace.WriteLine("--- ShowKeyNumberGroupDialogButton : end ---");
			}
		}

		/// <summary>
		/// Writes the entire properties object straight to the map on the QueuedTask. It returns a
		/// completed task when the map or properties are null. The try covers only the code before
		/// the task is queued. An exception inside the queued work ends up in the returned task,
		/// while one thrown before it is traced and the method returns null.
		/// </summary>
		private Task SaveKeyNumberGroup(CIMMaplexGeneralPlacementProperties generalPlacementProperties)
		{
			try
			{
				var map = MappingModule.ActiveMapViewInternal?.Map;
				if (map == null || generalPlacementProperties == null)
					return Task.FromResult(0);

				return QueuedTask.Run(() =>
				  {
					  map.SetGeneralPlacementProperties(generalPlacementProperties);
				  });
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- ShowKeyNumberGroupDialogButton : begin ---");
				Trace.WriteLine(ex);
				Trace.WriteLine("--- ShowKeyNumberGroupDialogButton : end ---");
			}
			return null;
		}

		#endregion
	}

	/// <summary>
	/// Passes false to TextSymbolFontSizeButtonBase; all other behaviour comes from that base
	/// class.
	/// </summary>
	internal class TextSymbolDecreaseFontSizeButton : TextSymbolFontSizeButtonBase
	{
		internal TextSymbolDecreaseFontSizeButton() : base(false) { }
	}
}
