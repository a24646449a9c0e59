/*
 * Renames a project item as an undoable operation by repathing it to a new name. The constructor
 * stores the item's ItemInfoValue, and Undo repaths to the name held there, while Do and Redo
 * repath to the new name. InternalDo runs CoreModule.RepathItem on the QueuedTask and converts an
 * exception into false plus its message. It then shows an error dialog unless the application is
 * in test mode. The synchronous Do override calls RepathItem directly with no error handling.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Core.Operations
{
  internal class RenameProjectItemOperation : Operation
  {
      private ItemInfoValue _originalValue;
      /// <summary>
      /// These fields are protected, so derived operations can read the target item and the new
      /// name.
      /// </summary>
      protected Item _item;
      protected string _newName;

      public RenameProjectItemOperation(Item projectItem, string newName)
      {
          _item = projectItem;
          _newName = newName;
          _originalValue = projectItem.ItemInfoValue;
      }

      public override string Name
      {
          get
          {
              return String.Format(OperationsResources.ProjectItemOperationName_Rename, _newName);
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
          return InternalDo(_newName);
      }

      protected internal override bool Do()
      {
          return CoreModule.Current.RepathItem(_item, _newName);
      }

      private async Task<bool> InternalDo(string newName)
      {
          // This default is kept when RepathItem returns false without throwing.
          var errMessage = Core.Properties.Resources.RenameFailed;

          var b = await QueuedTask.Run(() => {
              try
              {
                  return CoreModule.Current.RepathItem(_item, newName);
              }
              catch (Exception e)
              {
                  errMessage = e.Message;
                  return false;
              }
          });

          // QueuedTask is long gone
          if (!b)
          {
              this.ShowErrorMsg(errMessage);
          }

          return b;
      }

      protected internal override Task RedoAsync()
      {
          return InternalDo(_newName);
      }

      protected internal override Task UndoAsync()
      {
          
          return InternalDo(this._originalValue.name);
      }

      private void ShowErrorMsg(string errMsg)
      {
          // In test mode a failure is reported only through the false result, with no dialog.
          if (!FrameworkApplication.TestMode)
          {
              if (String.IsNullOrEmpty(errMsg))
                  errMsg = Properties.Resources.RenameFailed;
              // show error dialog - popup a dialog
              var dlg = new ErrorMessageDialog(Properties.Resources.RenameFailedHeading, errMsg, MessageType.OK);
              dlg.Show();
          }
      }

  }
}
