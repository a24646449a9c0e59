/*
 * Turns a name and a type word, read at two parameter positions, into one output field owned by
 * the tool. It consults no existing fields and stops only when the type word is missing.
 */
using ArcGIS.Core.Data;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class ConditionOutputParameterDE : BaseInformationParameterOutputDE
    {
        private List<int> _locParameterNameType;

        public ConditionOutputParameterDE(List<int> locParameterNameType)
        {
            this._locParameterNameType = locParameterNameType;
        }

        public override bool GetInformation(XElement node, string[] param_list, string toolName)
        {
            this.InfoFieldOutput.Clear();

            // Together these two checks reject every call whose type parameter is empty, whatever
            // the name parameter holds.
            if (param_list[_locParameterNameType[0]] == "" && param_list[_locParameterNameType[1]] == "")
            {
                return false;
            }

            if (param_list[_locParameterNameType[0]] != "" && param_list[_locParameterNameType[1]] == "")
            {
                return false;
            }

            string name = param_list[_locParameterNameType[0]];
            string valueFieldType = param_list[_locParameterNameType[1]];
            FieldType fieldType = FieldType.SmallInteger;
            // Case-insensitive mapping: Text gives String, Float gives Single, and an unknown word
            // falls back to SmallInteger.
            switch (valueFieldType.ToLower())
            {
                case "long":
                    fieldType = FieldType.Integer;
                    break;
                case "double":
                    fieldType = FieldType.Double;
                    break;
                case "float":
                    fieldType = FieldType.Single;
                    break;
                case "text":
                    fieldType = FieldType.String;
                    break;
                case "short":
                    fieldType = FieldType.SmallInteger;
                    break;
                case "date":
                    fieldType = FieldType.Date;
                    break;
                default:
                    break;
            }
            // The origin is the tool name, so DEField treats this field as computed, not as a
            // source field.
            DEField nameO = new DEField(name, fieldType, toolName, "", false, false);
            InfoFieldOutput.Add(nameO);
            return true;
        }
    }
}
