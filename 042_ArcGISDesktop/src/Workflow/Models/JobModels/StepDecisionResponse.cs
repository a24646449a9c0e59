namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    /// <summary>
    /// Encapsulates the response of a step decision, including input string, output string and output code
    /// </summary>
    public sealed class StepDecisionResponse
    {
        /// <summary>
        /// Created only within this assembly, after the user answers a StepDecision. ReturnCode is
        /// taken from that decision's Responses values.
        /// </summary>
        internal StepDecisionResponse() { }

        /// <summary>
        /// Return code of the question that was answered.
        /// </summary>
        public int ReturnCode { get; internal set; }
        /// <summary>
        /// Note typed by the user.
        /// </summary>
        public string Note { get; internal set; }

        /// <summary>
        /// Response string - last item in a delimited string
        /// </summary>
        public string Response { get; internal set; }
    }
}
