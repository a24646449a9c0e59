using System.Collections.Generic;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// A rule that predicts the output fields of one supported tool from its parameter values.
    /// </summary>
    internal interface IInformationToolOutputDE
    {
        List<DEField> InfoFieldOutput { get; set; }

        int ExtraSourceDataset { get; set; }

        bool GetInformation(XElement node, string[] param_list, string toolName);
    }
}
