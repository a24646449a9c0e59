/*
 * Code-behind for an options window deriving from MetroWindow; its constructor only loads the
 * XAML.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing{internal partial class GeoreferencingOptionsView:MetroWindow{
public GeoreferencingOptionsView(){this.InitializeComponent();}
}}
