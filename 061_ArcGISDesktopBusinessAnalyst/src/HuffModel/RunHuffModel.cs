/*
 * Reads a saved Huff model calibration document from a file and opens the ba.HuffModel
 * geoprocessing tool dialog prefilled from it. Run loads the file as XML or JSON, then builds the
 * tool's positional parameter list in a fixed order: facilities, sales, attractiveness variables,
 * distance exponent, travel mode, and then either time or distance settings. Data connections are
 * turned into full dataset paths, with relative paths resolved against the document's folder. Any
 * error along the way is reported in a message box instead of opening the dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources;
using ArcGIS.Desktop.Core.Geoprocessing;
using Geoprocessing = ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing;
using CommonRes = ArcGIS.Desktop.BusinessAnalyst.LocalResources.CommonRes;
using ArcGIS.Desktop.BusinessAnalyst.Modelling;

namespace ArcGIS.Desktop.BusinessAnalyst.HuffModel
{
    internal class RunHuffModel
    {
        private string path_;

        internal RunHuffModel(string path)
        {
            path_ = path;
        }

        internal void Run()
        {
            // Entries are positional tool parameters, so empty strings hold the place of optional
            // ones that are left unset.
            var parameters = new List<string>();

            try
            {
                CIMHuffModelCalibrationDocument document = null;

                var str = File.ReadAllText(path_).Trim();
                try
                {
                    // Content starting with '<' is parsed as XML; anything else, including empty
                    // content, is upgraded and parsed as JSON.
                    if (!string.IsNullOrEmpty(str) && str[0] == '<') // XML file
                        document = XmlUtil.FromXml<CIMHuffModelCalibrationDocument>(str);
                    else
                        document = CIMHuffModelCalibrationDocument.FromJson(Serializer.UpgradeJSON(null, str));
                }
                catch (Exception ex)
                {
                    // Wraps any parse failure so that the message shown below names the file that
                    // could not be read.
                    throw new SerializationException(string.Format(CommonRes.DeserializationItemError, Path.GetFileName(path_)), ex);
                }

                var facilitiesDataPath = GetDataConnectionFullPath(document.Facilities);
                parameters.Add(facilitiesDataPath); // Facilities
                parameters.Add(document.FacilitiesIDFieldName); // Facilities Key Field
                parameters.Add(string.Empty); // Demand Points (optional)
                parameters.Add(string.Empty); // Demand Points Key Field
                
                var salesPotentialDataPath = GetDataConnectionFullPath(document.SalesPotential);
                parameters.Add(salesPotentialDataPath); // Sales Potential or Existing Sales
                parameters.Add(document.SalesPotentialIDFieldName); // Sales Key Field
                parameters.Add(string.Empty); // New Sales Field Prefix (optional)
                parameters.Add(string.Empty); // Use sales growth factor

                var attractivenessVariables = GetAttractivenessVariables(document);
                parameters.Add(attractivenessVariables);
                parameters.Add(document.DistanceParameters.Exponent.ToString());
                parameters.Add(document.DistanceParameters.TravelModeId);   // Travel Mode name
                // The time branch adds five entries (time units, two blanks, the time of day or a
                // blank when it is null, and the time zone); the distance branch adds only one.
                if (document.DistanceParameters.UseTimeUnits)
                {
                    // use time units
                    parameters.Add(document.DistanceParameters.TimeUnits.ToString());
                    parameters.Add(string.Empty);
                    parameters.Add(string.Empty);
                    if (document.DistanceParameters.TimeOfDay != null)
                        parameters.Add(document.DistanceParameters.TimeOfDay.Time.ToString()); // Time Of Day
                    else
                        parameters.Add(string.Empty);
                    parameters.Add(document.DistanceParameters.TimeZone); // Time zone
                }
                else
                {
                    // use distance units
                    var distanceUnits = ModellingApi.ToEsriUnits(document.DistanceParameters.DistanceUnits);
                    // The first four characters of the unit enum's name are dropped before the
                    // name is passed to the tool.
                    parameters.Add(distanceUnits.ToString().Substring(4));
                }

                Geoprocessing.OpenToolDialog("ba.HuffModel", parameters);
            }
            catch (Exception ex)
            {
                new DialogService().ShowMessageBox(ex.Message, CommonRes.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        private string GetDataConnectionFullPath(CIMDataConnection dataConnection)
        {
            // Anything other than a standard data connection, or a connection string without '=',
            // yields an empty path rather than an error.
            if (!(dataConnection is CIMStandardDataConnection cimStandardDataConnection))
                return string.Empty;
            var src = cimStandardDataConnection.WorkspaceConnectionString.Split('=');
            if (src.Length < 2)
                return string.Empty;
            // Only the text between the first and second '=' is used as the workspace path.
            var connectionFile = src[1];
            // A relative path is resolved against the document's folder: for a document in C:\docs
            // and the path data\a.gdb, the result is C:\docs\data\a.gdb, which is then joined with
            // the dataset name.
            if (!Path.IsPathFullyQualified(connectionFile))
                connectionFile = Path.GetFullPath(connectionFile, Path.GetDirectoryName(path_));
            return Path.Combine(connectionFile, cimStandardDataConnection.Dataset);
        }

        private string GetAttractivenessVariables(CIMHuffModelCalibrationDocument document)
        {
            var variables = string.Empty;
            foreach (var variable in document.AttractivenessVariables)
            {
                if (variables != string.Empty)
                    variables += ";";

                // Each variable becomes "name name exponent", joined by semicolons: Pop with
                // exponent 1 and Size with exponent 2 give "Pop Pop 1;Size Size 2", and no
                // variables give an empty string.
                variables += $"{variable.Name} {variable.Name} {variable.Exponent}";
            }
            return variables;
        }
    }
}
