using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Holds the zoom scales of one 2D map, or the viewing heights of one scene, plus their format
	/// and snapping choice. _scaleLock guards _mapScales and _customMapScales, which are replaced
	/// as whole lists, never edited in place.
	/// </summary>
	public sealed class MapScales
	{
		private List<Scale> _mapScales;
		private List<Scale> _customMapScales;
		private string _mapScaleFormat = ScalesHelper.ProjectDefaultMapScaleFormat;
		private ScaleDisplayFormat _scaleDisplayFormat = ScalesHelper.DefaultScaleDisplayFormat;
		private bool _snapToMapScales = false;
		private LinearDisplayUnit _elevationUnit = ScalesHelper.MeterUnit;
		private ArcGIS.Core.Events.SubscriptionToken _scalesChangedToken = null;
		private object _scaleLock = new object();
		private bool _makingInternalChange = false;

		public MapScales(ArcGIS.Desktop.Mapping.Map map)
		{
			if (map == null)
				throw new ArgumentNullException("map");

			Map = map;
			_makingInternalChange = false;
		}

		public ArcGIS.Desktop.Mapping.Map Map { get; private set; }

		/// <summary>
		/// True if the map is 2D.
		/// </summary>
		public bool Is2D => Map.MapType != MapType.Scene;

		/// <summary>
		/// True if the map is an image service map
		/// </summary>
		public bool IsICS
		{
			get
			{
				return Map.SpatialReference?.IsImage ?? false;
			}
		}

		/// <summary>
		/// A read only collection of current scales
		/// </summary>
		public IReadOnlyCollection<Scale> Scales
		{
			get
			{
				lock (_scaleLock)
				{
					// Returns a copy taken under the lock, so callers can enumerate it while the
					// list is swapped. Before scales have been set, _mapScales is null and ToArray
					// throws.
					return _mapScales.ToArray();
				}
			}
		}
		/// <summary>
		/// A read only collection of custom scales relevant for this map
		/// </summary>
		public IReadOnlyCollection<Scale> CustomScales
		{
			get
			{
				lock (_scaleLock)
				{
					return _customMapScales.ToArray();
				}
			}
		}
		/// <summary>
		/// The elevation unit (used for height unit when adding custom scales).  Always meters for 2D.
		/// </summary>
		public LinearDisplayUnit ElevationUnit
		{
			get
			{
				return _elevationUnit;
			}
		}
		/// <summary>
		/// The string format representing this map's scales
		/// </summary>
		public string MapScaleFormat => _mapScaleFormat;
		/// <summary>
		/// The display format for the scale.
		/// </summary>
		public ScaleDisplayFormat ScaleDisplayFormat => _scaleDisplayFormat;
		/// <summary>
		/// True if this map is set to snap to scales when zooming.
		/// </summary>
		public bool SnapToMapScales { get { return _snapToMapScales; } }
		/// <summary>
		/// This applies the display format and generates the scale objects
		/// </summary>
		/// <param name="properties">The property set to check for scales</param>
		/// <param name="creatingMap">True if this is a new map, False if the map is being opened</param>
		internal void Initialize(ArcGIS.Desktop.Mapping.IMapPropertySet properties, bool creatingMap)
		{
			//We don't really need to do anything if there are no properties
			//We are covered by the ctor and we will refresh the scales when qualified content has been loaded
			if ((properties == null) || _makingInternalChange)
				return;
			// The scene's elevation unit must be known before SetScalesProperties runs, because
			// saved heights are converted from meters into this unit.
			if (!Is2D)//Find out if this scene has feet or meter elevations.
				_elevationUnit = UnitHelper.GetMapElevationUnit(Map.URI); //For image services in scenes this returns meters.

			// Safe to repeat on every Initialize, because ConnectToEvents subscribes only while no
			// token is held.
			ConnectToEvents(true);
			bool doPublish = false;
			// True when the project defaults are empty. Then they are loaded here, and the publish
			// below happens even for a new map.
			bool refreshHeights = (ScalesHelper.ProjectDefaultMapScales?.Count ?? 0) == 0; //We still want to usually publish because the scales might have been deleted elsewhere
			if (refreshHeights)
				ScalesHelper.ProjectOpened(); //This might happen in the context of creating a map; but the aoprx would not have been refreshed at that point

			string scaleFormat;
			CIMScaleFormat cimScaleFormat = TryGetScaleFormatProperty(properties);
			List<Scale> scales = TryGetScalesProperty(properties);
			ScaleDisplayFormat? displayFormat = TryGetScaleDisplayFormatProperty(properties);
			if (displayFormat == null)
				displayFormat = ScalesHelper.DefaultScaleDisplayFormat;
			bool userCanChange = MapAndSceneSettings.DisplayTheseScalesWhenZooming?.GetValue() ?? false;
			bool isLocked = MapAndSceneSettings.DisplayTheseScalesWhenZooming?.IsLocked ?? false;
			// The application setting gives the default. The map's saved SnapToScales overrides it
			// only while that setting is not locked.
			bool snapToMapScales = userCanChange;
			if (!isLocked && properties.ContainsKey(ArcGIS.Desktop.Mapping.MapProperty.SnapToScales))
				snapToMapScales = (bool)properties.GetValue(ArcGIS.Desktop.Mapping.MapProperty.SnapToScales);
			if (IsICS)
			{
				// Image-service maps always use this fixed format and the project ICS scales,
				// ignoring any scales or format saved in the map.
				scaleFormat = @"format=0, sep=:, rev=false, dpt=100, dp=2, ts=true, autorev=true";
				scales = ScalesHelper.ProjectDefaultICSScales.ToList();
			}
			else if (Is2D)
			{
				// A saved format takes precedence. If the map has none, the project default is
				// used.
				scaleFormat = (cimScaleFormat != null ? CIMScaleFormatHelper.ToXmlFormat(cimScaleFormat) : null) ?? ScalesHelper.ProjectDefaultMapScaleFormat;
				if (scales == null || scales.Count == 0)
					scales = ScalesHelper.ProjectDefaultMapScales.ToList();
			}
			else // 3D map
			{
				scaleFormat = ScalesHelper.DefaultHeightScaleFormat;
				if (scales == null || scales.Count == 0)
					scales = ScalesHelper.ProjectDefaultSceneHeights.ToList();
			}

			// With checkChanges false, this returns true for any non-null scales.
			// convertToDisplayUnit is true because saved and default heights are in meters.
			if (SetScalesProperties(scales, scaleFormat, displayFormat, _elevationUnit, false, true, snapToMapScales))
				doPublish = true;

			// An opened map always publishes. A new map publishes only when the project defaults
			// had to be loaded first.
			if ((refreshHeights || !creatingMap) && doPublish)
				PublishScalesChangedEvent();
			//Save dormant properties.
			if (isLocked && properties.ContainsKey(ArcGIS.Desktop.Mapping.MapProperty.SnapToScales) && (snapToMapScales != (bool)properties.GetValue(ArcGIS.Desktop.Mapping.MapProperty.SnapToScales)))
				SaveToMap();
		}

		/// <summary>
		/// Applies the passed in scales to this map and publishes the new scales
		/// </summary>
		/// <param name="scales">The list of new scales</param>
		/// <param name="scaleFormat">The xml representing the scale format.</param>
		/// <param name="displayFormat">The scale display format</param>
		/// <param name="snapToMapScales">Indicates if the map should snap to the scales when zooming</param>
		/// <returns>Nothing</returns>
		public async Task ApplyScales(IReadOnlyCollection<Scale> scales, string scaleFormat, ScaleDisplayFormat? displayFormat = null, bool? snapToMapScales = null)
		{
			List<Scale> internalScales = scales?.ToList();
			// Returns early when nothing differs, so identical input causes no save and no event.
			// Heights are taken as already being in the current elevation unit.
			bool changed = SetScalesProperties(internalScales, scaleFormat, displayFormat, _elevationUnit, true, false, snapToMapScales);
			if (!changed)
				return;

			try
			{
				// While this is set, Initialize returns at once, so property sets it receives
				// during the save are ignored.
				_makingInternalChange = true;
				await SaveToMap();
			}
			catch (Exception e)
			{
				// A failed save is only logged. The new scales stay in memory and the event is
				// still published.
				Utilities.LogWarning($"Failed to save scales to map. Error: {e.Message}", false);
			}
			finally
			{
				_makingInternalChange = false;
			}

			await MapScalesChangedEvent.PublishAsync(new MapScalesChangedEventArgs(Map));
		}
		internal Task SetElevationUnit(LinearDisplayUnit elevationUnit)
		{
			if ( _elevationUnit != elevationUnit)
			{
				bool changed = false;
				lock(_scaleLock)
				{
					// 2D scales have no unit and are reused. Heights are converted from the old
					// unit, which must happen before SetScalesProperties overwrites
					// _elevationUnit.
					List<Scale> newScales = Is2D ? _mapScales : ScalesHelper.ConvertHeights(_mapScales, _elevationUnit, elevationUnit);
					// SetScalesProperties takes _scaleLock again. This works because C# lock is
					// reentrant on the same thread.
					changed = SetScalesProperties(newScales, _mapScaleFormat, _scaleDisplayFormat, elevationUnit, false, false, _snapToMapScales); //Not checking for changes; because these really changed the scales themselves
				}
				if (changed)
					return MapScalesChangedEvent.PublishAsync(new MapScalesChangedEventArgs(Map));
			}
			return Task.CompletedTask;
		}
		#region Private Methods for Initialize
		/// <summary>
		/// Tries to get then convert the map scales property.
		/// </summary>
		/// <param name="properties">A GetProperties of the Map</param>
		/// <returns>A List of scales or null.</returns>
		private List<Scale> TryGetScalesProperty(ArcGIS.Desktop.Mapping.IMapPropertySet properties)
		{
			List<Scale> scales = null;
			// A missing property, or an empty or null array, returns null so the caller falls back
			// to project defaults.
			if (properties.ContainsKey(ArcGIS.Desktop.Mapping.MapProperty.Scales))
			{
				bool is2D = Is2D;
				CIMScale[] cimScales = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMArray<CIMScale>((string)properties.GetValue(ArcGIS.Desktop.Mapping.MapProperty.Scales));
				//There are no constructors to define scales as meters (CIMScale assumes feet for heights)
				if (cimScales != null && cimScales.Length != 0)
				{
					scales = new List<Scale>();
					foreach (CIMScale cimScale in cimScales)
						scales.Add(new Scale(cimScale, is2D, ScalesHelper.MeterUnit, !is2D));
				}
			}
			return scales;
		}
		/// <summary>
		/// Tries to get the scale format property
		/// </summary>
		/// <param name="properties">A GetProperties of the Map</param>
		/// <returns>The CIM Scale Format or null</returns>
		private CIMScaleFormat TryGetScaleFormatProperty(ArcGIS.Desktop.Mapping.IMapPropertySet properties)
		{
			CIMScaleFormat cimScaleFormat = null;
			if (properties.ContainsKey(ArcGIS.Desktop.Mapping.MapProperty.ScaleFormat))
				cimScaleFormat = ArcGIS.Core.Internal.CIM.XmlUtil.FromXml<CIMScaleFormat>((string)properties.GetValue(ArcGIS.Desktop.Mapping.MapProperty.ScaleFormat));
			return cimScaleFormat;
		}
		/// <summary>
		/// Tries to get the scale display format property
		/// </summary>
		/// <param name="properties">A GetProperties of the Map</param>
		/// <returns>The scale display format or null</returns>
		private ScaleDisplayFormat? TryGetScaleDisplayFormatProperty(ArcGIS.Desktop.Mapping.IMapPropertySet properties)
		{
			ScaleDisplayFormat? scaleDisplay = null;
			if (properties.ContainsKey(ArcGIS.Desktop.Mapping.MapProperty.ScaleDisplayFormat))
				scaleDisplay = (ScaleDisplayFormat)Enum.ToObject(typeof(ScaleDisplayFormat), properties.GetValue(ArcGIS.Desktop.Mapping.MapProperty.ScaleDisplayFormat));
			return scaleDisplay;
		}
		/// <summary>
		/// Subscribes or unsubscribes to events on which the scales will be reset if they occur
		/// </summary>
		/// <param name="connect">True to connect to the events</param>
		private void ConnectToEvents(bool connect)
		{
			if (connect && _scalesChangedToken == null)
				_scalesChangedToken = ScaleHelperScalesChangedEvent.Subscribe(OnCustomScalesChanged, false);
			else if (!connect && _scalesChangedToken != null)
			{
				ScaleHelperScalesChangedEvent.Unsubscribe(_scalesChangedToken);
				_scalesChangedToken = null;
			}
		}
		/// <summary>
		/// Handles setting of custom scales when these change in other maps
		/// </summary>
		/// <returns>Async Task with nothing</returns>
		private Task OnCustomScalesChanged(System.EventArgs args)
		{
			if (Map == null)
				return Task.CompletedTask;

			// Listeners are notified even if the rebuilt custom list equals the old one.
			if (Is2D)
			{
				lock(_scaleLock)
				{
					_customMapScales = ScalesHelper.GetCustomScales(_mapScaleFormat, true).ToList();
				}
			}
			else
			{
				lock(_scaleLock)
				{
					_customMapScales = ScalesHelper.GetCustomHeights(_elevationUnit).ToList();
				}
			}
			return MapScalesChangedEvent.PublishAsync(new MapScalesChangedEventArgs(Map));
		}
		/// <summary>
		/// For two maps that were created at the same time the publish from the first to finish will subsume both publishes.
		/// </summary>
		private async void PublishScalesChangedEvent()
		{
			// Test mode blocks until listeners finish. Otherwise the event is raised on the UI
			// thread. Because this is async void, Initialize continues without waiting.
			if (FrameworkApplication.TestMode)
				MapScalesChangedEvent.PublishAsync(new MapScalesChangedEventArgs(Map)).Wait();
			else if (Utilities.IsOnUIThread)
				await MapScalesChangedEvent.PublishAsync(new MapScalesChangedEventArgs(Map));
			else
				await Utilities.StartOnUIThread(() => MapScalesChangedEvent.PublishAsync(new MapScalesChangedEventArgs(Map)));
		}
		#endregion
		/// <summary>
		/// This method does not fire MapScalesChangedEvent
		/// </summary>
		/// <param name="scales">The new scales</param>
		/// <param name="scaleFormat">The string of the format for this map</param>
		/// <param name="displayFormat">The scale display format or null to not change it</param>
		/// <param name="convertToDisplayUnit">True if the heights are meters but will still need to be converted to displayUnit</param>
		/// <param name="snapToMapScales">True to snap to the scales when zooming</param>
		/// <returns>True if anything changed</returns>
		private bool SetScalesProperties(List<Scale> scales, string scaleFormat, ScaleDisplayFormat? displayFormat, LinearDisplayUnit elevationUnit, bool checkChanges, bool convertToDisplayUnit, bool? snapToMapScales = null)
		{
			// A null display format or a null snap setting keeps the current value.
			ScaleDisplayFormat scaleFormatToUse = displayFormat ?? _scaleDisplayFormat;
			snapToMapScales = snapToMapScales ?? _snapToMapScales;
			// Null scales change nothing, including the format and unit arguments.
			if (scales == null || (checkChanges && !HaveScalePropertiesChanged(scales, scaleFormat, scaleFormatToUse, elevationUnit, snapToMapScales.Value)))
				return false;
			_mapScaleFormat = scaleFormat;
			_scaleDisplayFormat = scaleFormatToUse;
			_snapToMapScales = snapToMapScales.Value;
			// The unit is assigned before the lists are built, because the scene branch converts
			// into _elevationUnit.
			_elevationUnit = elevationUnit;
			lock (_scaleLock)
			{
				if (Is2D)
				{
					_mapScales = ScalesHelper.ScalesToScaleObjects(scales, _mapScaleFormat, true);
					_customMapScales = ScalesHelper.GetCustomScales(_mapScaleFormat, true).ToList();
				}
				else //Not 2D
				{
					if(convertToDisplayUnit)
						_mapScales = ScalesHelper.MeterHeightsToScaleObjects(scales, _elevationUnit);
					else
					{
						_mapScales = new List<Scale>();
						foreach (Scale sc in scales)
							_mapScales.Add(new Scale(sc));
					}
					_customMapScales = ScalesHelper.GetCustomHeights(_elevationUnit).ToList();
				}
				// The display format is applied only after the whole list is built, so every
				// entry, copied or converted, gets it.
				foreach(Scale s in _mapScales)
					s.ApplyDisplayFormat(_scaleDisplayFormat, false);
			}
			return true;
		}
		/// <summary>
		/// Check for scale changes
		/// </summary>
		/// <param name="scales">The list of scales</param>
		/// <param name="scaleFormat">The xml format of the scale format</param>
		/// <param name="displayFormat">The scale display format</param>
		/// <param name="elevationUnit">The Elevation unit (for heights)</param>
		/// <returns>True if any of the properties are different from the ones currently saved in the object</returns>
		private bool HaveScalePropertiesChanged(List<Scale> scales, string scaleFormat, ScaleDisplayFormat displayFormat, LinearDisplayUnit elevationUnit, bool snapToMapScales)
		{
			lock (_scaleLock)
			{
				// A difference in any single property counts as a change.
				if (scaleFormat != _mapScaleFormat || _scaleDisplayFormat != displayFormat || _snapToMapScales != snapToMapScales || !ScalesHelper.AreEqual(_elevationUnit, elevationUnit) || !ScalesHelper.AreEqual(_mapScales, scales))
					return true;
			}
			return false;
		}
		/// <summary>
		/// Persists the scales to the CIMMap
		/// </summary>
		/// <returns>Nothing</returns>
		internal Task SaveToMap()
		{
			// The map definition is read and written on the queued worker thread, as the SDK
			// requires for GetDefinition.
			return QueuedTask.Run(() =>
			{
				CIMMap mapDefinition = Map?.GetDefinition();
				if (mapDefinition != null)
				{
					List<CIMScale> cimScales = new List<CIMScale>();
					lock (_scaleLock)
					{
						if (_mapScales != null)
						{
							bool is2D = this.Is2D;
							foreach (Scale scale in _mapScales)
								cimScales.Add(new CIMScale() { Value = is2D ? ScalesHelper.ToCIMScale(scale.Value, false) : ScalesHelper.ToCIMHeight(scale.Value, _elevationUnit, true/*Project heights to the internal feet for persistence is required by Pro precedent*/), Alias = scale.Alias });
						}
					}
					// All scale properties are written back in one definition update, tagged with
					// the Scales hint.
					mapDefinition.Scales = cimScales.ToArray();
					mapDefinition.ScaleFormat = CIMScaleFormatHelper.FromXmlFormat(_mapScaleFormat);
					mapDefinition.ScaleDisplayFormat = _scaleDisplayFormat;
					mapDefinition.SnapToScales = _snapToMapScales;
					Map.SetDefinition(mapDefinition, MapUpdateHint.Scales);
				}
			}, System.Threading.Tasks.TaskCreationOptions.None);
		}
	}
}
