/*
 * Code-behind that gives both tag controls the read-only tag template when that resource is a
 * DataTemplate. On each load it asks its SummaryPageViewModel to rebuild the shared group list.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
    internal partial class SummaryPageView : UserControl
    {
        public SummaryPageView()
        {
            InitializeComponent();

            // FindResource throws when the key is missing; the pattern test only skips a resource
            // of another type.
            if (this.FindResource("ReadOnlyTagTemplate") is DataTemplate tagtemplate)
            {
                TagControl.TagTemplate = tagtemplate;
                SharingGroupsTagControl.TagTemplate = tagtemplate;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is SummaryPageViewModel vm)
            {
                vm.UpdateSharedGroups();
            }
        }
    }
}
