/*
 * Renames the alias of a project item as an undoable operation. The constructor records the item's
 * current alias, and Undo passes that value back through the same path that Do and Redo use with
 * the new alias. InternalDo runs CoreModule.RenameAlias on the QueuedTask and turns an exception
 * into a false result carrying its message. After the await, it shows an error dialog when the
 * rename failed. The synchronous Do override calls RenameAlias directly, without the queued task
 * or the dialog.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Core.Operations
{
    internal class RenameAliasProjectItemOperation : Operation
    {
        private string _newAlias;
        private string _originalValue;
        private Item _item;

        public RenameAliasProjectItemOperation(Item projectItem, string newAlias)
        {
            _item = projectItem;
            _newAlias = newAlias;
            _originalValue = projectItem.Alias;
        }

        public override string Name
        {
            get
            {
                // A null or empty new alias counts as removing the alias, so the name shows the
                // original alias instead; for example, clearing the alias "Roads" names the step
                // with the remove format and "Roads".
                if (String.IsNullOrEmpty(_newAlias))
                    return String.Format(OperationsResources.ProjectItemOperationName_RenameAlias_Remove, _originalValue);
                else
                    return String.Format(OperationsResources.ProjectItemOperationName_RenameAlias, _newAlias);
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
            return InternalDo(_newAlias);
        }
        protected internal override bool Do()
        {
            return CoreModule.Current.RenameAlias(_item, _newAlias);
        }

        private async Task<bool> InternalDo(string newAlias)
        {
            // This default is kept when RenameAlias returns false without throwing; the lambda
            // overwrites it with the exception message.
            var errMessage = Core.Properties.Resources.RenameAliasFailed;

            var b = await QueuedTask.Run(() => {
                try
                {
                    return CoreModule.Current.RenameAlias(_item, newAlias);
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
            return InternalDo(_newAlias);
        }

        protected internal override Task UndoAsync()
        {

            return InternalDo(_originalValue);
        }

        private void ShowErrorMsg(string errMsg)
        {
            if (!FrameworkApplication.TestMode)
            {
                // An exception with an empty message falls back to the default text.
                if (String.IsNullOrEmpty(errMsg))
                    errMsg = Properties.Resources.RenameAliasFailed;
                // show error dialog - popup a dialog
                var dlg = new ErrorMessageDialog(Properties.Resources.RenameAliasFailedHeading, errMsg, MessageType.OK);
                dlg.Show();
            }
        }
    }
}
