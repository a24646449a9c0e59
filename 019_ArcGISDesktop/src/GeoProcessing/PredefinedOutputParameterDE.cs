/*
 * Output handler whose fields are fixed when it is built: each call ignores the XML node and
 * parameters and returns copies of the list given to the constructor.
 */
using ArcGIS.Core.Data;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class PredefinedOutputParameterDE : BaseInformationParameterOutputDE
    {
        private List<DEField> _dic = new List<DEField>();

        private string _toolName = "";

        public int _dependParameterSelectionIndex = -1;

        private List<string> Options = new List<string>();

        public Dictionary<string, bool> RepresentMultiple = new Dictionary<string, bool>();

        /// <summary>
        /// dic may be null, in which case GetInformation sets InfoFieldOutput to null rather than
        /// to an empty list.
        /// </summary>
        public PredefinedOutputParameterDE(string toolName, int dependParameterSelectionIndex, List<DEField> dic = null)
        {
            this._dic = dic;
            this._toolName = toolName;
            this._dependParameterSelectionIndex = dependParameterSelectionIndex;
        }


        public override bool GetInformation(XElement node, string[] param_list, string value)
        {
            // Clear empties only the list about to be replaced; the list from ConvertAll then
            // takes its place.
            this.InfoFieldOutput.Clear();
            // Hands out copies, so changes made through InfoFieldOutput leave _dic as given.
            this.InfoFieldOutput = this._dic?.ConvertAll(field => field.cloneUnlinkToolQueue());
            return true;
        }
    }
}
