/*
 * Output handler for tools that add no fields: each call empties InfoFieldOutput and reports
 * success without reading its arguments.
 */
using ArcGIS.Core.Data;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class NoneOutputParameterDE : BaseInformationParameterOutputDE
    {
        public NoneOutputParameterDE()
        {

        }

        public override bool GetInformation(XElement node, string[] param_list, string value)
        {
            this.InfoFieldOutput.Clear();            
            return true;
        }
    }
}
