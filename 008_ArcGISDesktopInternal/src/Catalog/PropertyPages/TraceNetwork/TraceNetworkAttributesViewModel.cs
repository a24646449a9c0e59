/*
 * A property page view model that shows trace network attributes and assignments held by the
 * shared TraceNetworkModel singleton. InitializeAsync passes a chain of guards: the page can show
 * properties, a data connection exists, and exactly one item is selected. It then asks the shared
 * model to load attribute properties for that item and calls AddRef. On success it raises a change
 * notification so bindings reread both collections. Uninitialize calls TraceNetworkModel.Reset
 * before the base cleanup.
 */
using ArcGIS.Desktop.Core;
using System.Windows.Controls;
using System.Diagnostics;
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System;
using ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.TraceNetwork
{
	internal class TraceNetworkAttributesViewModel : ProjectItemPropertyPage
	{
        private Item _projectItem;

        /// <summary>
        /// The collections belong to the singleton, so every page instance binds to the same lists.
        /// </summary>
        public ObservableCollection<TNAttributeViewModel> Attributes
		{
			get { return TraceNetworkModel.Instance.Attributes;  }
		}
        public ObservableCollection<TNAssignmentViewModel> Assignments
        {
            get { return TraceNetworkModel.Instance.Assignments; }
        }

        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();

                if (!CanShowProperties)
                {
                    return;
                }

                if (DataConnection == null)
                {
                    PushErrorMessage(Resources.Error_CannotConnectToDatabase, isViewError: true);
                    return;
                }

                if (this.ProjectItemManager == null || !IsSingleProjectItem)
                {
                    Trace.WriteLine("--------> TraceNetworkViewModel : Initialize failed, select one item only");
                    return;
                }

                if (this.ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
                {
                    Trace.WriteLine("--------> TraceNetworkViewModel : Initialize failed, nothing is selected");
                    return;
                }

                // Taking index 0 relies on the IsSingleProjectItem and IsProjectItemSelected
                // checks above.
                _projectItem = this.ProjectItemManager.ProjectItems[0];

                if (_projectItem == null)
                {
                    Trace.WriteLine("--------> TraceNetworkViewModel : Initialize failed, selected item is null");
                    return;
                }

                bool result = false;
                // AddRef runs only after the load completes; if the load throws, AddRef is
                // skipped.
                try
                {
                    result = 
                        await TraceNetworkModel.Instance.InitializeNetworkAttributePropertiesAsync(ProjectItem.ItemInfoValue);
                    TraceNetworkModel.AddRef();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"--------> TraceNetworkViewModel : " + $"Initialize failed, exception while retrieving topology properties: \n{ex}");
                    // The rethrow reaches the outer catch, which hides the view and pushes the
                    // error message.
                    throw;
                }

                // A false result means the selected item's data type is unsupported.
                if (!result)
                {
                    ShowView = false;
                    PushErrorMessage(Resources.Error_UnsupportedDataType, isViewError: true);
                    return;
                }

                // An empty property name tells WPF bindings that all properties changed.
                this.NotifyPropertyChanged(new PropertyChangedEventArgs(""));

                ShowView = true;
            }
            catch (Exception e)
            {
                ShowView = false;
                PushErrorMessage(Resources.Exception_RetrievingProperties, isViewError: true);
                Trace.WriteLine("--------> TraceNetworkViewModel : Initialize failed, exception while retrieving topology properties: \n");
                Trace.WriteLine("--- TraceNetworkViewModel : begin ---");
                Trace.WriteLine(e.Message);
                Trace.WriteLine("--- TraceNetworkViewModel : end ---");
            }

            // Reached after success or the outer catch, but the early returns above skip it.
            IsEnabled = true;
        }

        protected override void Uninitialize()
        {
            // The shared model is reset before the base cleanup runs.
            TraceNetworkModel.Reset();
            base.Uninitialize();
        }
    }
}
