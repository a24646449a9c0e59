/*
 * Builds Double output fields by prefixing each name from one parameter with text chosen by
 * another parameter's value. The parameter at _locParameter is the option key looked up in the
 * options dictionary, and the parameter at the second index holds the field names separated by
 * semicolons. Only an empty option key stops the call.
 */
using ArcGIS.Core.Data;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class SelectionOutputParameterDependMultipleOptionsDE : BaseInformationParameterOutputDE
    {
        private int _locParameter;
        private string _dependencyToIdentifyType = "";
        private int _secodIndexParameterNeed = 0;
        private Dictionary<string, string> _options;

        private string _subfix = "";

        public SelectionOutputParameterDependMultipleOptionsDE(int locParameter,
            string typeOutput, int secodIndexParameterNeed, Dictionary<string, string> options, string subfix = "")
        {
            this._locParameter = locParameter;
            this._dependencyToIdentifyType = typeOutput;
            _secodIndexParameterNeed = secodIndexParameterNeed;
            _options = options;
            _subfix = subfix;
        }

        public override bool GetInformation(XElement node, string[] param_list, string toolName)
        {
            this.InfoFieldOutput.Clear();
            if (param_list[_locParameter] == "")
            {
                return false;
            }



            string typeFieldNeed = param_list[_secodIndexParameterNeed];
            FieldType fieldType = FieldType.Double;
            bool pending = false;

            string parameterSelection = param_list[_locParameter];
            // The key must exist in the dictionary, or the indexer throws KeyNotFoundException;
            // options {Mean: MEAN_} with selection Mean and names X;Y give MEAN_X and MEAN_Y.
            string typeConditionToCompute = _options[parameterSelection];
            pending = false;

            // An empty names parameter still yields one field named by the prefix alone, since
            // splitting an empty string returns one empty piece.
            foreach (string fieldName in typeFieldNeed.Split(';'))
            {
                DEField nameO = new DEField(typeConditionToCompute + fieldName, fieldType, toolName, "", pending, false);
                InfoFieldOutput.Add(nameO);
            }

            return true;
        }
    }
}
