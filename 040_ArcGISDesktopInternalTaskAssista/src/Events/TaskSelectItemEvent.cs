using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Events
{
  /// <summary>The task item selected in the task assistant: its task, palette and step (all null when the selection is cleared).</summary>
  internal sealed class TaskSelectItemEventArgs : EventArgs
  {
    internal TaskSelectItemEventArgs(TaskAssistantXMLObject task, TaskAssistantXMLObject palette, TaskAssistantXMLObject step)
    {
      Task = task;
      Palette = palette;
      Step = step;
    }

    internal TaskAssistantXMLObject Task { get; }
    internal TaskAssistantXMLObject Palette { get; }
    internal TaskAssistantXMLObject Step { get; }
  }

  /// <summary>Raised when the task assistant's selection changes.</summary>
  internal sealed class TaskSelectItemEvent : CompositePresentationEvent<TaskSelectItemEventArgs>
  {
    internal static void Publish(TaskAssistantXMLObject task, TaskAssistantXMLObject palette, TaskAssistantXMLObject step)
    {
      FrameworkApplication.EventAggregator.GetEvent<TaskSelectItemEvent>().Broadcast(new TaskSelectItemEventArgs(task, palette, step));
    }
  }
}
