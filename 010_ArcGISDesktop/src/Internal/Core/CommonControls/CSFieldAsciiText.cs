/*
 * Text field whose mask admits only characters from space through U+007F.
 */
namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
    internal class CSFieldAsciiText : CSField
    {
        public string Mask
        {
            get { return "[ -\u007F]*"; }
        }
    }
}
