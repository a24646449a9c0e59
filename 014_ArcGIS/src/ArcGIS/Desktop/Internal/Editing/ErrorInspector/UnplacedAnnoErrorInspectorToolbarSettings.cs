using ArcGIS.Desktop.Editing;

namespace ArcGIS.Desktop.Internal.Editing.ErrorInspector
{
		/// <summary>
		/// Toolbar settings for the unplaced annotation error inspector; it adds no state of its
		/// own to the base settings.
		/// </summary>
		internal sealed class UnplacedAnnoErrorInspectorToolbarSettings : ErrorInspectorToolbarSettings
		{
				// Public Methods (1) 

				/// <summary>
				/// Sets the properties back to their default values.
				/// </summary>
				public override void SetDefaults()
				{
						// Restores the inherited defaults; this class has no further settings to
						// reset.
						base.SetDefaults();

				}
		}
}
