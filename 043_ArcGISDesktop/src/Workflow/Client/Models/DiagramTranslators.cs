/*
 * Converts REST diagram models into the client's job diagram types through extension methods.
 * ToJobDiagram is the entry point: it maps each step through ToStep and each annotation through
 * ToAnnotation. ToStep in turn maps the step's action and each outgoing path. Colors and positions
 * arrive as strings and are parsed by ToColor and ToRectangle, which log a parse failure and fall
 * back to black or an empty rectangle instead of throwing.
 */
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    internal static class DiagramTranslators
    {
        /// <summary>
        /// UseAdornments is always false for translated diagrams, and steps and annotations keep
        /// the order the server sent them in.
        /// </summary>
        public static JobDiagram ToJobDiagram(this EsriWorkflowModelsRestDiagramDiagram diagram)
        {
            return new JobDiagram
            {
                DiagramId = diagram.DiagramId,
                UseAdornments = false,
                DiagramVersion = (int)diagram.DiagramVersion,
                Name = diagram.DiagramName,
                Steps = diagram.Steps.Select((s => s.ToStep())).ToList(),
                Annotations = diagram.Annotations.Select((a => a.ToAnnotation())).ToList()
            };
        }

        /// <summary>
        /// Each server path becomes an entry in NextSteps, so the step carries its own outgoing
        /// connections; the position uses the four-value rectangle form.
        /// </summary>
        public static Step ToStep(this EsriWorkflowModelsRestDiagramStep step)
        {
            return new Step
            {
                Id = step.Id,
                StepTemplateId = step.StepTemplateId,
                Shape = step.Shape,
                Action = step.Action.ToAction(),
                Color = step.Color.ToColor(),
                Position = step.Position.ToRectangle(),
                LabelColor = step.LabelColor.ToColor(),
                OutlineColor = step.OutlineColor.ToColor(),
                Name = step.Name,
                NextSteps = step.Paths.Select((p => p.ToPath())).ToList()
            };
        }

        /// <summary>
        /// Annotations use the label form of the position string, so only x and y from the server
        /// are kept and the size is fixed at 150 by 150.
        /// </summary>
        public static DiagramAnnotation ToAnnotation(this EsriWorkflowModelsRestDiagramAnnotation anno)
        {
            return new DiagramAnnotation()
            {
                Color = anno.Color.ToColor(),
                LabelColor = anno.LabelColor.ToColor(),
                OutlineColor = anno.OutlineColor.ToColor(),
                Position = anno.Position.ToRectangle(isLabel: true),
                Text = anno.Text
            };
        }

        public static StepAction ToAction(this EsriWorkflowModelsRestDiagramStepAction action)
        {
            return new StepAction() { ActionType = action.ActionType, Args = action.Args };
        }

        public static StepPath ToPath(this EsriWorkflowModelsRestDiagramStepPath path)
        {
            // Group and User map directly, and any other assigned type becomes Undefined; NextStep
            // is copied as the target step's id.
            return new StepPath()
            {
                AssignedTo = path.AssignedTo,
                AssignedType = path.AssignedType == EsriWorkflowModelsRestAssignedType.Group ? AssignedType.Group : path.AssignedType == EsriWorkflowModelsRestAssignedType.User ? AssignedType.User : AssignedType.Undefined,
                Label = path.Label,
                LabelColor = path.LabelColor.ToColor(),
                LineColor = path.LineColor.ToColor(),
                Points = path.Points.Select((p => p.ToPoint())).ToList(),
                NextStep = path.NextStep
            };
        }

        /// <summary>
        /// A comma-separated string is read as red, green, blue, so "0, 128, 255" gives
        /// Color.FromArgb(0, 128, 255) and any extra parts are ignored. A string without a comma is
        /// treated as a color name. Null returns black.
        /// </summary>
        private static Color ToColor(this string colorString)
        {
            if (colorString == null)
                return Color.Black;
            try
            {
                if (colorString.Contains(','))
                {
                    List<int> list = colorString.Split(",").Select((x => int.Parse(x.Trim()))).ToList();
                    return Color.FromArgb(list[0], list[1], list[2]);
                }
                return Color.FromName(colorString);
            }
            catch (System.Exception ex)
            {
                // Fewer than three parts, a non-integer part or a component outside 0 to 255 all
                // throw, are logged here and end up as black.
                Logger.Log((() => "Could not determine the color: " + ex.ToString()), methodName: nameof(ToColor));
                return Color.Black;
            }
        }

        /// <summary>
        /// Label strings may be separated by commas or spaces, and only their first two numbers are
        /// used. For example, "10.6 20.2" rounds to x 11, y 20 with a fixed 150 by 150 size. Other
        /// strings need four comma-separated numbers for x, y, width and height. Each number is
        /// parsed as a double and rounded to an int.
        /// </summary>
        private static Rectangle ToRectangle(this string rectangleString, bool isLabel = false)
        {
            if (rectangleString == null)
                return Rectangle.Empty;
            try
            {
                if (isLabel)
                {
                    List<int> coordinates = (rectangleString.Contains(',') ? rectangleString.Split(",") : rectangleString.Split(" ")).Select((x => System.Convert.ToInt32(double.Parse(x)))).ToList();
                    return new Rectangle(coordinates[0], coordinates[1], 150, 150);
                }
                List<int> rectangleValues = rectangleString.Split(",").Select((x => System.Convert.ToInt32(double.Parse(x)))).ToList();
                return new Rectangle(rectangleValues[0], rectangleValues[1], rectangleValues[2], rectangleValues[3]);
            }
            catch (System.Exception ex)
            {
                Logger.Log((() => "Could not determine the rectangle: " + ex.ToString()), methodName: nameof(ToRectangle));
                return Rectangle.Empty;
            }
        }

        public static Point ToPoint(this EsriWorkflowModelsRestDiagramPoint point)
        {
            // A null point becomes Point.Empty, the origin, instead of failing.
            return point == null ? Point.Empty : new Point(point.X, point.Y);
        }
    }
}
