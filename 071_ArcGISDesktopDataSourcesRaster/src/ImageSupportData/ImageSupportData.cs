using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Core;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData
{
    /// <summary>
    /// Provides access to the image support data (ISD) available for a given image by the configured script
    /// </summary>
    internal interface IImageSupportDataViewModel
    {
        /// <summary>
        /// Gives the side pane access to the shared view model.
        /// </summary>
        ImageSupportDataViewModel ImageSupportDataViewModel { get; set; }
    }

    /// <summary>
    /// Defines if an item in the image support data (ISD) tree is a Branch (node) or a Leaf (file)
    /// </summary>
    internal enum NodeType
    {
        Branch,
        Leaf
    }
}
