/*
 * Supplies the item lists and entry points for two dynamic-text pickers: spatial reference
 * properties of a map frame, and layout page size. It also holds a converter and a view model for
 * an extent dialog. Each Show reads the current tag from a property dictionary, plus the map frame
 * name for spatial reference. It builds the matching items with GetItems, hands them to
 * DynamicTextGroupDialog.Show and returns that call's string. Page-size items build their token
 * from the layout name and their tag alone. ExtentDialogViewModel adds a title, a read-only flag
 * and a result to the extent picker view model.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  #region Spatial Reference
  internal class SpatialReferenceTextDialog : DynamicTextGroupDialog
    {
        #region Public Methods
        /// <summary>
        /// Builds the 24 spatial reference choices in a fixed order. Each tag string identifies its
        /// property, and every item receives the same selectedTag unchanged.
        /// </summary>
        internal static DynamicTextItem[] GetItems(string selectedTag)
        {
            List<DynamicTextItem> items = new List<DynamicTextItem>
            {
                new SpatialReferenceDynamicTextItem(Properties.Resources.CSName, Properties.Resources.CSNameTip, "name", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.PCS, Properties.Resources.PCSTip, "pcs", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.GCS, Properties.Resources.GCSTip, "gcs", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.Datum, Properties.Resources.DatumTip, "datum", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.Projection, Properties.Resources.ProjectionTip, "projection", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.Remarks, Properties.Resources.RemarksTip, "remarks", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.CentralMeridian, Properties.Resources.CentralMeridianTip, "central meridian", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.LatitudeOfOrigin, Properties.Resources.LatitudeOfOriginTip, "latitude of origin", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.LatitudeOfCenter, Properties.Resources.LatitudeOfCenterTip, "latitude of center", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.LongitudeOfCenter, Properties.Resources.LongitudeOfCenterTip, "longitude of center", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.LatitudeOf1st, Properties.Resources.LatitudeOf1stTip, "latitude of 1st", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.LongitudeOf1st, Properties.Resources.LongitudeOf1stTip, "longitude of 1st", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.LatitudeOf2nd, Properties.Resources.LatitudeOf2ndTip, "latitude of 2nd", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.LongitudeOf2nd, Properties.Resources.LongitudeOf2ndTip, "longitude of 2nd", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.FalseEasting, Properties.Resources.FalseEastingTip, "false easting", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.FalseNorthing, Properties.Resources.FalseNorthingTip, "false northing", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.CentralParallel, Properties.Resources.CentralParallelTip, "central parallel", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.StandardParallel, Properties.Resources.StandardParallelTip, "standard parallel 1", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.StandardParallel2, Properties.Resources.StandardParallel2Tip, "standard parallel 2", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.ScaleFactor, Properties.Resources.ScaleFactorTip, "scale factor", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.Azimuth, Properties.Resources.AzimuthTip, "azimuth", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.MapUnitsLabel, Properties.Resources.MapUnitsLabelTip, "units", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.Authority, Properties.Resources.AuthorityTip, "authority", selectedTag),
                new SpatialReferenceDynamicTextItem(Properties.Resources.WKID, Properties.Resources.WKIDTip, "wkid", selectedTag)
            };

            return items.ToArray();
        }

        /// <summary>
        /// Reads the map frame from the "name" key and the chosen property from the "srproperty"
        /// key. For example, a dictionary holding name "Map Frame" and srproperty "datum" opens the
        /// group for that frame, with tag "datum" passed to every item.
        /// </summary>
        internal static string Show(Dictionary<string,string> props = null)
        {
            string mapFrameName = DynamicTextUtil.ReadProp(props, "name");
            string tag = DynamicTextUtil.ReadProp(props, "srproperty");

            // When no name was read, the shared default map frame name is used instead of passing
            // null on.
            var selectedMapFrame = mapFrameName ?? DynamicTextGroupDialog.DefaultMapFrameName;
            return DynamicTextGroupDialog.Show(Properties.Resources.SpatialReference, GetItems(tag), selectedMapFrame, null);
        }
        #endregion
    }

    #endregion

    #region Layout Page Size
    /// <summary>
    /// Dynamic-text choice for one page-size attribute of a layout.
    /// </summary>
    internal class LayoutPageSizeDynamicTextItem : DynamicTextItem
    {
        #region ctor 

        public LayoutPageSizeDynamicTextItem(string caption, string tooltip, string tag, string selectedTag)
            : base(caption, tooltip, tag, selectedTag)
        {
        }

        #endregion

        #region Overrides
        /// <summary>
        /// Only LayoutName and the item's Tag enter the token; the map frame and map member
        /// arguments are ignored, so page-size text depends on the layout alone. For example,
        /// layout "Layout" with tag "width" yields a dyn element with type layout, name Layout,
        /// property pageSize and attribute width.
        /// </summary>
        public override string GetToken(string LayoutName, string MapFrameName, string MapMemberUri)
        {
            return $"<dyn type=\"layout\" name=\"{LayoutName}\" property=\"pageSize\" attribute=\"{Tag}\" ";
        }

        #endregion
    }

    internal class LayoutPagSizeTextDialog : DynamicTextGroupDialog
    {

        #region Public Methods
        /// <summary>
        /// Four choices (width, height, unit and page size name), each given the same selectedTag.
        /// </summary>
        internal static DynamicTextItem[] GetItems(string selectedTag)
        {
            List<DynamicTextItem> items = new List<DynamicTextItem>
            {
                new LayoutPageSizeDynamicTextItem(Properties.Resources.Width, Properties.Resources.WidthTip, "width", selectedTag),
                new LayoutPageSizeDynamicTextItem(Properties.Resources.Height, Properties.Resources.HeightTip, "height", selectedTag),
                new LayoutPageSizeDynamicTextItem(Properties.Resources.Unit, Properties.Resources.UnitTip, "unit", selectedTag),
                new LayoutPageSizeDynamicTextItem(Properties.Resources.PageSizeName, Properties.Resources.PageSizeNameTip, "page size name", selectedTag)
            };
            return items.ToArray();
        }

        internal static string Show(Dictionary<string,string> props = null)
        {
            // Here the current choice sits under the "attribute" key, the same attribute that
            // GetToken writes.
            string tag = DynamicTextUtil.ReadProp(props, "attribute");
            // No map frame is passed, because the page-size token needs only a layout.
            return DynamicTextGroupDialog.Show(Properties.Resources.LayoutPageSize, GetItems(tag), null, null);
        }

        #endregion
    }

    #endregion

    #region Extent

    /// <summary>
    /// Maps a bool to a window SizeToContent mode for one-way bindings.
    /// </summary>
    public class BooleanToSizeToContentConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// true gives WidthAndHeight; false, null or any non-bool value gives Manual.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is bool))
            {
                return SizeToContent.Manual;
            }

            return (value is bool booleanFlag && booleanFlag) ? SizeToContent.WidthAndHeight : SizeToContent.Manual;
        }

        /// <summary>
        /// Binding.DoNothing leaves the source untouched, so a two-way binding never writes back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => System.Windows.Data.Binding.DoNothing;
    }

    /// <summary>
    /// Extent picker view model extended with what a modal dialog needs: a caption, a read-only
    /// switch and a result.
    /// </summary>
    internal class ExtentDialogViewModel : ArcGIS.Desktop.Internal.Mapping.CommonControls.ExtentPickerControlViewModel
    {
        #region Private Fields

        private string _title;

        private bool _isReadOnly = false;

        private bool? _dialogResult;

        #endregion

        #region Constructor
        /// <summary>
        /// Title and IsReadOnly have private setters, so the values passed here stay fixed for the
        /// dialog's life; isReadOnly defaults to false.
        /// </summary>
        public ExtentDialogViewModel(string title, bool isReadOnly = false)
        {
            Title = title;
            IsReadOnly = isReadOnly;
        }
        #endregion

        #region Properties

        public string Title
        {
            get { return _title; }
            private set
            {
                SetProperty(ref _title, value, () => Title);
            }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            private set
            {
                SetProperty(ref _isReadOnly, value, () => IsReadOnly);
            }
        }

        /// <summary>
        /// null until OnOk or OnCancel runs, then true or false; SetProperty lets a bound view see
        /// the change.
        /// </summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }
        #endregion

        #region Pick List Button events
        /// <summary>
        /// Ok and Cancel only set DialogResult; neither touches the extent values.
        /// </summary>
        public void OnOk()
        {
            DialogResult = true;
        }
        public void OnCancel()
        {
            DialogResult = false;
        }
        #endregion
    }
    #endregion
}
