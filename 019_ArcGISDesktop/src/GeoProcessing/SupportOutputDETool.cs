/*
 * Describes one supported tool: its name, toolset and group, disabled parameters, dataset-type
 * support, join-back need and the output handler that derives its new fields.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class SupportOutputDETool
    {
        public string ToolName { get; set; }

        public string Toolset { get; set; }

        public string Group { get; set; }

        public Dictionary<string,string> ParameterNameDisabledList { get; set; }

        public bool SupportAllDatasetTypes { get; set; }

        public IInformationToolOutputDE InformationToolOutputDE { get; set; }

        public bool RequireJoinBack { get; set; }


    }
}
