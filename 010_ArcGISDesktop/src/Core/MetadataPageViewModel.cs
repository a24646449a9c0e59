/*
 * Wizard page view model that becomes valid on initialization and gives first focus to its view's
 * summary text box, or to nothing when the view is not a MetadataPageView.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
    internal class MetadataPageViewModel : NewPortalProjectWizardPageBase
    {

        protected override System.Windows.FrameworkElement FirstFocusControl
        {
            get
            {
                var view = (this as IView).View as MetadataPageView;
                return view?.SummaryTextBox;
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            IsValid = true;
        }
    }
}
