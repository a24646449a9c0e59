using static ArcGIS.Desktop.Internal.Core.SettingsHelper;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Methods related to the ArcGIS Pro Navigation settings found in the Mapping options
	/// </summary>
	public class NavigationOptions
	{
		/// <summary>
		/// Created only within this assembly.
		/// </summary>
		internal NavigationOptions() { }

		/// <summary>
		/// Gets or sets the on screen 2D navigator mode.
		/// </summary>
		public NavigatorMode OnScreen2DNavigatorMode
		{
			get { return (NavigatorMode)MappingSettings.Default2DNavigationMode; }
			set
			{
				// Stored as uint; the enum is cast with no range check.
				MappingSettings.Default2DNavigationMode = (uint)value;
			}
		}

		/// <summary>
		/// Gets or sets the on screen 3D navigator mode.
		/// </summary>
		public NavigatorMode OnScreen3DNavigatorMode
		{
			get { return (NavigatorMode)MappingSettings.Default3DNavigationMode; }
			set
			{
				MappingSettings.Default3DNavigationMode = (uint)value;
			}
		}

		/// <summary>
		/// Gets or sets the default on screen navigation control scale.
		/// </summary>
		/// <remarks>
		/// Setter values must be in [0.0,1.0];
		/// If under 0.001 then the scale is set to zero, the control is effectively removed.
		/// </remarks>
		public double DefaultNavigationControlScale
		{
			get { return MappingSettings.DefaultNavigationControlScale; }
			set
			{
				// Clamped to 0.0 through 1.0; for example 0.0005 becomes 0, removing the control,
				// and 1.5 becomes 1.0.
				if (value < 0.001)
					value = 0.0;
				if (value > 1.0)
					value = 1.0;

				MappingSettings.DefaultNavigationControlScale = value;
			}
		}

		/// <summary>
		/// Gets or sets the autopilot speed setting.
		/// </summary>
		/// <remarks>
		/// Setter values must be in [0.0, 10.0].  
		/// If under 0.001 it is set to zero, speed is effectively disabled.
		/// </remarks>
		public double AutoPilotSpeed
		{
			get { return MappingSettings.AutoPilotSpeed; }
			set
			{
				// Clamped to 0.0 through 10.0; for example 12 becomes 10 and 0.0009 becomes 0.
				if (value < 0.001)
					value = 0.0;
				if (value > 10.0)
					value = 10.0;

				// The asynchronous setter is not awaited, so the getter may still return the old
				// speed right after this returns.
				MappingSettings.SetAutoPilotSpeedAsync(value);
			}
		}
	}
}
