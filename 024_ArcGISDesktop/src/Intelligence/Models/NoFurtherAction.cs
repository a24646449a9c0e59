namespace ArcGIS.Desktop.Intelligence.Models
{
	/// <summary>
	/// Utilized in a <seealso cref="RelayCommand"/> that implements the <seealso cref="ArcGIS.Desktop.Intelligence.Interfaces.ISupportBusyStatus"/> interface,
	/// will disable multiple command invokes, prior to the command sequence completing.
	/// Intended to provide a visual indicator to the User to wait.
	/// <para/>
	/// Intentionally left empty as a safety precaution to prevent the 'ISupportBusyStatus' from being turned off.
	/// If the 'ISupportBusyStatus' is no longer needed, then 'NoFurtherAction' should not be utilized.
	/// <seealso cref="RelayCommand"/> 
	/// <seealso cref="TipCommand"/>
	/// </summary>
	internal class NoFurtherAction
	{

	}
}
