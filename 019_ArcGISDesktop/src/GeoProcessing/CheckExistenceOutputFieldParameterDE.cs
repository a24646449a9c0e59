/*
 * Builds one new output field from a name and a type word read at two parameter positions, and
 * refuses when that name already exists among the tool's base fields. The first index in the list
 * points at the name and the second at the type word.
 */
using ArcGIS.Core.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class CheckExistenceOutputFieldParameterDE : BaseInformationParameterOutputDE
    {
        private List<int> _locParameterNameType;

        public CheckExistenceOutputFieldParameterDE(List<int> locParameterNameType)
        {
            this._locParameterNameType = locParameterNameType;
        }

        public override bool GetInformation(XElement node, string[] param_list, string toolName)
        {
            this.InfoFieldOutput.Clear();
            // An empty name skips the duplicate check and goes on to build the field.
            if (param_list[_locParameterNameType[0]] != "")
            {
                // Needs a BaseFields element in node, since First throws when there is none;
                // Contains compares exactly and case-sensitively, so an existing Pop does not
                // block POP.
                if (node.Descendants("BaseFields").First().Descendants("Name").Select(v => (string)v).ToArray().Contains(param_list[_locParameterNameType[0]]))
                {
                    return false;
                }
            }


            string name = param_list[_locParameterNameType[0]];
            string valueFieldType = param_list[_locParameterNameType[1]];
            FieldType fieldType = FieldType.SmallInteger;
            // ToLower makes the match case-insensitive, so LONG gives Integer; any word not
            // listed, including an empty one, keeps the SmallInteger default.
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

            DEField nameO = new DEField(name, fieldType, toolName,"",false,false);
            InfoFieldOutput.Add(nameO);
            return true;
        }
    }
}
