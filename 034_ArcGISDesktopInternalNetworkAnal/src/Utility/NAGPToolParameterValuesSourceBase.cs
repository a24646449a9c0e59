/*
 * Builds the text values of a network analysis geoprocessing tool's parameters for one analysis
 * layer identifier, as an abstract base for tool-specific sources. Subclasses pass a task type, a
 * minimum number of parameter slots and the index of the slot that holds the analysis layer. The
 * load-locations and new-layer subclasses start from InitializeParameterValuesAsText, fill the
 * slots that are still empty, and finish with NormalizeParameterValuesAsText. A value counts as
 * empty when it is null, whitespace or the "#" placeholder. The virtual async methods here return
 * completed tasks with no values and no messages.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Mapping.NA;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
    abstract class NAGPToolParameterValuesSourceBase
    {
        /// <summary>
        /// MinimumInputParameters stays 0 here, so InitializeParameterValuesAsText returns only a
        /// copy of its input, and an index of -1 names no layer slot.
        /// </summary>
        internal NAGPToolParameterValuesSourceBase()
        {
            this.TaskType = NATaskType.None;
            this.NALayerParameterIndex = -1;
        }

        protected NAGPToolParameterValuesSourceBase(NATaskType taskType, int requiredparameterValueCount = 0, int naLayerParameterIndex = -1)
        {
            this.TaskType = taskType;
            // Negative counts are clamped to 0 so the array allocated in
            // InitializeParameterValuesAsText never gets a negative size.
            this.MinimumInputParameters = Math.Max(requiredparameterValueCount, 0);
            this.NALayerParameterIndex = naLayerParameterIndex;
        }

        protected static bool IsEmptyParameterValueAsText(string parameterValueAsText)
        {
            // The IsNullOrWhiteSpace test already covers null and ""; "#" is treated as empty as
            // well.
            return (string.IsNullOrEmpty(parameterValueAsText) || string.IsNullOrWhiteSpace(parameterValueAsText) || (parameterValueAsText == "#"));
        }

        protected static string ConvertToParameterValueAsText(bool boolParameterValue)
        {
            if (boolParameterValue == false) { return "false"; }
            return "true";
        }

        /// <summary>
        /// Returns an empty array for null or all-empty input. Otherwise it drops trailing empty
        /// values and turns interior empties into string.Empty. For example, {"a", "#", "b", " ",
        /// null} gives lastIndex 2 and becomes {"a", "", "b"}.
        /// </summary>
        protected static IEnumerable<string> NormalizeParameterValuesAsText(IEnumerable<string> parameterValues = null)
        {
            if (parameterValues == null)
            {
                return new string[0];
            }
            List<string> theList = parameterValues.ToList();
            int lastIndex = theList.FindLastIndex((string item) => { return !IsEmptyParameterValueAsText(item); });
            if (lastIndex < 0)
            {
                return new string[0];
            }
            theList = theList.Take(lastIndex + 1).ToList();
            // The Select is deferred over the trimmed list; the callers materialize it with
            // ToArray.
            parameterValues = theList.Select((string item) => { return (!IsEmptyParameterValueAsText(item) ? item : string.Empty); });
            return parameterValues;
        }

        /// <summary>
        /// Returns a new array of length max(minimum, input count) with the input copied to the
        /// front and null in the rest. With a minimum of 3, {"x"} gives {"x", null, null} and null
        /// input gives three nulls, so callers can index every required slot.
        /// </summary>
        protected IEnumerable<string> InitializeParameterValuesAsText(IEnumerable<string> inputParameterValuesAsText = null)
        {
            string[] initiailizedParameterValuesAsText = new string[this.MinimumInputParameters];
            if (inputParameterValuesAsText != null)
            {
                // Even when the input already is a string[], its values are copied into a fresh
                // array, so later slot writes never touch the caller's array.
                string[] inputParameterValuesAsTextArray = inputParameterValuesAsText as string[] ?? inputParameterValuesAsText.ToArray();
                int inputParameterValuesCount = inputParameterValuesAsTextArray.Count();
                string[] initiailizedParameterValuesAsTextTemp = new string[Math.Max(this.MinimumInputParameters, inputParameterValuesCount)];
                // i starts at -1 so the pre-increment writes the first value at index 0.
                int i = -1;
                foreach (string value in inputParameterValuesAsTextArray)
                {
                    initiailizedParameterValuesAsTextTemp[++i] = value;
                }
                initiailizedParameterValuesAsText = initiailizedParameterValuesAsTextTemp;
            }
            return initiailizedParameterValuesAsText;
        }

        internal abstract string GetToolPath(NASolveType solveType, string prefix = "", string suffix = "");

        protected internal abstract bool GeneratesNewDerivedOutputNALayer { get; }

        internal NATaskType TaskType { get; private set; }

        protected internal int NALayerParameterIndex { get; private set; }

        private int MinimumInputParameters { get; set; }

        /// <summary>
        /// Subclasses use this value as the upper bound for the too-many-values check, which they
        /// apply to the padded slot count.
        /// </summary>
        protected abstract int GetMaximumInputParameters(NASolveType solveType = NASolveType.None);

        /// <summary>
        /// Requires a non-null identifier, a non-negative ProjectID and MapID, and a SolveType
        /// other than None. LayerID must be negative when the source creates a new layer and
        /// non-negative otherwise. For example, LayerID -1 passes for the new-layer source but
        /// fails for the load-locations source.
        /// </summary>
        protected internal bool AreNALayerIdentiferPropertiesValid(NALayerIdentifier naLayerIdentifier)
        {
            if (naLayerIdentifier == null) { return false; }
            if ((naLayerIdentifier.ProjectID < 0) || (naLayerIdentifier.MapID < 0) || (naLayerIdentifier.SolveType == NASolveType.None)) { return false; }
            int naLayerID = naLayerIdentifier.LayerID;
            if (this.GeneratesNewDerivedOutputNALayer == true) { return (naLayerID < 0); }
            return (naLayerID >= 0);
        }

        /// <summary>
        /// The default has nothing to refresh and reports no messages.
        /// </summary>
        protected virtual Task<IEnumerable<IGPMessage>> UpdateCommonParameterValuesAsync(Progressor progressor = null)
        {
            if (progressor == null) { progressor = Progressor.None; }
            return Task<IEnumerable<IGPMessage>>.FromResult<IEnumerable<IGPMessage>>(new List<NATaskMessage>());
        }

        internal virtual Task<Tuple<string[], IEnumerable<IGPMessage>>> GetParameterValuesAsTextAsync(NALayerIdentifier naLayerIdentifier, IEnumerable<string> overrideParameterValues = null, bool areMissingRequiredParametersErrors = true, Progressor progressor = null)
        {
            if (progressor == null) { progressor = Progressor.None; }
            return Task<Tuple<string[], IEnumerable<IGPMessage>>>.FromResult<Tuple<string[], IEnumerable<IGPMessage>>>(new Tuple<string[], IEnumerable<IGPMessage>>(new string[0], new List<NATaskMessage>()));
        }
    }
}
