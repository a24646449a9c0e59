using ArcGIS.Desktop.Internal.Core;
using System.Windows;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    ///  Copies the paths of the selected project items to the clipboard
    /// </summary>
    internal class CopyPathsCmd : BaseCmd
    {
        protected internal override void OnClick()
        {
            CopyPaths();
        }

        /// <summary>
        /// Called by Framework when ArcGIS is idle.
        /// </summary>
        /// <remarks><para>May be called frequently.  Make sure the implementation of this method is simple enough to not cause performance issues.</para>
        /// <para>To cause the command be considered dirty, make a call to the base implementation of the Update method.  Like:</para>
        /// <code>base.Update(); //let the base class to raise the CanExecuteChanged event</code>
        /// <para>The call to the base class Update method will raise the CommandManager.RequerySuggested event which will cause all commands to query for the enabled state.</para>
        /// <para>Do not make direct calls to the CommandManager.InvalidateRequerySuggested method.</para></remarks>
        protected internal override void OnUpdate()
        {
            bool copyPaths = false;
            // Enablement follows the same rule as CopyPaths: a context item is checked on its own,
            // otherwise the module-wide flag decides.
            ItemBaseVM catVM = this.GetContextItem();
            if (catVM != null && catVM.GraphItem != null)
            {
                copyPaths = CoreModule.Current.CanCopyItemPath(catVM.GraphItem.CacheItem);
            }
            else
            {
                copyPaths = CoreModule.Current.CanCopyPaths;  
            }
            base.Enabled = copyPaths;
        }

        /// <summary>
        /// Copes the paths of the items in the active catalog view to the clipboard.
        /// </summary>
        private void CopyPaths()
        {
            string paths = string.Empty;

            // if there is a context item, only copy the path of that item.
            ItemBaseVM catVM = this.GetContextItem();
            if (catVM != null && catVM.GraphItem != null)
            {
                paths = catVM.GraphItem.CacheItem.Path;
            }
            else
            {
                IProjectWindow window = Project.GetActiveCatalogWindow();

                if (window == null)
                    return;

                var items = window.SelectedItems;

                if (items == null)
                    return;

                // The counter counts only non-null items written so far; a newline goes before
                // each later entry, so paths are separated by line breaks.
                int i = 0;
                foreach (var item in items)
                {
                    if (i > 0)
                        paths += System.Environment.NewLine;

                    // A null item is skipped but still adds a newline once a path has been
                    // written, so blank lines can appear.
                    if (item != null)
                    {
                        paths += item.Path;
                        i++;
                    }
                }
            }

            // An empty selection puts an empty string on the clipboard, replacing what was there.
            System.Windows.Clipboard.Clear();
            System.Windows.Clipboard.SetText(paths);
        }
    }
}
