/*
 * Fills a property page that lists the color entries of one selected data source item.
 * InitializeAsync checks the selection, the data connection and whether the item is supported. It
 * then reads the item's CadColor entries through ItemInfoHelper and wraps each one in a ColorUDT
 * that the view binds through Colors. ReinitializeAsync resets the collection and flags before
 * calling InitializeAsync again, because that method only appends. An empty color list sets
 * HasErrors instead of ShowColorProperties.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
    internal class ColorViewModel : ProjectItemPropertyPage
    {
        #region Private Members

        private ArcGIS.Desktop.Core.Item _projectItem;
        private readonly ObservableCollection<ColorUDT> _colors = new ObservableCollection<ColorUDT>();
        /// <summary>
        /// Turns true only when at least one color was read.
        /// </summary>
        private bool _showColorProperties;
        /// <summary>
        /// Turns true when the read succeeded but returned no colors.
        /// </summary>
        private bool _hasErrors;

        #endregion Private Members

        #region Constructors

        public ColorViewModel() { }

        ~ColorViewModel()
        {
        }

        #endregion Constructors

        #region Bindable Commands and Properties

        public ObservableCollection<ColorUDT> Colors
        {
            get { return _colors; }
        }
        public bool ShowColorProperties
        {
            get { return _showColorProperties; }
            set { SetProperty(ref _showColorProperties, value); }
        }
        public bool HasErrors
        {
            get { return _hasErrors; }
            set { SetProperty(ref _hasErrors, value); }
        }

        #endregion Bindable Commands and Properties

        #region Protected

        /// <summary>
        /// Clearing first matters: InitializeAsync adds to Colors without clearing, so a second run
        /// without this reset would list every color twice.
        /// </summary>
        protected override async Task ReinitializeAsync()
        {
            await base.ReinitializeAsync();

            Colors.Clear();
            ShowColorProperties = false;

            HasErrors = false;

            await InitializeAsync();
        }

        /// <summary>
        /// Each early return inside the try leaves before IsEnabled is set at the end, so only a
        /// full run or a caught exception enables the page.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();

                // abort if not valid for the current selection
                if (!CanShowProperties)
                    return;

                // Without a data connection the user sees a connection error and nothing else is
                // loaded.
                if (DataConnection == null)
                {
                    PushErrorMessage(Catalog.Properties.Resources.Error_CannotConnectToDatabase, true);
                    return;
                }

                if (this.ProjectItemManager == null || !this.IsSingleProjectItem)
                {
                    Trace.WriteLine("--------> " + this.GetType().Name + ": Initialize failed, select one item only");
                    return;
                }

                if (this.ProjectItemManager.ProjectItems == null || !this.IsProjectItemSelected)
                {
                    Trace.WriteLine("--------> " + this.GetType().Name + " : Initialize failed, nothing is selected");
                    return;
                }

                _projectItem = this.ProjectItemManager.ProjectItems[0];
                if (_projectItem == null)
                {
                    Trace.WriteLine("--------> " + this.GetType().Name + " : Initialize failed, selected item is null");
                    return;
                }

                // The helper returns a message along with its verdict. An empty message falls back
                // to the generic unsupported-file text.
                var (message, supported) = await Utilities.IsItemSupportedAsync(_projectItem.ItemInfoValue);
                if (!supported)
                {
                    // not supported
                    PushErrorMessage(string.IsNullOrEmpty(message) ? LocalResources.PropertyPagesRes.DataSourceFileUnsupported : message, true);
                    return;
                }

                CadColor[] cadColors;

                // A failure here is pushed to the user and traced. ShowView and IsEnabled are left unset.
                try
                {
                    cadColors = await ItemInfoHelper.GetCadColorsFromItemInfoAsync(_projectItem.ItemInfoValue);
                }
                catch (Exception ex)
                {
                    PushErrorMessage(Resources.Exception_RetrievingProperties, true);
                    Trace.WriteLine("--------> " + this.GetType().Name + " : Initialize failed, exception while retrieving cad layers properties: \n" + ex.ToString());
                    return;
                }

                // Zero colors still shows the view, with HasErrors set and ShowColorProperties
                // left false.
                if (cadColors.Length > 0)
                {
                    ShowColorProperties = true;

                    foreach (var cadColor in cadColors)
                    {
                        Colors.Add(new ColorUDT(cadColor));
                    }
                }
                else
                {
                    HasErrors = true;
                }

                ShowView = true;
            }
            catch (Exception ex)
            {
                // Initialize may have failed asynchronously, so we need to handle within the task and not let the exception bubble up to the MCT
                // hide the userControl
                ShowView = false;

                // Clear out any existing error messages and add the error message to the error manager
                PushErrorMessage(Resources.Exception_RetrievingProperties, true);

                Trace.WriteLine("--------> " + this.GetType().Name + " : Initialize failed, exception while retrieving cad layers properties: \n");
                Trace.WriteLine("--------> " + this.GetType().Name + " : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--------> " + this.GetType().Name + " : end ---");

            }

            IsEnabled = true;
        }


        #endregion Protected

        #region Helper Classes and Structs

        /// <summary>
        /// Read-only row for one color: its index, a brush built from the three lowest-addressed
        /// bytes of the packed color value, and the same channels as text.
        /// </summary>
        public readonly struct ColorUDT
        {
            public int Index { get; }

            public SolidColorBrush Brush { get; }
            public string RGB { get; }


            public ColorUDT(CadColor cadColor)
            {
                Index = cadColor.Index;
                // BitConverter returns bytes in machine order, lowest byte first on little-endian
                // machines, so byte 0 becomes red. For Color 0x00FF8040 on such a machine the
                // bytes are 40, 80, FF, 00, giving R 64, G 128, B 255, and the last byte is not
                // used.
                var colorBytes = BitConverter.GetBytes(cadColor.Color);
                Brush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(colorBytes[0], colorBytes[1], colorBytes[2]));

                var sb = new StringBuilder();
                // Uses the invariant culture, so the example above reads "64, 128, 255" in any
                // user locale.
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0:F0}, {1:F0}, {2:F0}", Brush.Color.R, Brush.Color.G, Brush.Color.B);
                RGB = sb.ToString();

            }
        }

        #endregion Helper Classes and Structs
    }
}
