/*
 * Gives each import wizard page typed access to the shared wizard Data as ImportWizardData.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.ImportXMLWorkspaceDocument
{
	internal class ImportWizardPageBase : WizardPage
	{
		internal ImportWizardPageBase() { }
		public ImportWizardData ImportWizardData { get => (ImportWizardData)Data; set => Data = value; }
	}
}
