namespace ArcGIS.Desktop.Intelligence.Interfaces
{
	/// <summary>
	/// Interface class to create and manage Feature Flags
	/// </summary>
	internal interface IFlagManager
	{
		/// <summary>
		/// Checks whether the feature flag is enabled by its flagname
		/// </summary>
		bool IsEnabled(string flagName);

		/// <summary>
		/// Enables/Disables the feature by its flagname
		/// </summary>
		void Set(string flagName, bool enable = true);
	}
}
