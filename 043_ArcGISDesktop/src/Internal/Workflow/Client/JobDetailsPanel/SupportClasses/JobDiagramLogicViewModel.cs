using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Models;
using MindFusion.Diagramming.Wpf;
using Color = System.Drawing.Color;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses
{
  /// <summary>
  /// Builds a MindFusion diagram from a JobDiagram, colours the job's current steps and the steps
  /// reachable from them, and handles zoom, centring and the step context menu.
  /// </summary>
  internal class JobDiagramLogicViewModel : ViewModelBase
  {
    private ProjectHelper projectHelper;
    private HashSet<string> previousReachable = new HashSet<string>();
    private AutomatedDiagram workflowDiagram;
    private ContextMenu nodeMenu = FrameworkApplication.CreateContextMenu("esri_workflow_workflowDiagramTabContextMenu");
    private Job job;
    private JobDiagram jobDiagram;
    private bool cancelSubsequentReloads;
    private List<string> previousStepIds;
    private Dictionary<string, ElementColorInfo> elementColors;
    private Dictionary<string, DiagramNode> nodeMap;
    private Dictionary<string, List<DiagramLink>> linkMap;
    private Point? scrollPoint;
    private List<string> currentStepIds;

    public JobDiagramLogicViewModel(Job currentJob, JobDiagram diagram)
    {
      projectHelper = new ProjectHelper();
      job = currentJob;
      jobDiagram = diagram;
      LoadDiagram(diagram);
    }

    public AutomatedDiagram WorkflowDiagram
    {
      get => workflowDiagram;
      set => SetProperty(ref workflowDiagram, value, () => WorkflowDiagram);
    }

    public ContextMenu NodeMenu
    {
      get => nodeMenu;
      set => SetProperty(ref nodeMenu, value, () => NodeMenu);
    }

    public string DiagramSelectedStep { get; set; }

    #region Private methods

    internal void ZoomToCurrentStep()
    {
      if (WorkflowDiagram is null || currentStepIds is null || currentStepIds.Count == 0)
      {
        return;
      }

      var bbox = GetBoundingBox();
      if (!bbox.HasValue)
      {
        scrollPoint = default;
        return;
      }

      // Make sure the bounding box has enough space inside to zoom in on
      var stepArea = bbox.Value;
      scrollPoint = stepArea.TopLeft;
      if (currentStepIds.Count == 1)
      {
        // A single step is grown by twice its size on each side, so the zoom area is five times
        // its size. Example: 100 x 50 becomes 500 x 250.
        stepArea.Inflate(stepArea.Width * 2, stepArea.Height * 2);
      }
      else
      {
        // Several steps already span some area, so only a fixed margin of 100 on each side is
        // added.
        stepArea.Inflate(100, 100);
      }

      WorkflowDiagram.ZoomToRect(stepArea);
      scrollPoint = stepArea.TopLeft;
    }

    private void LoadDiagram(JobDiagram diagram)
    {
      if (diagram is null)
      {
        return;
      }

      WorkflowDiagram = new AutomatedDiagram();
      SetDiagramStyle();
      try
      {
        #region Build diagram
        // Keep track of all the colors for the elements that make up the diagram
        elementColors = new Dictionary<string, ElementColorInfo>(StringComparer.InvariantCultureIgnoreCase);
        // Hand on to node by ID so you can find and set colors later
        nodeMap = new Dictionary<string, DiagramNode>(StringComparer.InvariantCultureIgnoreCase);
        // Hang on to links by source node ID so you can find and set colors later
        linkMap = new Dictionary<string, List<DiagramLink>>(StringComparer.InvariantCultureIgnoreCase);
        previousReachable.Clear();
        previousStepIds?.Clear();
        IList<Step> steps = diagram.Steps;
        // Keep track of the lowest point of the diagram
        double maxy = double.MinValue;
        // Account for steps that come before the source node is defined
        var badLinks = new Dictionary<string, List<Tuple<Step, StepPath>>>(StringComparer.InvariantCultureIgnoreCase);

        // First figure out where the bottom of the diagram is
        foreach (var step in steps)
        {
          // maxy is the largest Bottom plus half a height. Because it is computed before any node
          // is placed, every flipped Y is measured from the same baseline.
          var y = step.Position.Bottom + step.Position.Height / 2.0;
          if (y > maxy)
          {
            maxy = y;
          }
        }

        // Now add nodes and links
        foreach (var node in steps)
        {
          // Create the node
          // First, show where the step goes. X and Y are the center of the node, so shift over half of it to set it's boundaries
          var topLeft = new Point(node.Position.X - (node.Position.Width / 2.0), (-node.Position.Y) + maxy + 1 - (node.Position.Height / 2.0));
          var size = new Size(node.Position.Width, node.Position.Height);

          // Shape it
          var shape = (ShapeNode)workflowDiagram.Factory.CreateShapeNode(topLeft, size);
          switch (node.Shape)
          {
            case (int)StepShape.Alternative:
              {
                shape.Shape = MindFusion.Diagramming.Wpf.Shapes.Alternative;
                break;
              }

            case (int)StepShape.Ellipse:
              {
                shape.Shape = MindFusion.Diagramming.Wpf.Shapes.Ellipse;
                break;
              }

            case (int)StepShape.Decision:
              {
                shape.Shape = MindFusion.Diagramming.Wpf.Shapes.Decision;
                break;
              }

            case (int)StepShape.LoopStart:
              {
                shape.Shape = MindFusion.Diagramming.Wpf.Shapes.Trapezoid;
                break;
              }

            case (int)StepShape.StartEnd:
              {
                shape.Shape = MindFusion.Diagramming.Wpf.Shapes.Ellipse;
                break;
              }

            case (int)StepShape.Diamond:
              {
                // Rendering the diamond shape (for auto finish tasks) causes issues when the diagram is zoomed.
                // Instead use the Decision2 shape and rotate it
                shape.Shape = MindFusion.Diagramming.Wpf.Shapes.Decision2;
                // Decision2 turned by 90 degrees stands in for the diamond.
                shape.RotationAngle = 90;
                break;
              }

            default:
              {
                shape.Shape = MindFusion.Diagramming.Wpf.Shapes.RoundRect;
                break;
              }
          }

          // Set its colors
          var id = node.Id;
          try
          {
            // Ids are compared case-insensitively, so two steps whose ids differ only in case
            // count as duplicates. A duplicate aborts the load with a notification, and nodes and
            // links added before it are kept.
            nodeMap.Add(id, shape);
          }
          catch (ArgumentException argException)
          {
            Logger.Log(() => $"Error when trying to add diagram node to map: {argException.Message}");
            projectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.UnableToLoadWorkflowDiagram, "GenericErrorStop32");
            return;
          }

          // Set its text and ID
          var text = node.Name;
          shape.Text = text;
          shape.Id = id;
          // SetAsReachable reads the Step back from Tag to walk its NextSteps.
          shape.Tag = node; // For reference later when we center the view on the current step
          // The binding has no source, so it resolves NodeMenu against the node's DataContext.
          shape.SetBinding(FrameworkElement.ContextMenuProperty, new Binding("NodeMenu"));

          // Keep track of the color information
          try
          {
            // Missing outline or label colours fall back to black.
            elementColors.Add(id, new ElementColorInfo(node.Color, node.OutlineColor ?? Color.Black, node.LabelColor ?? Color.Black));
          }
          catch (ArgumentException argException)
          {
            Logger.Log(() => $"Error when trying to add diagram node to map: {argException.Message}");
            projectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.UnableToLoadWorkflowDiagram, "GenericErrorStop32");
            return;
          }

          // Set the ready color
          RenderDiagramNode(id, ColorAction.Default);

          shape.HandlesStyle = HandlesStyle.HatchHandles3;

          // Link the node to the other nodes it goes to
          foreach (var link in node.NextSteps)
          {
            // The node is already in nodeMap at this point, so a link back to itself draws now.
            // DrawLink returns false only when the destination step has not been read yet.
            var success = DrawLink(node, link, maxy);
            if (!success)
            {
              // Stuff the bad link in a holding pen for when we get to the associated step
              var nextStep = link.NextStep;
              if (!badLinks.ContainsKey(nextStep))
              {
                badLinks.Add(nextStep, new List<Tuple<Step, StepPath>>());
              }

              // Held links are keyed by destination id, so they can be retried as soon as that
              // step gets its node.
              badLinks[nextStep].Add(Tuple.Create(node, link));
            }
          } // End of links loop

          // Check for bad links
          if (badLinks.ContainsKey(id))
          {
            // The current node was added to nodeMap above, so every held link that targets it now
            // draws.
            foreach (var linkInformation in badLinks[id])
            {
              DrawLink(linkInformation.Item1, linkInformation.Item2, maxy);
            }

            badLinks.Remove(id);
          }
        } // End of nodes loop

        // Check for bad source indices in the link finder. All valid links will be accounted for in the previous loop & not in the dictionary
        foreach (var links in badLinks.Values)
        {
          foreach (var linkInformation in links)
          {
            DrawLink(linkInformation.Item1, linkInformation.Item2, maxy);
          }
        }

        #region Annotations
        foreach (var annotation in diagram.Annotations)
        {
          // Show where the step goes. X and Y are the center of the node, so shift over half of it to set it's boundaries
          var topLeft = new Point(annotation.Position.X - (annotation.Position.Width / 4.4), (annotation.Position.Y) + maxy + 1 - (annotation.Position.Height / 2.2));
          var size = new Size(annotation.Position.Width, annotation.Position.Height);

          // Shape it
          var shape = (ShapeNode)workflowDiagram.Factory.CreateShapeNode(topLeft, size);
          shape.Shape = MindFusion.Diagramming.Wpf.Shapes.Rectangle;
          shape.Text = annotation.Text;

          // Color it
          var backColor = Color.Transparent;
          var foreColor = Color.Transparent;
          var textColor = Color.Black;
          shape.Brush = GetBrush(backColor);
          shape.Stroke = GetBrush(foreColor);
          shape.TextBrush = GetBrush(textColor);

          shape.HandlesStyle = HandlesStyle.HatchHandles3;
        }
        #endregion // Annotations
        #endregion // Build diagram

        // Adjust all the links to be closer to their nodes
        WorkflowDiagram.UpdateLayout();

        foreach (var link in WorkflowDiagram.Links)
        {
          var numberOfControlPoints = link.ControlPoints.Count;
          // These passes run after UpdateLayout, so the endpoints are snapped to the node borders
          // using the laid-out node bounds.
          var origin = link.Origin;
          {
            link.ControlPoints[0] = origin.GetNearestBorderPoint(link.ControlPoints[0]);
            var destination = link.Destination;
            link.ControlPoints[numberOfControlPoints - 1] = destination.GetNearestBorderPoint(link.ControlPoints[numberOfControlPoints - 1]);
            link.UpdateFromPoints(false);
          }
        }

        WorkflowDiagram.UpdateLayout();

        // Fire change event
        NotifyPropertyChanged(() => WorkflowDiagram);

        // Expand the bounds of the diagram so the mouse setting knows when you've scrolled past it
        var contentBounds = WorkflowDiagram.GetContentBounds(false, false);
        // At this point the diagram was just created, so Parent is usually null and this step is
        // skipped. A non-null parent of any other type throws here and is caught below.
        var parent = (ScrollViewer)WorkflowDiagram.Parent;
        if (!(parent is null))
        {
          var viewerBounds = new Rect(parent.RenderSize);
          // The union keeps at least a viewport-sized area from the origin inside the bounds, so
          // scrolling stops at the visible edge.
          contentBounds.Union(viewerBounds);
          WorkflowDiagram.Bounds = contentBounds;
        }
      }
      catch (Exception ex)
      {
        Logger.Log(() => $"Error when trying to load diagram: {ex.Message}");
        projectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.UnableToLoadWorkflowDiagram, "GenericErrorStop32");
      }
    }

    /// <summary>
    /// Return the bounding box that contains all the current steps in the workflow diagram
    /// </summary>
    private Rect? GetBoundingBox()
    {
      var fullRect = WorkflowDiagram.GetContentBounds(false, false);
      // Every id in currentStepIds must have a node in nodeMap, otherwise the indexer throws
      // KeyNotFoundException.
      if (currentStepIds.Count == 0)
      {
        return null;
      }

      var node = nodeMap[currentStepIds[0]];
      var nodeRect = new Rect(node.Bounds.TopLeft, node.Bounds.Size);
      var stepArea = nodeRect;
      for (int i = 1; i < currentStepIds.Count; ++i)
      {
        node = nodeMap[currentStepIds[i]];
        nodeRect = new Rect(node.Bounds.TopLeft, node.Bounds.Size);
        stepArea.Union(nodeRect);
      }

      return stepArea;
    }

    /// <summary>
    /// Return the top left corner point that would make the current step centered in the view
    /// </summary>
    private Point? GetTopLeftPoint()
    {
      var contentBounds = WorkflowDiagram.GetContentBounds(false, false);
      var targetArea = GetBoundingBox();
      if (!targetArea.HasValue)
      {
        // No steps to center on, so center on everything instead
        return contentBounds.TopLeft;
      }

      // Figure out the center of the steps we need, that's where we'll eventually zoom in on
      var stepArea = targetArea.Value;
      var centerStepXPos = stepArea.Left + (stepArea.Width / 2.0);
      var centerStepYPos = stepArea.Top + (stepArea.Height / 2.0);
      var centerStep = new Point(centerStepXPos, centerStepYPos);

      // Figure out the bounds of the window, and how big it is in relation to the zoom
      if (!(WorkflowDiagram.Parent is ScrollViewer parent))
      {
        // Without a ScrollViewer parent there is nothing to scroll, and the caller skips ScrollTo.
        return null;
      }

      var viewWidth = parent.ActualWidth;
      var viewHeight = parent.ActualHeight;
      var windowBounds = new Rect(0, 0, viewWidth, viewHeight);
      // Converts the visible viewport into diagram coordinates at the current zoom, so the capture
      // area matches what is actually on screen.
      var docBounds = WorkflowDiagram.ClientToDoc(windowBounds);

      // Sometimes the window is taller than the diagram render bounds; bump out the render bounds in this case
      var totalDiagramWidth = docBounds.Width;
      var totalDiagramHeight = docBounds.Height;
      var addWidth = Math.Max(0, docBounds.Width - contentBounds.Width);
      var addHeight = Math.Max(0, docBounds.Height - contentBounds.Height);
      contentBounds.Inflate(addWidth / 2.0, addHeight / 2.0);

      // Figure out where the window should start based on the current zoom to get the area we need in the center
      // The steps may not be the entire thing, but at least they'll be centered
      var captureArea = new Rect(centerStep.X - (totalDiagramWidth / 2.0), centerStep.Y - (totalDiagramHeight / 2.0), totalDiagramWidth, totalDiagramHeight);
      // The bounds are grown to include the capture area, so the scroll viewer can reach a
      // top-left that lies outside the content.
      WorkflowDiagram.Bounds = Rect.Union(contentBounds, captureArea);

      // Return the new starting point; no need to call WorkflowDiagram.ScrollTo() since the layout has changed
      return captureArea.TopLeft;
    }

    /// <summary>
    /// Creates a link between two nodes
    /// </summary>
    /// <returns>TRUE if the link was created. FALSE if the link cannot be applied yet - i.e. the target node has not
    /// been read from the XML yet</returns>
    private bool DrawLink(Step node, StepPath link, double maxy)
    {
      var sourceId = node.Id;
      var destinationId = link.NextStep;
      // The GUID keeps ids unique when several links join the same pair of steps.
      // RenderDiagramLink finds colours by this exact string.
      var diagramLinkId = $"{sourceId}-{destinationId}-{Guid.NewGuid()}";

      if (!nodeMap.ContainsKey(destinationId))
      {
        // Destination node hasn't been associated with the diagram yet; wait until later to make the full diagram link
        return false;
      }

      var diagramLink = workflowDiagram.Factory.CreateDiagramLink(nodeMap[sourceId], nodeMap[destinationId]);
      diagramLink.Id = diagramLinkId;

      // Link it to the source node's id so we can find it for coloring purposes
      if (!linkMap.ContainsKey(sourceId))
      {
        linkMap.Add(sourceId, new List<DiagramLink>());
      }

      linkMap[sourceId].Add(diagramLink);

      // Keep track of the color information
      var colorInfo = new ElementColorInfo();
      // Links are always drawn black. LabelColor is set only when the link has a label.
      colorInfo.FillColor = Color.Black;
      diagramLink.Brush = GetBrush(Color.Black);
      diagramLink.Stroke = GetBrush(Color.Black);
      diagramLink.HeadStroke = new SolidColorBrush(Colors.Transparent);

      if (!string.IsNullOrEmpty(link.Label))
      {
        var linkLabel = new LinkLabel();
        linkLabel.FontSize = 10.0;
        linkLabel.FontFamily = new System.Windows.Media.FontFamily("Arial");
        linkLabel.FontWeight = FontWeights.Normal;
        linkLabel.AutoArrange = true;
        linkLabel.Text = link.Label;
        var labelColor = link.LabelColor ?? Color.Black;
        colorInfo.LabelColor = labelColor;
        linkLabel.TextBrush = GetBrush(labelColor);
        diagramLink.AddLabel(linkLabel);
      }

      elementColors.Add(diagramLinkId, colorInfo);

      // Now adjust the link to point to the right places using it's path information
      if (link.Points.Count > 0)
      {
        var points = link.Points;
        // With n path points the link has n + 1 segments and n + 2 control points. Index 0 is the
        // source, indexes 1..n are the path points and n + 1 is the destination. Example: two path
        // points give 3 segments and 4 control points.
        diagramLink.SegmentCount = (short)(points.Count + 1);
        diagramLink.AutoRoute = false;
        diagramLink.Dynamic = true;

        // Tell the diagram where the points are
        var whichIndex = 0;
        var nodeOrigin = nodeMap[sourceId];
        var nodeCenter = nodeOrigin.GetCenter();
        diagramLink.ControlPoints[whichIndex++] = nodeCenter;
        foreach (var point in points)
        {
          var xPos = point.X;
          var yPos = point.Y;
          diagramLink.ControlPoints[whichIndex++] = new Point(xPos, yPos + maxy + 1);
        }

        // Now adjust the link so it starts and ends at nodes
        var nodeDestination = nodeMap[destinationId];
        {
          var nodeDestinationCenter = nodeDestination.GetCenter();
          diagramLink.ControlPoints[whichIndex] = nodeDestinationCenter; // Always set the last element after you insert new ones

          // Both ends start at the node centres and are then pulled to the border point nearest
          // their neighbouring control point, so the line touches each shape at its edge instead
          // of its middle.
          diagramLink.ControlPoints[0] = nodeOrigin.GetNearestBorderPoint(diagramLink.ControlPoints[1]);
          diagramLink.ControlPoints[whichIndex] = nodeDestination.GetNearestBorderPoint(diagramLink.ControlPoints[whichIndex - 1]);
          diagramLink.UpdateFromPoints(false);
        }
      }

      return true;
    }

    /// <summary>
    /// Marks the current workflow diagram nodes are in progress and render their pathways to the next steps
    /// </summary>
    /// <param name="currentSteps">Specify current steps to highlight. If not specified, the database is checked for
    /// the current steps</param>
    public void MarkCurrentStep(List<string> currentSteps = null)
    {
      var steps = currentSteps ?? job.CurrentSteps.Select(s => s.StepId).ToList();
      MarkCurrentStepInternal(steps, true, jobDiagram);
    }

    private void MarkCurrentStepInternal(List<string> currentSteps, bool loadDiagramBeforeMark = false, JobDiagram diagram = null)
    {
      // cancelSubsequentReloads is set below while a call is in progress, so a nested call made
      // during that time returns here.
      if (currentSteps is null || cancelSubsequentReloads)
      {
        return;
      }

      cancelSubsequentReloads = true;
      if (loadDiagramBeforeMark && !(diagram is null))
      {
        // MarkCurrentStep always passes jobDiagram, so the diagram built in the constructor is
        // replaced by a fresh one before colouring.
        LoadDiagram(diagram);
      }

      #region Reset all colors
      // An empty list only restores the reachable steps to default colours. currentStepIds is left
      // as it was, and there is no zoom.
      if (currentSteps.Count == 0) // If there aren't any current steps, clear the colors and return
      {
        if (previousReachable.Count > 0)
        {
          foreach (var key in previousReachable)
          {
            RenderDiagramNode(key, ColorAction.Default);
          }

          previousReachable.Clear();
        }

        cancelSubsequentReloads = false;
        return;
      }

      currentStepIds = new List<string>(currentSteps); // Store these so we can scroll to them if the user changes tabs and comes back
      if (previousStepIds is null)
      {
        previousStepIds = new List<string>();
      }

      var isThereACurrentStep = currentSteps != null && currentSteps.Count > 0;

      // Unhighlight previous current steps to turn them back to the original colors
      foreach (var stepId in previousStepIds)
      {
        RenderDiagramNode(stepId, ColorAction.Default);
        RenderDiagramLink(stepId, ColorAction.Default);
      }

      #endregion // Reset all colors

      #region Render new colors
      if (isThereACurrentStep)
      {
        // Track what steps can be reached from new current steps, and recolor the old reachable steps back to normal
        var newReachable = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

        // Highlight new current steps
        foreach (var stepId in currentStepIds)
        {
          if (!newReachable.Contains(stepId))
          {
            newReachable.Add(stepId);
          }

          if (nodeMap.ContainsKey(stepId))
          {
            RenderDiagramNode(stepId, ColorAction.Highlight);
            RenderDiagramLink(stepId, ColorAction.Default);
            // Reachable steps keep default colours. The set exists so that a later call can reset
            // exactly these steps.
            SetAsReachable(stepId, newReachable);
          }
        }

        // Unhighlight nodes that were previously reachable that are no longer reachable with the new current steps
        var reachableNodes = previousReachable.Except(newReachable);
        foreach (var key in reachableNodes)
        {
          RenderDiagramNode(key, ColorAction.Default);
          RenderDiagramLink(key, ColorAction.Default);
        }

        previousReachable = newReachable;
      }

      #endregion // Render new colors

      previousStepIds = currentStepIds;

      #region Zoom to current steps
      try
      {
        scrollPoint = GetTopLeftPoint();

        if (scrollPoint.HasValue)
        {
          WorkflowDiagram.ScrollTo(scrollPoint.Value);
        }
      }
      catch (Exception ex)
      {
        Logger.Log(() => $"Error occured when centering the current step{ex.Message}");
      }

      #endregion // Zoom to current steps
      cancelSubsequentReloads = false;
    }

    /// <summary>
    /// Recursive function that iterates through next steps to underline them if they're reachable from current steps
    /// </summary>
    /// <param name="stepId">Id of the step to check</param>
    /// <param name="reachableSteps">Hashset of steps that have already been interated over</param>
    private void SetAsReachable(string stepId, HashSet<string> reachableSteps)
    {
      var node = nodeMap[stepId].Tag as Step;
      if (node is null || node.NextSteps is null)
      {
        // No next steps
        return;
      }

      foreach (var nextStep in node.NextSteps)
      {
        var nextId = nextStep.NextStep;
        // Adding to the set before recursing stops cycles in the workflow from recursing forever.
        // Each step is visited once.
        if (!reachableSteps.Contains(nextId))
        {
          reachableSteps.Add(nextId);
          RenderDiagramNode(nextId, ColorAction.Default);
          RenderDiagramLink(nextId, ColorAction.Default);
          SetAsReachable(nextId, reachableSteps);
        }
      }
    }

    private void RenderDiagramNode(string nodeId, ColorAction colorAction)
    {
      if (!nodeMap.ContainsKey(nodeId))
      {
        return;
      }

      var shape = nodeMap[nodeId];
      // Nodes are added to elementColors right after nodeMap. A node whose colour entry failed to
      // add stops the whole load.
      var colorInfo = elementColors[nodeId];
      var fillColor = colorInfo.FillColor;
      var labelColor = colorInfo.LabelColor;

      switch (colorAction)
      {
        case ColorAction.Highlight:
          {
            // Highlight the colors
            shape.Brush = GetBrush(fillColor);
            // A highlighted node has a thick blue outline and black text. The default look has a
            // transparent 1px outline and the step's own label colour.
            shape.Stroke = (SolidColorBrush)Application.Current.TryFindResource("Esri_Blue60a_Brush");
            shape.StrokeThickness = 4.0;
            shape.TextBrush = GetBrush(Color.Black);
            shape.Effect = null;
            break;
          }

        case ColorAction.Default:
          {
            // Set the node's colors back to the defaults
            shape.Brush = GetBrush(fillColor);
            shape.Stroke = GetBrush(Color.Transparent);
            shape.StrokeThickness = 1.0;
            shape.TextBrush = GetBrush(labelColor);
            shape.Effect = null;
            break;
          }
      }
    }

    private void RenderDiagramLink(string srcNodeId, ColorAction colorAction)
    {
      if (!linkMap.ContainsKey(srcNodeId))
      {
        return;
      }

      var links = linkMap[srcNodeId];
      foreach (var link in links)
      {
        var colorInfo = elementColors[link.Id.ToString()];
        var fillColor = colorInfo.FillColor;
        var labelColor = colorInfo.LabelColor;

        link.Brush = GetBrush(fillColor);
        link.Stroke = GetBrush(fillColor);

        // Update labels if present
        var linkLabels = link.Labels;
        if (linkLabels != null)
        {
          foreach (var ll in linkLabels)
          {
            ll.TextBrush = GetBrush(labelColor);
          }
        }
      }
    }

    private void SetDiagramStyle()
    {
      WorkflowDiagram.ActiveItemHandlesStyle.DashBackground = (SolidColorBrush)Application.Current.TryFindResource("Esri_Blue60a_Brush");
      WorkflowDiagram.ActiveItemHandlesStyle.HandleBrush = (SolidColorBrush)Application.Current.TryFindResource("Esri_Blue60a_Brush");
      WorkflowDiagram.BackBrush = null;
      WorkflowDiagram.HorizontalAlignment = HorizontalAlignment.Center;
      WorkflowDiagram.VerticalAlignment = VerticalAlignment.Center;
      WorkflowDiagram.AllowDrop = true;
      WorkflowDiagram.FontSize = 12;
      WorkflowDiagram.FontFamily = new System.Windows.Media.FontFamily("Segoe UI");
      WorkflowDiagram.FontWeight = FontWeights.SemiBold;
      WorkflowDiagram.IsEnabled = true;
      WorkflowDiagram.Focusable = true;
      WorkflowDiagram.FlowDirection = FlowDirection.LeftToRight;
      WorkflowDiagram.MouseWheel += OnMouseWheel;
      WorkflowDiagram.Behavior = Behavior.DrawSingleLinks | Behavior.Default;
      WorkflowDiagram.SetBehavior(Behavior.DrawSingleLinks | Behavior.Default, true);
      WorkflowDiagram.OverrideCursor = Cursors.Hand;
      WorkflowDiagram.NodeClicked += OnNodeClicked;
      WorkflowDiagram.PreviewKeyUp += OnDiagramPreviewKeyUp;
      WorkflowDiagram.LinkHeadShape = ArrowHeads.BowArrow;
      WorkflowDiagram.LinkHeadShapeSize = 6.0;
      var style = new Style(typeof(DiagramLink));
      style.Setters.Add(new Setter(DiagramItem.StrokeProperty, System.Windows.Media.Brushes.Black));
      style.Setters.Add(new Setter(DiagramItem.BrushProperty, System.Windows.Media.Brushes.Black));
      WorkflowDiagram.DiagramLinkStyle = style;
    }

    private SolidColorBrush GetBrush(Color colorValue)
    {
      // Converts a System.Drawing colour to a WPF brush and keeps alpha, so Transparent stays
      // invisible.
      return new SolidColorBrush(System.Windows.Media.Color.FromArgb(
          colorValue.A, colorValue.R, colorValue.G, colorValue.B));
    }

    /// <summary>
    /// Reduces the saturation of the input color
    /// </summary>
    /// <param name="currentColor">Color to fade</param>
    /// <returns>Faded color</returns>
    private Color FadeColor(Color currentColor)
    {
      const int toAdd = 255;

      int r = currentColor.R;
      int g = currentColor.G;
      int b = currentColor.B;

      var average = (r + g + b) / 3;
      // Integer division. Example: (100, 150, 200) has an average of 150, so 52 is added, giving
      // (152, 202, 252). Darker colours move further toward white, and each channel is clamped at
      // 255.
      var toAddToColors = (toAdd - average) / 2;

      r = Math.Min(255, r + toAddToColors);
      g = Math.Min(255, g + toAddToColors);
      b = Math.Min(255, b + toAddToColors);

      return Color.FromArgb(r, g, b);
    }

    /// <summary>
    /// Handle key up inside of diagram
    /// </summary>
    /// <param name="sender">Sender object</param>
    /// <param name="e">Keyboard event arguments</param>
    private void OnDiagramPreviewKeyUp(object sender, KeyEventArgs e)
    {
      // The keyboard menu key opens the same menu as a right-click, for the active node.
      if (e.Key == Key.Apps)
      {
        // Show the menu for the active node
        if (WorkflowDiagram.ActiveItem is DiagramNode node)
        {
          ShowContextMenu(node);
          e.Handled = true;
        }
      }
    }

    private void OnNodeClicked(object sender, NodeEventArgs e)
    {
      // Any click clears the selection. Only a right-click on a shape node with an id keeps a
      // selected step and opens the menu. Every other click clears DiagramSelectedStep.
      WorkflowDiagram.Selection.Clear();
      if ((e.MouseButton == MouseButtons.Right) && (e.Node is ShapeNode && e.Node.Id != null))
      {
        e.Node.HandlesStyle = HandlesStyle.DashFrame;
        e.Node.Selected = true;
        DiagramSelectedStep = (string)e.Node.Id;

        var contextNode = WorkflowDiagram.ActiveItem as DiagramNode;
        ShowContextMenu(contextNode);
      }
      else
      {
        DiagramSelectedStep = null;
      }
    }

    private void ShowContextMenu(DiagramNode contextNode)
    {
      contextNode.Selected = true;
      NodeMenu.PlacementTarget = contextNode;
      NodeMenu.HorizontalOffset = 20;
      NodeMenu.VerticalOffset = 20;
      NodeMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
      NodeMenu.IsOpen = true;
    }

    private void OnMouseWheel(object sender, MouseWheelEventArgs e)
    {
      if (e.Delta > 0)
      {
        ZoomIn();
      }
      else if (e.Delta < 0)
      {
        ZoomOut();
      }
    }

    internal void ZoomIn()
    {
      // Zoom is capped between ZoomFactor 10 and 400, and an empty diagram is never zoomed.
      if (WorkflowDiagram.Nodes.Count > 0 && WorkflowDiagram.ZoomFactor < 400)
      {
        WorkflowDiagram.ZoomIn();
        SetBounds();
      }
    }

    internal void ZoomOut()
    {
      if (WorkflowDiagram.Nodes.Count > 0 && WorkflowDiagram.ZoomFactor > 10)
      {
        WorkflowDiagram.ZoomOut();
        SetBounds();
      }
    }

    internal void SetBounds()
    {
      if (WorkflowDiagram is null)
      {
        return;
      }

      var scrollViewerN = (ScrollViewer)WorkflowDiagram.Parent;
      if (!(scrollViewerN is null))
      {
        var viewWidth = scrollViewerN.ActualWidth;
        var viewHeight = scrollViewerN.ActualHeight;
        var windowBounds = new Rect(0, 0, viewWidth, viewHeight);
        var udra = WorkflowDiagram.ClientToDoc(windowBounds) as Rect?;
        Rect bounds;
        if (WorkflowDiagram.Nodes.Count > 0)
        {
          bounds = WorkflowDiagram.GetContentBounds(false, false);
        }
        else
        {
          bounds = WorkflowDiagram.Bounds;
        }

        // Only a shortfall counts. When the content is already larger than the view in doc units,
        // the bounds are just the content bounds. Example: view 1000 wide and content 600 wide add
        // 800 on each side, giving 2200.
        var addWidth = Math.Max(0, udra.Value.Width - bounds.Width);
        var addHeight = Math.Max(0, udra.Value.Height - bounds.Height);
        bounds.Inflate(addWidth * 2.0, addHeight * 2.0);

        WorkflowDiagram.Bounds = bounds;
      }
    }

    #endregion // Private methods
  }
}
