/*
 * Produces the parameter values for the solver-specific Make…AnalysisLayer tools, which create a
 * new analysis layer. Slot 0 receives the network data source URL and slot 1 the new layer name.
 * When no connection model is set, or its URL is empty, UpdateCommonParameterValuesAsync fetches
 * the active project's default network source, refreshing it if it has no source type, and stores
 * it in NDSourceConnectionModel so that later calls reuse it. GetParameterValuesAsTextAsync also
 * overwrites SolveType from the identifier. Any exception inside its main block resets the values
 * to the padded overrides and leaves a single error message.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using InternalResources = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties.Resources;
using NAEnumConverter = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters.NAEnumConverter;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
    sealed class NAGPToolParameterValuesSourceMakeNewNALayer : NAGPToolParameterValuesSourceBase
    {
        /// <summary>
        /// Each call to GetParameterValuesAsTextAsync overwrites this value with the identifier's
        /// solve type. That value then selects the maximum parameter count.
        /// </summary>
        internal NASolveType SolveType { get; set; }

        /// <summary>
        /// Shared state between the two async methods: it is set by the constructor or lazily by
        /// the default lookup. Once it is set, its GPUrl replaces any caller value in slot 0.
        /// </summary>
        internal NDSourceConnectionModel NDSourceConnectionModel { get; set; }

        /// <summary>
        /// Two required slots: 0 for the network source and 1 for the new layer name.
        /// </summary>
        internal NAGPToolParameterValuesSourceMakeNewNALayer(NDSourceConnectionModel ndscm = null, NASolveType solveType = NASolveType.None)
            : base(NATaskType.MakeNewNALayer, requiredparameterValueCount: 2, naLayerParameterIndex: 1)
        {
            this.NDSourceConnectionModel = ndscm; this.SolveType = solveType;
        }

        internal override string GetToolPath(NASolveType solveType, string prefix = "", string suffix = "")
        {
            string toolNameTemplate = string.Empty;
            // An unlisted solve type gives an empty tool name, so the result is just prefix plus
            // suffix.
            switch (solveType)
            {
                case NASolveType.ServiceArea:
                    toolNameTemplate = "MakeServiceAreaAnalysisLayer"; break;
                case NASolveType.Route:
                    toolNameTemplate = "MakeRouteAnalysisLayer"; break;
                case NASolveType.ClosestFacility:
                    toolNameTemplate = "MakeClosestFacilityAnalysisLayer"; break;
                case NASolveType.LocationAllocation:
                    toolNameTemplate = "MakeLocationAllocationAnalysisLayer"; break;
                case NASolveType.OriginDestinationCostMatrix:
                    toolNameTemplate = "MakeODCostMatrixAnalysisLayer"; break;
                case NASolveType.VehicleRoutingProblem:
                    toolNameTemplate = "MakeVehicleRoutingProblemAnalysisLayer"; break;
                default:
                    toolNameTemplate = string.Empty; break;
            }
            return string.Format("{0}{1}{2}", prefix, toolNameTemplate, suffix);
        }

        protected internal override bool GeneratesNewDerivedOutputNALayer { get { return true; } }

        /// <summary>
        /// Unlisted solve types map to 0, and the padded value array always has at least 2 slots.
        /// So for NASolveType.None, 2 &gt; 0 and a too-many-values error is always reported.
        /// </summary>
        protected override int GetMaximumInputParameters(NASolveType solveType = NASolveType.None)
        {
            int maximumInputParameters = -1;
            switch (solveType)
            {
                case NASolveType.ServiceArea:
                    maximumInputParameters = 14; break;
                case NASolveType.Route:
                    maximumInputParameters = 8; break;
                case NASolveType.ClosestFacility:
                    maximumInputParameters = 11; break;
                case NASolveType.LocationAllocation:
                    maximumInputParameters = 15; break;
                case NASolveType.OriginDestinationCostMatrix:
                    maximumInputParameters = 9; break;
                case NASolveType.VehicleRoutingProblem:
                    maximumInputParameters = 15; break;
                default:
                    maximumInputParameters = -1; break;
            }
            return (maximumInputParameters < 0) ? 0 : maximumInputParameters;
        }

        internal override async Task<Tuple<string[], IEnumerable<IGPMessage>>> GetParameterValuesAsTextAsync(NALayerIdentifier naLayerIdentifier, IEnumerable<string> overrideParameterValues = null, bool areMissingRequiredParametersErrors = true, Progressor progressor = null)
        {
            if (progressor == null) { progressor = Progressor.None; }
            string[] gpParameterValuesAsText = this.InitializeParameterValuesAsText(overrideParameterValues).ToArray();
            List<IGPMessage> messages = new List<IGPMessage>();

            this.SolveType = naLayerIdentifier.SolveType;
            try
            {
                GPMessageType messageType = GPMessageType.Empty;
                string messageText = string.Empty;
                // For this source a valid identifier carries a negative LayerID, because the layer
                // does not exist yet.
                if (!this.AreNALayerIdentiferPropertiesValid(naLayerIdentifier))
                {
                    messageText = InternalResources.Error_ParameterValue_NALayerIdentifier;
                    messageType = (areMissingRequiredParametersErrors == true) ? GPMessageType.Error : GPMessageType.Warning;
                    messages.Add(new NATaskMessage(messageText, messageType, -1));
                }

                int gpParameterValuesAsTextCount = gpParameterValuesAsText.Count();
                int maxParameterValues = this.GetMaximumInputParameters(solveType: this.SolveType);
                if (gpParameterValuesAsTextCount > maxParameterValues)
                {
                    messageText = string.Format(InternalResources.Error_ParameterValue_TooManyValues_Format_ActualCountAndMaxCountArgs, gpParameterValuesAsTextCount, maxParameterValues);
                    messages.Add(new NATaskMessage(messageText, GPMessageType.Error, -1));
                }

                string sourceNetworkUrl = string.Empty;
                // A connection model's URL replaces any value the caller supplied in slot 0.
                if (this.NDSourceConnectionModel != null)
                {
                    sourceNetworkUrl = this.NDSourceConnectionModel.GPUrl;
                    gpParameterValuesAsText[0] = sourceNetworkUrl;
                }
                string analysisParam = gpParameterValuesAsText[this.NALayerParameterIndex];
                // The default lookup runs only when no usable URL is available yet. Its messages
                // are merged only if the URL is still empty afterwards. When the lookup yields a
                // URL, its messages are dropped in favour of the informative message below.
                if (NAGPToolParameterValuesSourceBase.IsEmptyParameterValueAsText(sourceNetworkUrl))
                {
                    IEnumerable<IGPMessage> updateMessages = await this.UpdateCommonParameterValuesAsync(progressor);
                    if (this.NDSourceConnectionModel != null)
                    {
                        sourceNetworkUrl = this.NDSourceConnectionModel.GPUrl;
                        gpParameterValuesAsText[0] = sourceNetworkUrl;
                    }
                    if (NAGPToolParameterValuesSourceBase.IsEmptyParameterValueAsText(sourceNetworkUrl))
                    {
                        if (updateMessages != null) { messages = messages.Concat(updateMessages).ToList(); }
                        messageText = InternalResources.Error_ParameterValue_NetworkCatalogPath;
                        // With the flag off, a missing network gives Abort rather than Warning.
                        messageType = (areMissingRequiredParametersErrors == true) ? GPMessageType.Error : GPMessageType.Abort;
                    }
                }

                // A non-empty URL replaces any error text with an informative message naming the
                // network.
                if (!NAGPToolParameterValuesSourceBase.IsEmptyParameterValueAsText(sourceNetworkUrl))
                {
                    messageText = string.Format(InternalResources.Inform_ParameterValue_Format_NetworkCatalogPathArg, sourceNetworkUrl);
                    messageType = GPMessageType.Informative;
                }
                // Exactly one network message is added on every pass through the block.
                messages.Add(new NATaskMessage(messageText, messageType, -1));

                // Unlike the load-locations source, only QualifiedName is used as the fallback
                // name; CIMPath is not consulted.
                if (NAGPToolParameterValuesSourceBase.IsEmptyParameterValueAsText(analysisParam) && (string.IsNullOrEmpty(naLayerIdentifier.QualifiedName) == false))
                {
                    analysisParam = naLayerIdentifier.QualifiedName;
                }
                if (!NAGPToolParameterValuesSourceBase.IsEmptyParameterValueAsText(analysisParam)) { gpParameterValuesAsText[1] = analysisParam; }
                // The default-name message is formatted even when analysisParam is empty.
                messageText = string.Format(InternalResources.Inform_ParameterValue_DefaultNewAnalysisName_Format_ParameterValueArg, analysisParam);
                messageType = GPMessageType.Informative;
                gpParameterValuesAsText[this.NALayerParameterIndex] = analysisParam;
                messages.Add(new NATaskMessage(messageText, messageType, -1));
                if (NAEnumConverter.CompositeResultSeverityType(messages, NAResultSeverityType.Success) == NAResultSeverityType.Success)
                {
                    messageText = string.Format(InternalResources.Inform_ParameterValues_Initiailized);
                    messageType = GPMessageType.Informative;
                    messages.Add(new NATaskMessage(messageText, messageType, -1));
                }

                // Trailing empty slots are dropped, so an unnamed layer can yield just the network
                // URL.
                gpParameterValuesAsText = NAGPToolParameterValuesSourceBase.NormalizeParameterValuesAsText(gpParameterValuesAsText).ToArray();
            }
            catch (Exception ex)
            {
                // The values are rebuilt from the overrides without normalization, and all earlier
                // messages are replaced by the exception text.
                gpParameterValuesAsText = this.InitializeParameterValuesAsText(overrideParameterValues).ToArray();
                messages = new List<IGPMessage>() { new NATaskMessage(ex.Message, GPMessageType.Error, -1) };
            }
            return new Tuple<string[], IEnumerable<IGPMessage>>(gpParameterValuesAsText, messages);
        }

        /// <summary>
        /// With a connection model already set, it returns a single informative message and does no
        /// lookup. Otherwise it reads the active project and map, takes the default network source,
        /// and refreshes it asynchronously when its SourceType is None. It then wraps the result in
        /// a new model and stores that model. Exactly one message is added in the lookup path.
        /// </summary>
        protected override async Task<IEnumerable<IGPMessage>> UpdateCommonParameterValuesAsync(Progressor progressor = null)
        {
            if (progressor == null) { progressor = Progressor.None; }
            List<IGPMessage> messages = new List<IGPMessage>();
            GPMessageType messageType = GPMessageType.Empty;
            string messageText = string.Empty;
            string messageCallerMemberName = string.Empty;

            NDSourceConnectionModel conn = this.NDSourceConnectionModel;
            string referenceNetworkURI = string.Empty;
            string referenceNetworkDescriptor = string.Empty;
            if (conn != null)
            {
                referenceNetworkURI = conn.GPUrl;
                referenceNetworkDescriptor = NDSourceConnections.Describe(conn);

                messageText = string.Format(InternalResources.Inform_ParameterValue_NetworkCatalogPath_DefaultAlreadyOverridden_Format_NetworkArg, referenceNetworkURI);
                messageType = GPMessageType.Informative;
                messages.Add(new NATaskMessage(messageText, messageType, -1));
                return messages;
            }
            else
            {
                ArcGIS.Desktop.Core.Project activeProject; ArcGIS.Desktop.Mapping.Map activeMap;
                NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out activeProject, out activeMap, out _, out _, out _);
                messageText = string.Empty;
                messageCallerMemberName = string.Empty;
                try
                {
                    ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract.NDSourceConnectionData defaultData = NetworkAnalysisTransportationModule.NDSourceConnections.GetDefault(activeProject, activeMap);
                    if (defaultData.SourceType == (int)ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract.NDSourceType.None) { defaultData = await NetworkAnalysisTransportationModule.NDSourceConnections.RefreshDefaultAsync(activeProject, activeMap); }

                    conn = new NDSourceConnectionModel(defaultData);
                    // The model is stored even when its GPUrl is empty, so the caller's second URL
                    // check decides what happens next.
                    this.NDSourceConnectionModel = conn;
                    referenceNetworkURI = conn.GPUrl;
                    referenceNetworkDescriptor = NDSourceConnections.Describe(conn);
                    if (string.IsNullOrEmpty(referenceNetworkURI))
                    {
                        messageText = InternalResources.Error_MakeNewNALayer_ReferenceNetworkNoDefaultFound;
                        // A default without a URL is still typed Informative here, so severity is
                        // decided by the caller's empty-URL check.
                        messageType = GPMessageType.Informative;
                    }
                    else
                    {
                        messageText = string.Format("{0}:{1}{2}", InternalResources.NetworkCatalogPath_Header, Environment.NewLine, referenceNetworkDescriptor);
                        messageType = GPMessageType.Informative;
                    }
                }
                catch (OperationCanceledException cancelException)
                {
                    messageText = cancelException.Message; // No additional adorning for cancellations since they are not critical.
                    messageType = GPMessageType.Abort;
                }
                catch (NAServiceExceptionBase naServiceException)
                {
                    messageText = naServiceException.Message;
                    messageType = GPMessageType.Error;
                    // Only this path records a caller name, so only service exceptions get adorned
                    // below.
                    messageCallerMemberName = naServiceException.CallerMemberName;
                }
                catch (Exception exception)
                {
                    messageText = exception.Message; // No adorning until the very last step later on if necessary and or possible to prevent double-adorning.
                    messageType = GPMessageType.Error;
                    messageCallerMemberName = string.Empty; // Unable to provide caller information at this time
                }
            }
            
            // The progressor status shows the text before any Abort replacement or adornment.
            if ((progressor != null) && (string.IsNullOrEmpty(messageText) == false)) { progressor.Status = messageText; }
            // A cancellation maps to Abort, and its text is then replaced by the generic
            // Abort_MakeNewNALayer text. That path has no caller name, so this text is never
            // adorned.
            if (NAEnumConverter.CompositeResultSeverityType(NAEnumConverter.MessageTypeToResultSeverityType(messageType), NAResultSeverityType.Success) == NAResultSeverityType.Abort)
            {
                messageText = InternalResources.Abort_MakeNewNALayer;
            }
            if (string.IsNullOrEmpty(messageText) == false && string.IsNullOrEmpty(messageCallerMemberName) == false)
            {
                messageText = NAServiceExceptionBase.GetAdornedMessageText(messageText, messageCallerMemberName);
            }
            messages.Add(new NATaskMessage(messageText, messageType, -1));
            return messages;
        }
    }
}
