/*
 * Reads a geostatistical model's XML description to work out which output surfaces its method can
 * produce and which one it currently produces, both as GALayer.eOutputType flags.
 * getSupportedOutputTypes and getOutputType branch on the model root's name attribute and fall
 * back to a default when the XML lacks what they expect, so callers get a value rather than an
 * exception. AdjustOutputTypes then narrows the supported mask using the current type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Geostatistics
{
    static class GAUtil
    {
        /// <summary>
        /// Returns the Value of the first node the XPath selects, or null when nothing matches; an
        /// element node's Value is null, so the XPath should select an attribute or text node.
        /// </summary>
        public static string GetNodeValue(System.Xml.XmlDocument document, string xpath)
        {
            XmlNode? node = document.SelectSingleNode(xpath);
            return node != null ? node.Value : null;
        }

        /// <summary>
        /// Narrows a supported-types mask using the current type eOT. A mask of 43 becomes 34 when
        /// eOT is Probability or StandardErrorOfIndicators and 9 otherwise. A mask of 34 is
        /// returned unchanged. For any other mask, a Quantile or Probability eOT replaces the whole
        /// mask with that one flag, and a mask holding StandardError or StandardErrorOfIndicators
        /// is ANDed with 0xfffffff9. Example: mask 43 with eOT Prediction returns 9.
        /// </summary>
        public static GALayer.eOutputType AdjustOutputTypes(uint uOutputTypes, GALayer.eOutputType eOT)
        {
            if (uOutputTypes == 43)
            {
                if (eOT == GALayer.eOutputType.eOutputTypeProbability || eOT == GALayer.eOutputType.eOutputTypeStandardErrorOfIndicators)
                    uOutputTypes = 34;
                else
                    uOutputTypes = 9;
            }
            else if (uOutputTypes != 34)
            {
                if (eOT == GALayer.eOutputType.eOutputTypeQuantile || eOT == GALayer.eOutputType.eOutputTypeProbability)
                    uOutputTypes = (uint)eOT;
                else if ((uOutputTypes & (uint)GALayer.eOutputType.eOutputTypeStandardError) != 0 ||
                            (uOutputTypes & (uint)GALayer.eOutputType.eOutputTypeStandardErrorOfIndicators) != 0)
                    uOutputTypes &= 0xfffffff9;
            }
            return (GALayer.eOutputType)uOutputTypes;
        }

        /// <summary>
        /// Kriging-family methods read the enum element named KrigingResultType, LPI and Kernel
        /// Smoothing read ResultType, and every other method counts as Prediction. An unrecognised
        /// result string also gives Prediction. A missing name attribute or a missing or repeated
        /// enum element throws inside the try and leaves eOutputTypeInvalid.
        /// </summary>
        public static GALayer.eOutputType getOutputType(XElement model_root)
        {
            var res = GALayer.eOutputType.eOutputTypeInvalid;
            try
            {
                string analyst_name = model_root.Attribute("name").Value;
                if (string.IsNullOrEmpty(analyst_name))
                    return res;

                string type;
                switch (analyst_name)
                {
                    default: type = "Prediction"; break;
                    case "Kriging":
                    case "EmpiricalBayesianKriging":
                    case "EmpiricalBayesianKriging3D":
                    case "ArealKriging":
                    case "EmpiricalBayesianKrigingRegression":
                        type = model_root.Elements("enum").Single((it) => it.Attribute("name").Value == "KrigingResultType").Value;
                        break;
                    case "LPI":
                    case "Kernel Smoothing":
                        type = model_root.Elements("enum").Single((it) => it.Attribute("name").Value == "ResultType").Value;
                        break;
                }

                switch (type)
                {
                    case "Prediction":
                    default: res = GALayer.eOutputType.eOutputTypePrediction; break;
                    case "Quantile": res = GALayer.eOutputType.eOutputTypeQuantile; break;
                    case "Probability": res = GALayer.eOutputType.eOutputTypeProbability; break;
                    case "ConditionNumber": res = GALayer.eOutputType.eOutputTypeConditionNumber; break;
                    case "PredictionStandardError": res = GALayer.eOutputType.eOutputTypeStandardError; break;
                    case "StandardErrorOfIndicators": res = GALayer.eOutputType.eOutputTypeStandardErrorOfIndicators; break;
                }
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Starts from Prediction and adds what the method allows. An exception while reading the
        /// XML returns the flags gathered so far.
        /// </summary>
        public static uint getSupportedOutputTypes(XElement model_root)
        {
            GALayer.eOutputType res = GALayer.eOutputType.eOutputTypePrediction;
            try
            {
                string analyst_name = model_root.Attribute("name").Value;
                if (string.IsNullOrEmpty(analyst_name))
                    return (uint)res;

                switch (analyst_name)
                {
                    default: break;
                    case "Kriging":
                    case "EmpiricalBayesianKriging":
                    case "EmpiricalBayesianKriging3D":
                    case "ArealKriging":
                    case "EmpiricalBayesianKrigingRegression":
                        {
                            // SingleOrDefault, unlike the Single calls elsewhere, sends a missing
                            // KrigingMethodType to the default branch instead of throwing.
                            string idk = model_root.Elements("enum").SingleOrDefault((it) => it.Attribute("name").Value == "KrigingMethodType")?.Value;
                            switch (idk)
                            {
                                case "Probability":
                                case "Indicator":
                                    // This branch assigns instead of ORing, so the starting
                                    // Prediction flag is not kept, unlike the Disjunctive and
                                    // default branches.
                                    res = GALayer.eOutputType.eOutputTypeProbability | GALayer.eOutputType.eOutputTypeStandardErrorOfIndicators;
                                    break;
                                case "Disjunctive":
                                    res |= GALayer.eOutputType.eOutputTypeProbability | GALayer.eOutputType.eOutputTypeStandardError | GALayer.eOutputType.eOutputTypeStandardErrorOfIndicators;
                                    break;
                                default:
                                    res |= GALayer.eOutputType.eOutputTypeProbability | GALayer.eOutputType.eOutputTypeQuantile | GALayer.eOutputType.eOutputTypeStandardError;
                                    break;
                            }
                        }
                        break;
                    case "LPI":
                        {
                            bool use_conditional = false;
                            long power = -1;
                            try
                            {
                                var values = model_root.Elements("value");
                                // The explicit bool and long conversions parse the attribute and
                                // element text. A missing item, a duplicate or unparsable text
                                // throws and is swallowed, and power then stays at -1, so no flags
                                // are added.
                                use_conditional = (bool)values.Single((it) => it.Attribute("name").Value == "SpatialConditionNumberThreshold").Attribute("enable");
                                power = (long)values.Single((it) => it.Attribute("name").Value == "Power");
                            }
                            catch (Exception) { }
                            // For example, Power 2 with enable true adds both flags, while Power 4
                            // adds neither.
                            if (power >= 1 && power <= 3 && use_conditional)
                                res |= GALayer.eOutputType.eOutputTypeStandardError | GALayer.eOutputType.eOutputTypeConditionNumber;
                        }
                        break;
                    case "Kernel Smoothing":
                        {
                            long power = -1;
                            try
                            {
                                power = (long)model_root.Elements("value").Single((it) => it.Attribute("name").Value == "Power");
                            }
                            catch (Exception) { }
                            if (power > 0)
                                res |= GALayer.eOutputType.eOutputTypeStandardError;
                        }
                        break;
                }
            }
            catch { }
            return (uint)res;
        }

        /// <summary>
        /// Casts the layer to IInternalLayer to query its CIM definition. The result is null if the
        /// definition is not a CIMGALayer, and reading Result rethrows if the query failed.
        /// </summary>
        public static System.Threading.Tasks.Task<CIMGALayer> getCIMAsync(this GALayer lyr) =>
            ((IInternalLayer)lyr).QueryCIMDefinitionAsync().ContinueWith((r) => r.Result as CIMGALayer);
    }
}
