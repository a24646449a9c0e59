using System.Collections.Generic;
using System.Drawing;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>A job's workflow diagram as the server sends it (DiagramTranslators.ToJobDiagram): its steps and annotations.</summary>
    internal class JobDiagram
    {
        public string DiagramId { get; set; }
        public string Name { get; set; }
        public int DiagramVersion { get; set; }
        public bool UseAdornments { get; set; }
        public IList<Step> Steps { get; set; }
        public IList<DiagramAnnotation> Annotations { get; set; }
    }

    /// <summary>A step of the diagram: its shape and place, its action and the paths to the steps after it.</summary>
    internal class Step
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string StepTemplateId { get; set; }
        public Rectangle Position { get; set; }
        public int Shape { get; set; }
        public Color Color { get; set; }
        // Outline and label colours are optional (the diagram view falls back to black where one is missing).
        public Color? OutlineColor { get; set; }
        public Color? LabelColor { get; set; }
        public StepAction Action { get; set; }
        public IList<StepPath> NextSteps { get; set; }
    }

    internal class StepAction
    {
        public string ActionType { get; set; }
        public object Args { get; set; }
    }

    /// <summary>A path from a step to the next one, with the user or group it assigns the job to.</summary>
    internal class StepPath
    {
        public string NextStep { get; set; }
        public string Label { get; set; }
        public string AssignedTo { get; set; }
        public AssignedType AssignedType { get; set; }
        public List<Point> Points { get; set; }
        public Color LineColor { get; set; }
        public Color? LabelColor { get; set; }
    }

    internal class DiagramAnnotation
    {
        public string Text { get; set; }
        public Rectangle Position { get; set; }
        public Color Color { get; set; }
        public Color OutlineColor { get; set; }
        public Color LabelColor { get; set; }
    }
}
