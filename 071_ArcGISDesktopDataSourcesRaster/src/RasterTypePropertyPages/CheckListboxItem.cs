/*
 * Represents one labelled, checkable entry in a list owned by an LASDViewModel host. Its check
 * state raises change notifications, and its command switches the host's active predefined filter
 * to the custom filter value.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using System.Windows.Input;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Editing.Attributes;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Controls;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using System.Windows.Controls.Primitives;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
    internal class CheckListboxItem : ViewModelBase
    {
        /// <summary>
        /// Entries start out checked until a binding or caller assigns false.
        /// </summary>
        private bool _isChecked = true;

        public LASDViewModel Host { get; set; }

        public string Label { get; set;}
        /// <summary>
        /// SetProperty stores the value and notifies bindings through the IsChecked expression.
        /// </summary>
        public bool IsChecked 
        { 
            get { return _isChecked; }
            set { SetProperty(ref _isChecked, value, () => IsChecked); }
        }

        /// <summary>
        /// Each read builds a new RelayCommand. Running it assigns the custom-filter resource
        /// string to Host.ActivePredefinedFilter, so Host must be set beforehand.
        /// </summary>
        public ICommand OnItemChecked
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Host.ActivePredefinedFilter = RasterResources.RTLASDFilterCustom;
                }, true);
            }
        }
    }
}
