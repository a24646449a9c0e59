/*
 * A list box entry for one configuration view, built from a ComponentElement. The constructor
 * shows the element's buttonImage attribute as a 24 by 24 uniformly scaled image and takes the
 * screen tip header, description and automation id from the element. ViewID and ViewName read the
 * element's id and L_name attribute, and ConfigurationView creates the view model on first access
 * and caches it.
 */
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Workflow.Views
{
    /// <summary>
    /// Represents a configuration view and the list box item that holds it on the configuration view list box
    /// </summary>
    internal class UserConfigurationViewListBoxItem : ListBoxItem
    {
        private ComponentElement viewEntry;
        private IUserConfigurationViewModel view;
        public UserConfigurationViewListBoxItem(ComponentElement viewEntry)
        {
            this.viewEntry = viewEntry;

            Image img = new Image();
            img.Width = 24;
            img.Height = 24;
            img.Stretch = Stretch.Uniform;
            ImageSource imgSource = BitmapUtil.GetImageSource(viewEntry.ReadAttribute("buttonImage"));
            img.Source = imgSource;

            Content = img;

            ScreenTipService.SetScreenTipHeader(this, viewEntry.ReadAttribute("buttonTooltipHeader"));
            ScreenTipService.SetScreenTipDescription(this, viewEntry.ReadAttribute("buttonTooltip"));
            AutomationProperties.SetAutomationId(this, viewEntry.ID);
        }

        public string ViewID
        {
            get { return viewEntry.ID; }
        }

        public string ViewName
        {
            get { return viewEntry.ReadAttribute("L_name"); }
        }

        public IUserConfigurationViewModel ConfigurationView
        {
            get
            {
                // The cast yields null when the created component is not an
                // IUserConfigurationViewModel, and a null cache means creation is tried again on
                // the next access.
                if (view == null)
                {
                    view = viewEntry.CreateComponent() as IUserConfigurationViewModel;
                }
                return view;
            }
        }
    }
}
