/*
 * Code-behind for the tile package window, plus an entry type that wraps a tile package source for
 * display. Each entry computes its label once at construction from the layer name the workspace
 * engine reports for the source, marking clipped raster sources, and exposes the source's tile
 * package priority.
 */
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.Product.View
{
    public partial class CreateTilePackageView : MetroWindow
    {
        public CreateTilePackageView()
        {
            InitializeComponent();
        }
    }

    internal class TilePackageSourceEntry
    {
        private string _label;
        private ITilePackageSource _tilepackageSource;

        internal TilePackageSourceEntry(ITilePackageSource tilepackageSource)
        {
            _tilepackageSource = tilepackageSource;
            // A null source leaves the label null and makes TilePackagePriority fall back to 999.
            if (_tilepackageSource == null) { return; }
            string label = Drone2MapModule.Instance.WorkspaceEngineInterface.GetLayerNameForProduct(tilepackageSource);

            if (tilepackageSource is IClippedRasterOutput || tilepackageSource is IClippedVirtualRasterOutput)
            {
                // The Clipped text follows the layer name in right-to-left UI cultures and
                // precedes it otherwise, joined by a single space in both cases.
                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    this._label = label + " " + Drone2Map.Properties.Strings.Clipped;
                }
                else
                {
                    this._label = Drone2Map.Properties.Strings.Clipped + " " + label;
                }
            }
            else
            {
                this._label = label;
            }
        }

        public ITilePackageSource TilepackageSource
        {
            get
            {
                return this._tilepackageSource;
            }
        }

        public string Label
        {
            get
            {
                return _label;
            }
        }

        public int TilePackagePriority
        {
            get
            {
                return this._tilepackageSource?.TilePackagePriority ?? 999;
            }
        }
    }
}
