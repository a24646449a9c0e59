using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Parameter source for the "Solve" tool: the layer argument goes in the NALayer slot and the
  /// second and third values default to true when blank.
  /// </summary>
  internal sealed class NAGPToolParameterValuesSourceSolve : NAGPToolParameterValuesSourceBase
  {
    /// <summary>
    /// Passes NATaskType.Solve plus two numeric arguments to the base; their meaning is defined
    /// there.
    /// </summary>
    internal NAGPToolParameterValuesSourceSolve()
      : base(NATaskType.Solve, 3, 0)
    { }

    /// <summary>
    /// Returns the path of the "Solve" geoprocessing tool between the given prefix and suffix.
    /// </summary>
    /// <param name="solveType"></param>
    /// <param name="prefix"></param>
    /// <param name="suffix"></param>
    /// <returns></returns>
    override internal string GetToolPath(NASolveType solveType, string prefix = "", string suffix = "")
    {
      // The solve type is ignored, so every solve type maps to the same tool name, e.g. prefix
      // "na." gives "na.Solve".
      return string.Format("{0}{1}{2}", prefix, "Solve", suffix);
    }

    /// <summary>
    /// The "Solve" Geoprocessing tool has no output parameters and, thus,
    /// no output element to inform about: so the "Solve" tool does not
    /// generate a result table view or a resultant derived NALayer to
    /// drop to the current map view.
    /// </summary>
    override protected internal bool GeneratesNewDerivedOutputNALayer { get { return false; } }

    /// <summary>
    /// Maximum number of input parameters accepted by the "Solve" tool.
    /// </summary>
    /// <param name="solveType"></param>
    /// <returns></returns>
    protected override int GetMaximumInputParameters(NASolveType solveType = NASolveType.None)
    {
      // Fixed for every solve type; more values than this are reported as an error below rather
      // than trimmed.
      return 4;
    }

    /// <summary>
    /// Builds the text parameter values for the "Solve" tool together with validation messages.
    /// </summary>
    /// <param name="naLayerIdentifier"></param>
    /// <param name="overrideParameterValues"></param>
    /// <param name="areMissingRequiredParametersErrors"></param>
    /// <param name="progressor"></param>
    /// <returns></returns>
    override internal Task<Tuple<string[], IEnumerable<IGPMessage>>> GetParameterValuesAsTextAsync(NALayerIdentifier naLayerIdentifier,
                                                                                                    IEnumerable<string> overrideParameterValues = null,
                                                                                                    bool areMissingRequiredParametersErrors = true,
                                                                                                    Progressor progressor = null)
    {
      // Lets later code report progress without checking for null.
      progressor = progressor ?? Progressor.None;

      GPMessageType severity = GPMessageType.Empty;

      // String collector to append warning/error results to for return.
      var errors = new List<IGPMessage>();

      // Override values, when given, replace the defaults from the base; the array must hold at
      // least three slots because indexes 1 and 2 are read without a bounds check.
      var parameterValues = InitializeParameterValuesAsText(overrideParameterValues);

      // Normalize any parameter inputs that deserve checking here in order to
      // go forward.
      var parameterValuesAsText = parameterValues.ToArray();

      string message = string.Empty;
      var areNALayerIdentiferPropertiesValid = AreNALayerIdentiferPropertiesValid(naLayerIdentifier);

      if (areNALayerIdentiferPropertiesValid)
      {
        var gpArgumentAsText = string.Empty;

        // Always true here because the argument starts empty; the CIM path and qualified name are
        // the only sources.
        if (IsEmptyParameterValueAsText(gpArgumentAsText))
        {
          // Favor serialize the CIM path (when other properties are also defined).
          if (!string.IsNullOrEmpty(naLayerIdentifier.CIMPath))
          {
            gpArgumentAsText = naLayerIdentifier.CIMPath;
          }
          else if (!string.IsNullOrEmpty(naLayerIdentifier.QualifiedName))
          {
            // Fallback.
            gpArgumentAsText = naLayerIdentifier.QualifiedName;
          }
        }
        // If both the CIM path and the qualified name are empty, the slot is set to the empty
        // string, which is later normalized like any skipped value.
        parameterValuesAsText[NALayerParameterIndex] = gpArgumentAsText;
      }

      // Empty second and third parameter values default to true.
      var param2 = parameterValuesAsText[1];

      // The defaults are applied even when the layer identifier is invalid, so the returned array
      // is always filled in.
      if (IsEmptyParameterValueAsText(param2))
      {
        param2 = ConvertToParameterValueAsText(true);
        parameterValuesAsText[1] = param2;

      }
      var param3 = parameterValuesAsText[2];

      if (IsEmptyParameterValueAsText(param3))
      {
        param3 = ConvertToParameterValueAsText(true);
        parameterValuesAsText[2] = param3;

      }

      // sanity check: need target NALayerIdentifier with recognizable QualifiedName
      if (!areNALayerIdentiferPropertiesValid)
      {
        message = Resources.Error_ParameterValue_NALayerIdentifier;
        // The caller decides whether a bad identifier stops the run (Error) or only warns.
        severity = (areMissingRequiredParametersErrors ? GPMessageType.Error : GPMessageType.Warning);
        errors.Add(new NATaskMessage(message, severity));
      }

      var parameterValuesCount = parameterValuesAsText.Count();
      var maximumInputParameters = GetMaximumInputParameters(naLayerIdentifier.SolveType);
      // Always an error, whatever areMissingRequiredParametersErrors says.
      if (parameterValuesCount > maximumInputParameters)
      {
        message = string.Format(Resources.Error_ParameterValue_TooManyValues_Format_ActualCountAndMaxCountArgs, parameterValuesCount, maximumInputParameters);
        severity = GPMessageType.Error;
        errors.Add(new NATaskMessage(message, severity));
      }

      // Report successful initialization when no warnings or errors were collected.
      if (errors.CompositeResultSeverityType(NAResultSeverityType.Success) == NAResultSeverityType.Success)
      {
        message = string.Format(Resources.Inform_ParameterValues_Initiailized);
        severity = GPMessageType.Informative;
        errors.Add(new NATaskMessage(message, severity));
      }

      // Normalize skipped parameter values in order to post false positive NULL or NOT
      // SPECIFIED parameter argument value masked with a blank token: these are
      // serialized as text values that are blank and the IGPProcessor cannot tell that
      // we meant these to be NONE VALUE.
      parameterValuesAsText = NormalizeParameterValuesAsText(parameterValuesAsText).ToArray();

      // Already computed, so it is wrapped in a completed task rather than run on another thread.
      return Task.FromResult(new Tuple<string[], IEnumerable<IGPMessage>>(parameterValuesAsText, errors));
    }
  }
}
