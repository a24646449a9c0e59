using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Common.Controls
{
    /// <summary>
    /// Base class for pages that provide a wizard
    /// </summary>
    abstract class PagedWizardPage : ViewModelBase
    {
        /// <summary>
        /// Defaults to true; derived pages override it to disable moving to the next page.
        /// </summary>
        public virtual bool IsNextEnabled => true;
    }
}
