/*
 * Base for the wizard pages that gives typed access to the wizard's shared data object.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateTopology
{
    internal class TopologyWizardPageBase : WizardPage
    {
        protected bool _isValid;

        #region Public Constructors

        public TopologyWizardPageBase()
        {
        }

        #endregion

        #region Public Properties

        public TopologyWizardData WizardContent
        {
            // Throws InvalidCastException when Data holds another type.
            get { return (TopologyWizardData)this.Data; }
            set { this.Data = value; }
        }
        
        #endregion
    }
}
