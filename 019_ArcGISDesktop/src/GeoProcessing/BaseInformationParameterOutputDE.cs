/*
 * Holds the settings shared by the output handlers of a geoprocessing tool and declares
 * GetInformation, which each subclass implements to rebuild InfoFieldOutput from a tool's XML node
 * and its parameter strings. Each subclass shown starts a call by clearing InfoFieldOutput and
 * then refills it, so the list reflects only the latest call. The other properties are plain
 * get/set pairs with no checks, and the two indexes start at -1.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal abstract class BaseInformationParameterOutputDE : IInformationToolOutputDE
    {
        private string _outputDefinition = "";
        private string _outputFieldSuffix = "";
        private bool _requireJoinBack = true;

        private List<DEField> _infoFieldOutput;

        private Dictionary<string, FieldType> _outputFields;

        private int _extraSourceDataset = -1;

        private int _outputParameterIndex = -1;


        /// <summary>
        /// Gives each instance its own empty field list and dictionary, so handlers share them only
        /// if a setter assigns a shared one; _extraSourceDataset keeps its initializer value of -1.
        /// </summary>
        public BaseInformationParameterOutputDE()
        {
            _infoFieldOutput = new List<DEField>();
            _outputDefinition = "";
            _outputFields = new Dictionary<string, FieldType>();
            _outputFieldSuffix = "";
            _requireJoinBack = true;
            _outputParameterIndex = -1;
        }

        public List<DEField> InfoFieldOutput
        {
            get
            {
                return _infoFieldOutput;
            }
            set
            {
                _infoFieldOutput = value;
            }
        }

        public Dictionary<string, FieldType> OutputFields
        {
            get
            {
                return _outputFields;

            }
            set
            {
                _outputFields = value;
            }
        }
        public bool RequireJoinBack
        {
            get
            {
                return _requireJoinBack;
            }
            set
            {
                _requireJoinBack = value;
            }
        }

        public string OutputDefinitionType
        {
            get
            {
                return _outputDefinition;
            }
            set
            {
                _outputDefinition = value;
            }
        }

        public int OutputParameterIndex
        {
            get
            {
                return _outputParameterIndex;
            }
            set
            {
                _outputParameterIndex = value;
            }
        }

        public string OutputFieldSuffix
        {
            get
            {
                return _outputFieldSuffix;
            }

            set
            {
                _outputFieldSuffix = value;
            }
        }

        public int ExtraSourceDataset
        {
            get
            {
                return _extraSourceDataset;
            }

            set
            {
                _extraSourceDataset = value;
            }
        }

        /// <summary>
        /// Subclasses return false when the parameters yield no output and true once
        /// InfoFieldOutput holds the result; param_list is read by position, so every index handed
        /// to a subclass must lie within it.
        /// </summary>
        public abstract bool GetInformation(XElement node, string[] param_list, string toolName);
    }
}
