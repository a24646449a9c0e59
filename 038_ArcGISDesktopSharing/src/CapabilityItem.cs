namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// One web capability of a service definition draft (FacadeManifest.GetCapabilities / SetCapabilities):
	/// its name, whether the draft turns it on and whether the user may toggle it. A value type: the manifest
	/// fills one item again and again and adds a copy of it to its list each time.
	/// </summary>
	internal struct CapabilityItem
	{
		public string name;

		public bool enabled;

		public bool canModify;

		/// <summary>
		/// Starts the item over for the named capability, turned off.
		/// </summary>
		public void Init(string capabilityName)
		{
			name = capabilityName;
			enabled = false;
			canModify = false;
		}
	}
}
