/*
 * Builds a selection-join tool's output field list from an XML field description and the tool's
 * parameter strings. The constructor stores two indexes into the parameter array, and
 * GetInformation keeps either every non-OID field or only the named ones.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class SelectionJoinOutputParameterDE : BaseInformationParameterOutputDE
    {
        int _pathTab;
        /// <summary>
        /// Index into param_list of the semicolon-separated list of field names.
        /// </summary>
        int _fields = -1;
        public SelectionJoinOutputParameterDE(int pathTab, int fields)
        {          
            ExtraSourceDataset = pathTab;
            _pathTab = pathTab;
            _fields = fields;
        }

        public override bool GetInformation(XElement node, string[] param_list, String toolName)
        {
            InfoFieldOutput.Clear();
            // An empty table path returns false and leaves the output list empty.
            if (param_list[_pathTab] == "")
            {
                return false;
            }
            // Only the first OtherFields element is read, and First throws if there is none.
            var alfields = node.Descendants("OtherFields").First().Descendants("DEField");
            List<DEField> fieldlist = new List<DEField>();
            foreach (var it in alfields)
            {
                DEField f = new DEField(it.Element("Name").Value, (FieldType)Enum.Parse(typeof(FieldType), it.Element("FieldType").Value), param_list[_pathTab], "", false, false);
                if (f.FieldType != FieldType.OID)
                {
                    fieldlist.Add(f);
                }
            }
            if (param_list[_fields] == "")
            {
                // An empty selection keeps every non-OID field.
                this.InfoFieldOutput = fieldlist;
                return true;
            }
            // For example, "B;A" outputs B then A, in the order given, and a repeated name is
            // added twice.
            string[] all_names = param_list[_fields].Split(';');
            foreach (var item in all_names)
            {
                // A name with no matching non-OID field makes First throw
                // InvalidOperationException.
                DEField selected = fieldlist.Where(x => x.Name == item).First();
                InfoFieldOutput.Add(selected);
            }
            return true;
        }
    }
}
