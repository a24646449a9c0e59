/*
 * Backs a multi-line text parameter control. Value stores line breaks as "\n", and the Text
 * property shows them to the view as "\r\n".
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
    [ValueControlBase.gpControl("component/gpText.xaml")]
    internal class gpText : ValueControlBase
    {
        public string Text
        {
            get
            {
                return Value.Replace("\n", "\r\n");
            }
            set
            {
                // Converts CRLF to LF and each tab to four spaces. It writes and notifies only
                // when the result differs from Value.
                string newValue = value.Replace("\r\n", "\n").Replace("\t", "    ");

                if (Value != newValue)
                {
                    Value = newValue;
                    notify(() => Text);
                }
            }
        }

        public override void setValueRaw(string val)
        {
            // Literal backslash-n sequences in the incoming string become real newlines.
            base.setValueRaw(val.Replace("\\n", "\n"));
            notify(() => Text);
        }
    }
}
