/*
 * Turns one parameter holding one or more field names into Double output fields owned by the tool,
 * appending a fixed suffix to each name.
 */
using ArcGIS.Core.Data;
using System;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class SelectionOutputParameterDE : BaseInformationParameterOutputDE
    {
        private int _locParameter;
        private string _dependencyToIdentifyType = "";
        private string _subfix = "";


        public SelectionOutputParameterDE(int locParameter, string dependency = "", string subfix= "")
        {
            this._locParameter = locParameter;
            this._dependencyToIdentifyType = dependency;
            this._subfix = subfix;
        }

        public override bool GetInformation(XElement node, string[] param_list, string toolName)
        {



            this.InfoFieldOutput.Clear();
            

            // An empty selection yields no fields and reports failure.
            if (param_list[_locParameter] == "")
            {
                return false;
            }

            string fieldName = param_list[_locParameter];


            FieldType fieldType = FieldType.Double;
            bool pending = false;

            // A non-empty dependency string marks every field produced here as pending.
            if (_dependencyToIdentifyType != "")
            {
                pending = true;
            }

          
            // Names are split on semicolons: A;B with suffix _m adds A_m and B_m, and a value with
            // no semicolon gives one field.
            foreach (string fieldNameSplit in fieldName.Split(';'))
            {
                DEField nameO = new DEField(fieldNameSplit+_subfix, fieldType, toolName,"", pending,false);
                InfoFieldOutput.Add(nameO);
            }

            return true;
        }
    }
}
