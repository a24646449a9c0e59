/*
 * Builds a JobWorkflow from workflow XML in three passes. Step elements become steps with
 * position, shape and colors. Path elements become links added to their source step's NextSteps,
 * and Annotation elements become text boxes. Steps must be read first because paths look up their
 * source by step ID in a dictionary filled during that pass. Any parsing failure is logged and the
 * method returns null instead of a partial workflow. Colors are read as packed integers, with a
 * per-element default when the attribute is absent or not numeric.
 */
using System;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    internal class WorkflowXMLParser : IWorkflowXMLParser
    {
        //Parse workflow into object
        public JobWorkflow ParseWorkflowXML(string workflowXML)
        {
            try
            {
                JobWorkflow workflow = new JobWorkflow();
                workflow.Steps = new List<Step>();
                workflow.Annotations = new List<WorkflowAnnotation>();
                // Maps each step ID to its step so each path can attach to its source; Add throws
                // on a duplicate StepId, which the general catch turns into a null result.
                Dictionary<string, Step> stepTemplateDictionary = new Dictionary<string, Step>();

                XElement root = XElement.Parse(workflowXML);

                foreach (XElement stepNode in root.Descendants("Step"))
                {
                    XElement coordinateElement = stepNode.Element("Coordinates");

                    int x = int.Parse(coordinateElement.Attribute("X").Value);
                    int y = int.Parse(coordinateElement.Attribute("Y").Value);

                    Step stepTemplate = new Step();
                    stepTemplate.Id = stepNode.Attribute("StepId").Value;
                    stepTemplate.Name = stepNode.Attribute("Label").Value;
                    stepTemplate.StepTemplateId = stepNode.Attribute("StepType").Value;
                    // The Coordinates element gives the top-left corner, while the step's own
                    // Width and Height attributes give the size.
                    stepTemplate.Position = new Rectangle(x, y, int.Parse(stepNode.Attribute("Width").Value),
                        int.Parse(stepNode.Attribute("Height").Value));

                    stepTemplate.Shape = int.Parse(stepNode.Attribute("Shape").Value);
                    //Get the color from the XML attribute
                    stepTemplate.Color = FromRGB(stepNode.Attribute("Color")?.Value, Color.FromArgb(170, 219, 164));
                    stepTemplate.LabelColor = FromRGB(stepNode.Attribute("LabelColor")?.Value, Color.Black);
                    stepTemplate.OutlineColor = FromRGB(stepNode.Attribute("OutlineColor")?.Value, Color.Black);


                    stepTemplate.NextSteps = new List<StepPath>();
                    stepTemplateDictionary.Add(stepTemplate.Id, stepTemplate);

                    workflow.Steps.Add(stepTemplate);
                }

                foreach (XElement pathNode in root.Descendants("Path"))
                {
                    string srcId = pathNode.Attribute("SrcId").Value;
                    string desId = pathNode.Attribute("DesId").Value;
                    StepPath nextStep = new StepPath
                    {
                        Label = pathNode.Attribute("Label").Value,
                        LineColor = FromRGB(pathNode.Attribute("LineColor")?.Value, Color.Black),
                        LabelColor = FromRGB(pathNode.Attribute("LabelColor")?.Value, Color.Black),
                        Points = pathNode.Descendants("Coordinates")
                        .Select(x => new Point
                        {
                            X = int.Parse(x.Attribute("X").Value),
                            Y = int.Parse(x.Attribute("Y").Value)
                        }).ToList(),
                        NextStep = desId
                    };
                    // A SrcId that names no parsed step throws KeyNotFoundException, which is
                    // caught below; DesId is stored as given, without looking it up.
                    stepTemplateDictionary[srcId].NextSteps.Add(nextStep);
                }

                foreach (XElement annotationNode in root.Descendants("Annotation"))
                {
                    XElement coordinateElement = annotationNode.Element("Coordinates");
                    int x = int.Parse(coordinateElement.Attribute("X").Value);
                    int y = int.Parse(coordinateElement.Attribute("Y").Value);

                    workflow.Annotations.Add(new WorkflowAnnotation
                    {
                        Text = annotationNode.Attribute("Label").Value,
                        Color = FromRGB(annotationNode.Attribute("Color")?.Value, Color.White),
                        LabelColor = FromRGB(annotationNode.Attribute("LabelColor")?.Value, Color.Black),
                        OutlineColor = FromRGB(annotationNode.Attribute("OutlineColor")?.Value, Color.Black),
                        Position = new Rectangle(x, y, int.Parse(annotationNode.Attribute("Width").Value), int.Parse(annotationNode.Attribute("Height").Value))
                    });
                }

                return workflow;
            }
            catch (FormatException)
            {
                // Raised by int.Parse on non-numeric coordinates, sizes or shape values.
                Logger.Log(() => "Invalid data in Workflow XML");
            }
            catch (NullReferenceException)
            {
                // Reached when an expected element or attribute is absent, because .Value is then
                // read on a null result.
                Logger.Log(() => "Missing data in Workflow XML");
            }
            catch (KeyNotFoundException)
            {
                Logger.Log(() => "Missing data in Workflow XML");
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Unknown error in Workflow XML: " + ex.ToString());
            }
            // Reached only after one of the catches, so callers get null for any workflow that
            // fails to parse.
            return null;
        }

        private Color FromRGB(string color, Color defaultColor)
        {
            var col = FromRGB(color);
            // Uses defaultColor when the string is empty or not an integer.
            return col == null ? defaultColor : col.GetValueOrDefault();
        }

        private Color? FromRGB(string color)
        {
            if (string.IsNullOrEmpty(color))
            {
                return null;
            }
            // Only decimal integer text is accepted; text such as "#FF0000" returns null.
            if (!int.TryParse(color, out var number))
            {
                return null;
            }

            // The low byte becomes the returned red channel, the middle byte green, and bits 16 to
            // 23 blue, with alpha fixed at 255 and higher bits ignored. For example, 255 gives
            // pure red and 16711680 gives pure blue.
            int blue = number & 255;
            int green = (number & 65280) >> 8;
            int red = (number & 16711680) >> 16;
            return Color.FromArgb(255, blue, green, red);
        }
    }
}
