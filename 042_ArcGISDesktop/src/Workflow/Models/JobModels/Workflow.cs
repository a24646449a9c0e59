using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    /// <summary>
    /// Diagram model of a workflow. Steps and their outgoing paths form the graph, and annotations
    /// are free text boxes on the diagram.
    /// </summary>
    internal class Workflow
    {
        /// <summary>
        /// Workflow ID
        /// </summary>
        public string WorkflowId { get; set; }
        /// <summary>
        /// Workflow name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// List of steps in this workflow
        /// </summary>
        public IList<Step> Steps { get; set; }

        /// <summary>
        /// List of annotations in this workflow
        /// </summary>
        public IList<WorkflowAnnotation> Annotations { get; set; }

        /// <summary>
        /// Version of the workflow
        /// </summary>
        public int WorkflowVersion = 1;
    }

    /// <summary>
    /// A workflow bound to a job. CurrentSteps holds the ids of the steps that are active now.
    /// </summary>
    internal class JobWorkflow : Workflow
    {
        public IList<string> CurrentSteps { get; set; }
        public bool UseAdornments { get; set; }
    }

    internal class OnlineJobWorkflow : JobWorkflow
    {
        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// ID of initial step
        /// </summary>
        public string InitialStepId { get; set; }
        /// <summary>
        /// Name of initial step
        /// </summary>
        public string InitialStepName { get; set; }
    }

    /// <summary>
    /// Id is the key that StepPath.NextStep and CurrentSteps refer to, so it must be unique within
    /// a workflow.
    /// </summary>
    internal class Step
    {
        /// <summary>
        /// ID of the step
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Display name of the step
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// ID of the step template that this is an instance of.
        /// </summary>
        public string StepTemplateId { get; set; }

        /// <summary>
        /// Positon where the step symbol is drawn.
        /// </summary>
        public Rectangle Position { get; set; }

        /// <summary>
        /// The number of the icon.
        /// </summary>
        public int Shape { get; set; }

        /// <summary>
        /// The color of the icon.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Outline Color of the icon
        /// </summary>
        public Color? OutlineColor { get; set; }

        /// <summary>
        /// Label Color of the step icon
        /// </summary>
        public Color? LabelColor { get; set; }

        /// <summary>
        /// A command to execute when the step is activated.
        /// </summary>
        public StepAction Action { get; set; }

        /// <summary>
        /// List of possible following steps to this one
        /// </summary>
        public IList<StepPath> NextSteps { get; set; }
    }

    /// <summary>
    /// Step with the extra settings carried by online workflows.
    /// </summary>
    internal class OnlineStep : Step
    {
        //The description of the step as specified by the step creator; the description is shown in Workflow Manager.
        public string Description { get; set; }

        //Determines whether the job automatically moves to the next step.
        public bool Automatic { get; set; }

        //Determines whether the step can be skipped.
        public bool CanSkip { get; set; }

        //Determines whether the step will automatically move forward to the next step upon step completion.
        public bool ProceedNext { get; set; }

        //The help text used in Workflow Manager.
        public string HelpText { get; set; }

        //A URL to be used for displaying a website from within Workflow Manager. 
        //URL can be a relative or absolute path to a file on the intranet or internet.
        public string HelpUrl { get; set; }
    }

    /// <summary>
    /// Represents an action we want to take when a step is activated (e.g. execute a geoprocessing tool)
    /// </summary>
    internal class StepAction
    {
        /// <summary>
        /// Type of action we want to take (geoprocessing tool, etc.)
        /// </summary>
        public string ActionType { get; set; }

        /// <summary>
        /// Arguments to the action
        /// </summary>
        public object Args { get; set; }
    }

    /// <summary>
    /// Represents a possible following step to another step.
    /// </summary>
    internal class StepPath
    {
        /// <summary>
        /// ID of the next step.
        /// </summary>
        public string NextStep { get; set; }

        /// <summary>
        /// Label to be displayed next to the line pointing to the next step
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Who this step is assigned to.
        /// </summary>
        public string AssignedTo { get; set; }

        /// <summary>
        /// List of points used to draw the line from one step to another.
        /// The first and last point of this list must exist, and belong to the symbol of the step or the next step.
        /// </summary>
        public List<Point> Points { get; set; }

        /// <summary>
        /// Tells whether AssignedTo names a user or a group.
        /// </summary>
        public JobAssignmentType AssignedType { get; set; }

        public Color? LineColor { get; set; }

        public Color? LabelColor { get; set; }
    }

    /// <summary>
    /// Path with an extra expression, status and notification list, used by online workflows.
    /// </summary>
    internal class OnlineStepPath : StepPath
    {
        public string Expression { get; set; }
        public string Status { get; set; }

        public List<string> Notifications { get; set; }
    }

    /// <summary>
    /// Text box drawn on the diagram. A null color means no color was given.
    /// </summary>
    internal class WorkflowAnnotation
    {
        public Rectangle Position { get; set; }

        public Color? Color { get; set; }

        public Color? OutlineColor { get; set; }

        public Color? LabelColor { get; set; }

        public string Text { get; set; }
    }
}
