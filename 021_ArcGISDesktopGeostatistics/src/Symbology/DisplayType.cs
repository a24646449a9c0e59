/*
 * Pairs an output-type name and display label with its eOutputType flag; Name returns the label.
 */
namespace ArcGIS.Desktop.Geostatistics.Symbology
{
    internal struct DisplayType
    {
        public string name;
        public string disp_name;
        public GALayer.eOutputType type;

        public string Name
        {
            get { return disp_name; }
        }
    }
}
