using ArcGIS.Desktop.Drone2Map.Processing.OM;

namespace ArcGIS.Desktop.Drone2Map.Processing
{
    /// <summary>
    /// A step of a project's processing (adjusting the images, dense matching, the 2D and the 3D
    /// products), which the processing views show and the options pages belong to.
    /// </summary>
    internal class ProcessingStep
    {
        public ProcessingStep(OMProcessingStepEnum step, string label)
        {
            Step = step;
            Label = label;
        }

        public OMProcessingStepEnum Step { get; }

        public string Label { get; }

        public override string ToString() => Label;
    }

    /// <summary>
    /// A processing step of a project and whether the project runs it.
    /// </summary>
    internal class ProcessingStepInfo
    {
        public ProcessingStepInfo(ProcessingStep step, bool isEnabled)
        {
            Step = step;
            IsEnabled = isEnabled;
        }

        public ProcessingStep Step { get; }

        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// A task of the processing engine: a step of a project's processing, or the task that makes
    /// a derived product.
    /// </summary>
    internal interface IDrone2MapProcessingTask
    {
    }
}
