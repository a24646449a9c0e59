/*
 * Declares two calls that open the image observation and new investigation wizards.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalIntelConfigurationModule
	{
		void OpenImageObservationWizard();

		void OpenNewInvestigationWizard();
	}
}
