namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Manages settings for automatic inference.
	/// </summary>
	public static class InferenceSettings
	{
		/// <summary>
		/// Whether automatic inference is on (i.e. enabled).
		/// </summary>
		public static bool IsInferenceOn
		{
			get { return Properties.Settings.Default.InferenceIsOn; }
		}

		/// <summary>
		/// Manually sets the value of the IsInferenceOn property.
		/// </summary>
		public static void SetIsInferenceOn(bool value)
		{
			// Store, save, then publish. Publish reads IsInferenceOn back from the settings, so
			// reordering would broadcast the stale value.
			Properties.Settings.Default.InferenceIsOn = value;
			Properties.Settings.Default.Save();
			InferenceEvent.Publish();
		}

		/// <summary>
		/// Toggles the automatic inference property.
		/// </summary>
		public static void ToggleInferenceIsOn()
		{
			// Derived from the current stored value, not from a cached one.
			SetIsInferenceOn(!IsInferenceOn);
		}
	}
}
