/*
 * Produces the parameter values for the AddLocations tool, which loads data into a sub layer of an
 * existing analysis layer. Slot 0 holds the layer, slot 1 the sub layer name and slot 2 the data
 * source to load. Slots the caller left empty are filled from the layer identifier (CIMPath or
 * QualifiedName, then the SubDataLayers entry for the configured sub layer type) and from
 * LoadDataSource. Missing values give an error or a warning depending on a flag, a surplus of
 * values always gives an error, and a final informative message is added only when the collected
 * messages rate as Success.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Mapping.NA;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using InternalResources = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties.Resources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
    sealed class NAGPToolParameterValuesSourceLoadLocations : NAGPToolParameterValuesSourceBase
    {
        /// <summary>
        /// The required count of 3 guarantees that slots 0 to 2 exist. subDataLayerType is the key
        /// used to look up slot 1, and loadDataSource is the fallback for slot 2.
        /// </summary>
        internal NAGPToolParameterValuesSourceLoadLocations(NASubDataLayerType subDataLayerType = NASubDataLayerType.None, string loadDataSource = null)
            : base(NATaskType.LoadLocations, requiredparameterValueCount: 3, naLayerParameterIndex: 0)
        {
            this.NASubDataLayerType = subDataLayerType;
            this.LoadDataSource = loadDataSource;
        }

        internal override string GetToolPath(NASolveType solveType, string prefix = "", string suffix = "")
        {
            // The tool name does not depend on the solve type; with an empty prefix and the suffix
            // "_x" the result is "AddLocations_x".
            string toolNameTemplate = "AddLocations";
            return string.Format("{0}{1}{2}", prefix, toolNameTemplate, suffix);
        }

        protected internal override bool GeneratesNewDerivedOutputNALayer { get { return false; } }

        protected override int GetMaximumInputParameters(NASolveType solveType = NASolveType.None)
        {
            // The same maximum applies to every solve type.
            return 13;
        }

        internal NASubDataLayerType NASubDataLayerType { get; private set; }

        internal string LoadDataSource { get; private set; }

        internal override Task<Tuple<string[], IEnumerable<IGPMessage>>> GetParameterValuesAsTextAsync(NALayerIdentifier naLayerIdentifier, IEnumerable<string> overrideParameterValues = null, bool areMissingRequiredParametersErrors = true, Progressor progressor = null)
        {
            if (progressor == null) { progressor = Progressor.None; }
            string[] gpParameterValuesAsText = this.InitializeParameterValuesAsText(overrideParameterValues).ToArray();
            List<IGPMessage> messages = new List<IGPMessage>();

            GPMessageType messageType = GPMessageType.Empty;
            string messageText = string.Empty;

            // Validity is evaluated once and reused below. It is also set to false when no sub
            // layer name can be found.
            bool nalayeridentifierproperties = this.AreNALayerIdentiferPropertiesValid(naLayerIdentifier);
            if (nalayeridentifierproperties == true)
            {
                // A caller-supplied layer value wins. Only an empty slot is filled, first from
                // CIMPath, then from QualifiedName. If both are empty, the slot stays empty and is
                // trimmed or blanked by the final normalization.
                string analysisParam = gpParameterValuesAsText[this.NALayerParameterIndex];
                if (NAGPToolParameterValuesSourceBase.IsEmptyParameterValueAsText(analysisParam))
                {
                    if (string.IsNullOrEmpty(naLayerIdentifier.CIMPath) == false) { analysisParam = naLayerIdentifier.CIMPath; }
                    else if (string.IsNullOrEmpty(naLayerIdentifier.QualifiedName) == false) { analysisParam = naLayerIdentifier.QualifiedName; }
                }
                gpParameterValuesAsText[this.NALayerParameterIndex] = analysisParam;
            }

            // A caller-supplied slot 1 skips the lookup entirely, even when the identifier is
            // invalid. TryGetValue overwrites subdatalayerParam, so a failed lookup leaves it
            // unusable and the else branch runs.
            string subdatalayerParam = gpParameterValuesAsText[1];
            if (NAGPToolParameterValuesSourceBase.IsEmptyParameterValueAsText(subdatalayerParam))
            {
                if ((nalayeridentifierproperties == true) && (naLayerIdentifier.SubDataLayers != null) && (naLayerIdentifier.SubDataLayers.TryGetValue(this.NASubDataLayerType, out subdatalayerParam) == true) && (NAGPToolParameterValuesSourceBase.IsEmptyParameterValueAsText(subdatalayerParam) == false))
                {
                    gpParameterValuesAsText[1] = subdatalayerParam;
                }
                else
                {
                    // A missing sub layer name is reported with the same identifier message, and
                    // that message is added at most once.
                    nalayeridentifierproperties = false;
                }
            }

            if (nalayeridentifierproperties == false)
            {
                messageText = InternalResources.Error_ParameterValue_NALayerIdentifier;
                // The flag decides whether a missing identifier blocks the run as an Error or only
                // warns.
                messageType = (areMissingRequiredParametersErrors == true) ? GPMessageType.Error : GPMessageType.Warning;
                messages.Add(new NATaskMessage(messageText, messageType, -1));
            }

            int gpParameterValuesAsTextCount = gpParameterValuesAsText.Count();
            // The count includes the padding from initialization, so it is at least 3. For
            // example, 14 supplied values exceed 13 and always give an Error, whatever the flag
            // says.
            int maxParameterValues = this.GetMaximumInputParameters(solveType: naLayerIdentifier.SolveType);
            if (gpParameterValuesAsTextCount > maxParameterValues)
            {
                messageText = string.Format(InternalResources.Error_ParameterValue_TooManyValues_Format_ActualCountAndMaxCountArgs, gpParameterValuesAsTextCount, maxParameterValues);
                messageType = GPMessageType.Error;
                messages.Add(new NATaskMessage(messageText, messageType, -1));
            }

            string loadsParam = gpParameterValuesAsText[2];
            // LoadDataSource is used when slot 2 is empty and is written into slot 2.
            if (NAGPToolParameterValuesSourceBase.IsEmptyParameterValueAsText(loadsParam)) { loadsParam = this.LoadDataSource; gpParameterValuesAsText[2] = loadsParam; }
            if (NAGPToolParameterValuesSourceBase.IsEmptyParameterValueAsText(loadsParam))
            {
                messageText = InternalResources.Error_ParameterValue_LoadDataSource;
                messageType = (areMissingRequiredParametersErrors == true) ? GPMessageType.Error : GPMessageType.Warning;
                messages.Add(new NATaskMessage(messageText, messageType, -1));
            }

            // The informative "initialized" message is added only when CompositeResultSeverityType
            // rates the collected messages as Success.
            if (ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters.NAEnumConverter.CompositeResultSeverityType(messages, NAResultSeverityType.Success) == NAResultSeverityType.Success)
            {
                messageText = string.Format(InternalResources.Inform_ParameterValues_Initiailized);
                messageType = GPMessageType.Informative;
                messages.Add(new NATaskMessage(messageText, messageType, -1));
            }

            // After normalization the array can be shorter than the three required slots, because
            // trailing empty values are dropped.
            gpParameterValuesAsText = NAGPToolParameterValuesSourceBase.NormalizeParameterValuesAsText(gpParameterValuesAsText).ToArray();
            return Task<Tuple<string[], IEnumerable<IGPMessage>>>.FromResult<Tuple<string[], IEnumerable<IGPMessage>>>(new Tuple<string[], IEnumerable<IGPMessage>>(gpParameterValuesAsText, messages));
        }
    }
}
