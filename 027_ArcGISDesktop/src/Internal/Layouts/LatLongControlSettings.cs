using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Internal.Layouts
{
	/// <summary>
	/// Serialized settings for the Lat/Long control. The settings are not directly tied to the UI or Control.
	/// </summary>
	[Serializable]
	public class LatLongControlSettings : PropertyChangedBase
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public LatLongControlSettings()
		{
		}

		/// <summary>
		/// Direction letters are shown unless turned off.
		/// </summary>
		private bool _showCardinalDirection = true;
		/// <summary>
		/// True if direction (N, S, E, W) should be shown
		/// </summary>
		public bool ShowCardinalDirection
		{
			get
			{
				return _showCardinalDirection;
			}
			set
			{
				SetProperty(ref _showCardinalDirection, value, () => ShowCardinalDirection);
			}
		}

		/// <summary>
		/// Starts at the enum's default value.
		/// </summary>
		private LatLongEditControlViewModel.DegreeDisplayType _displayType;
		/// <summary>
		/// How degrees should be displayed
		/// </summary>
		public LatLongEditControlViewModel.DegreeDisplayType DisplayType
		{
			get
			{
				return _displayType;
			}
			set
			{
				SetProperty(ref _displayType, value, () => DisplayType);
			}
		}
	}

	/// <summary>
	/// Static class houses the global settings for the control. All Lat-Long Control views should bind to this.
	/// </summary>
	[Serializable]
	internal static class LatLongControlEnvironment
	{
		/// <summary>
		/// One shared instance, so every bound view sees the same changes through property
		/// notifications.
		/// </summary>
		private static LatLongControlSettings _latLonControlSettings = new LatLongControlSettings();

		public static LatLongControlSettings Settings
		{
			get
			{
				return _latLonControlSettings;
			}
			// Replacing the instance does not notify views already bound to the old one; they keep
			// the old object.
			internal set
			{
				_latLonControlSettings = value;
			}
		}
	}
}
