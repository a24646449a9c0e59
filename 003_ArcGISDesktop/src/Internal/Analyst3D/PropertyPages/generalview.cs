/*
 * Hosts the general property page and refreshes it when it becomes visible. This happens only when
 * the LAS-dataset-selected state is active and the dataset reports itself dirty. In that case it
 * reloads the view model's properties and marks the page modified.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
    internal partial class GeneralView : UserControl
    {
        public GeneralView()
        {
            InitializeComponent();
            IsVisibleChanged += OnPageVisibilityChanged;
        }

        internal async void OnPageVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // only call calculateProperties if page is being unhidden.
            if (!(((bool)(e.NewValue)) == true)) { return; }

            if (!FrameworkApplication.State.Contains("esri_project_lasDatasetSelected"))
                return;

            // Any other DataContext type leaves the page unchanged.
            if (this.DataContext is GeneralViewModel vm)
            {
                // if the dataset is dirty, call CalculateProperties
                if (await Analyst3DDatasetHelper.QueryDatasetDirtyAsync(vm.DatasetInterop))
                {
                    await vm.CalculateProperties();
                    vm.SetIsModified(true);
                }
            }
        }
    }
}
