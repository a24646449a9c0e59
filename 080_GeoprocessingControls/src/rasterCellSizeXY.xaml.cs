/*
 * Edits a raster cell size as an X and Y pair that is stored as one space-separated Value. The
 * pair can be typed directly, taken from a raster or mosaic layer in the active map, or read from
 * a raster chosen in the browse dialog. Picking a template triggers UpdateCellSize, which reads
 * the cell sizes through the raster properties service on the queued task and writes both halves.
 * Typing X or Y by hand clears the template name, so the UI no longer shows a template whose sizes
 * were overridden. The layer list is rebuilt from the active map on every read.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System;
using static ArcGIS.Desktop.Internal.GeoProcessing.Controls.ValueControlBase;

namespace Geoprocessing.Controls
{
    [gpControl("component/raster/rasterCellSizeXY.xaml")]
    internal class rasterCellSizeXY : ValueControlBase
    {
        #region fields

        /// <summary>
        /// Holds X at index 0 and Y at index 1. Value is built from them only when both are
        /// non-empty.
        /// </summary>
        string[] _xy = new string[] { "", "" };
        string _templateRaster = "";

        /// <summary>
        /// Cell-size reads started by choosing a map layer go through this invoker instead of
        /// calling UpdateCellSize directly.
        /// </summary>
        DelayedInvoker _delayedInvoker = new DelayedInvoker(5);

        /// <summary>
        /// "30" and "25" give "30 25"; if either half is empty, Value becomes empty, so a half pair
        /// is never stored.
        /// </summary>
        void setPars()
        {
            if (!string.IsNullOrEmpty(_xy[0]) && !string.IsNullOrEmpty(_xy[1]))
                Value = string.Format("{0} {1}", _xy[0], _xy[1]);
            else
                Value = string.Empty;
        }

        #endregion fields

        #region member override

        /// <summary>
        /// A new command object is created on each read.
        /// </summary>
        public ICommand OnBrowse =>
          new RelayCommand(() => handle_browse_button(), true);

        private async void handle_browse_button()
        {
            BrowseEnvironment benv = new BrowseEnvironment(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_rasters"));
            benv.Title = Name;
            benv.IsMultipleSelect = false;
            bool? ismod = BrowseDialog.ShowDialog(benv);
            // A cancelled dialog leaves the current pair and template unchanged.
            if (ismod == null || !ismod.Value)
                return;
            Item item = benv.SelectedItems.FirstOrDefault();  //only one selected allowd
            if (item == null)
                return;
            // Sets the field rather than templateRaster, because the property setter would look up
            // a map layer by this path and start a second read.
            _templateRaster = item.Path;
            notify(() => templateRaster);
            var dataConnection = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(item.ItemInfoValue);
            await UpdateCellSize(dataConnection);
        }
        public override void invalidateUI(bool value_only)
        {
            base.invalidateUI(value_only);
            // The layer list depends on the active map, so it is announced again on every UI
            // refresh.
            notify(() => list);
        }
        public override void setValueRaw(string val)
        {
            base.setValueRaw(val);
            // "10 20" sets X to "10" and Y to "20". A single token such as "10" updates only X and
            // keeps the old Y. Only halves that actually change raise notifications.
            var a = val.Split(' ');
            if (!_xy[0].Equals(a[0]))
            {
                _xy[0] = a[0];
                notify(() => valX);
            }
            if (a.Length == 2 && !_xy[1].Equals(a[1]))
            {
                _xy[1] = a[1];
                notify(() => valY);
            }
        }

        #endregion member override

        #region properties

        public IReadOnlyCollection<KeyValuePair<string[], string>> list
        {
            get
            {
                if (ControlUtilities.MappingInternal.ActiveMapView != null && ControlUtilities.MappingInternal.ActiveMapView.Map != null)
                {
                    // Each entry's key carries the layer ID, map URI and layer URI; its value is
                    // the layer name shown to the user.
                    var temp1 = ControlUtilities.MappingInternal.ActiveMapView.Map.Layers
                        .Where(it => it.LayerType == typeof(CIMRasterLayer).Name || it.LayerType == typeof(CIMMosaicLayer).Name)
                        .Select(it => new KeyValuePair<string[], string>(new string[] { it.ID.ToString(), it.Map.URI, it.URI }, it.Name));

                    //change display name for duplicated names
                    var dup = temp1.GroupBy(it => it.Value).Where(it => it.Count() > 1).ToDictionary(it => it.Key, it => 1);
                    // Names that occur more than once get a running suffix in enumeration order,
                    // so two layers named "DEM" become "DEM:1" and "DEM:2". Unique names stay
                    // unchanged.
                    return temp1.Select(it =>
                    {
                        if (dup.ContainsKey(it.Value))
                        {
                            int v = dup[it.Value];
                            dup[it.Value] = v + 1;
                            return new KeyValuePair<string[], string>(it.Key, $"{it.Value}:{v}");
                        }
                        return it;
                    }).ToList();
                }
                // Without an active map view or map, the list is empty rather than null.
                return new List<KeyValuePair<string[], string>>();
            }
        }

        public string valX
        {
            get { return this._xy[0]; }
            set
            {
                // A hand-typed X detaches the pair from the template, so the template name is
                // cleared and announced before the new value is stored.
                if (!string.IsNullOrEmpty(templateRaster))
                {
                    _templateRaster = "";
                    notify(() => templateRaster);
                }
                _xy[0] = value;
                setPars();
            }
        }

        public string valY
        {
            get { return this._xy[1]; }
            set
            {
                // Same detachment as for X.
                if (!string.IsNullOrEmpty(templateRaster))
                {
                    _templateRaster = "";
                    notify(() => templateRaster);
                }
                _xy[1] = value;
                setPars();
            }
        }

        public string templateRaster
        {
            get { return _templateRaster; }
            set
            {
                _templateRaster = value;
                notify(() => templateRaster);
                if (!string.IsNullOrEmpty(_templateRaster))
                {
                    // The first active-map layer whose name equals the text is used. An unmatched
                    // name leaves the pair as it was.
                    var layer = ControlUtilities.MappingInternal.ActiveMapView.Map.Layers.FirstOrDefault(e => e.Name == _templateRaster);
                    if (layer != null)
                    {
                        _delayedInvoker.Invoke(async () => await UpdateCellSize(layer.DataConnection));
                    }
                }
            }
        }

        /// <summary>
        /// Accepts either a CIMDataConnection, which is serialized to XML on the queued task, or a
        /// string that is used as XML directly. Any other type, or empty XML, returns without
        /// change. Any exception ends the update silently and keeps the previous values.
        /// </summary>
        private async Task UpdateCellSize(object dataConnection)
        {
            try
            {
                IRasterPropertiesService rasService = ServiceManager.Find<IRasterPropertiesService>();
                if (rasService == null)
                    return;

                // get the data conn details from the raster into an XML string
                string dataConnectionXml = "";

                if (dataConnection is CIMDataConnection)
                {
                    var xmlTask = QueuedTask.Run(() => XmlUtil.SerializeCartoXObject(dataConnection));
                    var xml = await xmlTask;
                    dataConnectionXml = xml;
                }
                else if (dataConnection is string)
                {
                    dataConnectionXml = dataConnection as string;
                }
                if (dataConnectionXml.Length <= 0)
                    return;

                INativePropertySet ps = null;
                // The raster query also runs on the queued task. A null property set leaves the
                // pair unchanged.
                ps = await QueuedTask.Run(() => rasService.QueryRasterInfo(dataConnectionXml, null));

                if (ps != null)
                {
                    // Writes the fields directly instead of going through valX and valY, whose
                    // setters would clear the template raster that was just chosen.
                    _xy[0] = ps.GetValue("CellSizeX").ToString();
                    notify(() => valX);
                    _xy[1] = ps.GetValue("CellSizeY").ToString();
                    notify(() => valY);
                    // Rebuilds Value from the new pair once both halves are set.
                    setPars();
                }
            }
            catch { }
        }

        #endregion properties
    }
}
