/*
 * Wraps removal of one project item from the current project as an undoable operation. Do and Redo
 * both call InternalDoAsync, which queues Project.RemoveItem on the QueuedTask. Undo queues
 * Project.AddItem with the same item and then calls the item's OnAddToProject on the UI scheduler.
 * When no project is open, every path returns an already completed task and does nothing.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.Operations
{
    internal class RemoveProjectItemOperation : ArcGIS.Desktop.Framework.Contracts.Operation
    {
        private IProjectItem _item;

        public RemoveProjectItemOperation(IProjectItem item)
        {
            _item = item;
        }

        public override string Name
        {
            get
            {
                // Requires the stored project item to also be an Item, since the name is read
                // through that cast.
                return String.Format(OperationsResources.ProjectItemOperationName_Remove, (_item as Item).Name);
            }
        }

        public override string Category
        {
            get
            {
                return (OperationsResources.ProjectItemOperationCategory);
            }
        }

        protected internal override Task DoAsync()
        {
            return InternalDoAsync();
        }

        protected internal override Task RedoAsync()
        {
            return InternalDoAsync();
        }

      protected internal override Task UndoAsync()
      {
          return InternalUndoAsync();
      }

      private Task InternalUndoAsync()
      {
          ArcGIS.Desktop.Core.IProjectItem projectItem;

          // The project is looked up each time a step runs, not when the operation is built.
          var project = ArcGIS.Desktop.Core.Project.Current;
          if (project == null)
              return Task.FromResult(0);

          // This catch only sees exceptions raised while queuing the work; a failure inside
          // AddItem or RemoveItem surfaces through the returned task instead.
          try
          {
              projectItem = _item;
              if (projectItem != null)
              {
                  var taskResult = QueuedTask.Run(() => { project.AddItem(projectItem); });

                  // The continuation runs once the add task finishes, whether or not it faulted.
                  // The method returns the add task itself, so awaiting undo does not wait for
                  // OnAddToProject.
                  taskResult.ContinueWith((r) =>
                 
                  projectItem.OnAddToProject(), QueuedTask.UIScheduler);
                  return taskResult;
              }
          }
          catch (Exception)
          {
          }
          return Task.FromResult(0);
      }

        private Task InternalDoAsync()
        {
            ArcGIS.Desktop.Core.IProjectItem projectItem;

            var project = ArcGIS.Desktop.Core.Project.Current;
            if (project == null)
                return Task.FromResult(0);

            try
            {
                projectItem = _item;
                if (projectItem != null)
                {
                    return QueuedTask.Run(() => { project.RemoveItem(projectItem); });
                }
            }
            catch (Exception)
            {
            }
            return Task.FromResult(0);
        }
    }
}
