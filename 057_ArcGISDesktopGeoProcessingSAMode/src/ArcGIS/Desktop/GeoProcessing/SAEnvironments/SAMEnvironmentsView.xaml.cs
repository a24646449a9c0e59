/*
 * Code-behind for the environments window. OK commits the view model's changes and closes the
 * window, and Cancel only closes it. Closing by any route calls Rollback.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing.SAModels;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Markup;

namespace ArcGIS.Desktop.GeoProcessing.SAEnvironments
{
    /// <summary>
    /// Interaction logic for SAMEnvironmentsView.xaml
    /// </summary>
    internal partial class SAMEnvironmentsView : MetroWindow, IComponentConnector
    {
        public SAMEnvironmentsView()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Roll back changes that were not committed
            (DataContext as SAMEnvironmentsViewModel).Rollback();

            base.OnClosed(e);
        }

        private void Button_Cancel(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Button_OK(object sender, RoutedEventArgs e)
        {
            // Commit the changes
            (this.DataContext as SAMEnvironmentsViewModel).Commit();

            // Close runs OnClosed, so Rollback follows Commit right away; the dirty check runs
            // after the window has closed.
            Close();

            if (ArcGIS.Desktop.Core.Project.Current.IsDirty)
            {
                var utils = new SAModelsUtil();
                utils.PromoteSuitabilityEnvironments(0);
            }
        }


    }
}
