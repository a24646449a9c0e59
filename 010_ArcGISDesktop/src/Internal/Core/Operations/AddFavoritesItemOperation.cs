/*
 * Adds one or more catalog items to favorites as an undoable operation, and can first copy items
 * of copyable types into the favorites cache folder. DoAsync and RedoAsync run InternalDo on a
 * background task. InternalDo asks the user at most once per run whether eligible items should be
 * copied, then adds each item and records every copy in _movedItems. InternalUndo reads that list
 * to remove and delete the copies, then removes the original items from favorites. The shared
 * _copyConnectionFiles answer is reset at the start and end of each run.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core.Properties;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Core.Operations
{
    public class AddFavoritesItemOperation : ArcGIS.Desktop.Framework.Contracts.Operation
    {        
        private bool _persist = false;
        private string _favoritesDirectory;
        private int _index = -1;        
        private IEnumerable<Item> _items = null;
        private bool? _copyConnectionFiles = null;
        /// <summary>
        /// Copies made in the favorites folder during the last run; undo and GetResult both read
        /// this list.
        /// </summary>
        private List<Item> _movedItems = new List<Item>();

        public AddFavoritesItemOperation(IEnumerable<Item> items, bool persist = false, int index = -1)
        {
            _items = items;
            _persist = persist;
            _index = index;
            // The folder is resolved once here, while IsServerConnectionAndAllowCopy looks it up
            // again for its own comparison.
            _favoritesDirectory = Models.Utilities.Util.GetFavoritesCacheFolderLocation();
        }
        public AddFavoritesItemOperation(Item item, bool persist = false, int index = -1)
        {
            _items = new List<Item> { item };
            _persist = persist;
            _index = index;
            _favoritesDirectory = Models.Utilities.Util.GetFavoritesCacheFolderLocation();
        }

        /// <summary>
        /// Returns the first copy when one was made, otherwise the first item passed in, or null
        /// for an empty sequence.
        /// </summary>
        public Item GetResult()
        {
            if(_movedItems.Count > 0)
                return _movedItems[0];

            return _items.FirstOrDefault();
        }

        #region Properties
        public override string Name
        {
            get
            {
                string name = string.Empty;
                // A single item puts its name into the title, while zero or several items use the
                // multiple-item text; a persisting operation uses the persist text in both
                // branches.
                if (_items != null && _items.Count() == 1)
                {
                    name = _items.FirstOrDefault().Name;
                    return string.Format(_persist == true ? OperationsResources.FavoriteItemOperationName_Persist : OperationsResources.FavoriteItemOperationName_Add, name);
                }
                return string.Format(_persist == true ? OperationsResources.FavoriteItemOperationName_Persist : OperationsResources.FavoriteItemOperationName_Multiple);
            }
        }
        public override string Category
        {
            get
            {
                return OperationsResources.FavoriteIttemOperationCategory;
            }
        }

        #endregion
        protected override internal Boolean Do()
        {
            InternalDo();
            // Do runs the work on the calling thread and reports success however many items were
            // actually added.
            return true;
        }
        protected override internal Task DoAsync()
        {
            return BackgroundTask.Run(TaskPriority.normal, () =>
            {
                InternalDo();
            }, BackgroundProgressor.None);            
        }

        // reuse DoAsync to stop the main thread from blocking
        protected override internal Task RedoAsync()
        {
            return BackgroundTask.Run(TaskPriority.normal, () =>
            {
                InternalDo();
            }, BackgroundProgressor.None);            
        }

        protected override internal Task UndoAsync()
        {
            return BackgroundTask.Run(TaskPriority.normal, () =>
            {
                InternalUndo();
            }, BackgroundProgressor.None);
        }

        private void InternalUndo()
        {
            // Each copy is removed from favorites and the item cache, and then its file is
            // deleted; a failure on one copy is ignored, so the rest are still undone.
            foreach (Item moved in _movedItems)
            {
                try
                {
                    if (moved != null)
                    {
                        string path = moved.Path;
                        FavoritesManager.Current.RemoveFavorite(moved);
                        ItemCacheFactory.Current.RemoveItem(moved, false, false, true, false);
                        File.Delete(path);
                    }
                }
                catch (Exception)
                {
                }
            }
            // The original items are then removed from favorites, each in its own try block.
            foreach(var item in _items)
            {
                try
                {
                    FavoritesManager.Current.RemoveFavoriteImpl(item, true);
                }
                catch (Exception)
                {
                }
            }
        }

        private void InternalDo()
        {
            // The busy flag covers the whole run, and the finally block clears it even when an
            // exception escapes.
            var busyItem = CoreModule.Current.GetBusyItem();
            if (busyItem != null)
                busyItem.IsBusy = true;
            try
            {
            // Clearing the list keeps a redo from holding copies recorded by an earlier run.
            _movedItems.Clear();
            if (_items != null)
            {
                bool Cancel = false;
                bool copyToFavorites = true;
                var favoritesToAdd = new List<Tuple<bool, Item>>();
                _copyConnectionFiles = null;
                // The first pass only gathers copy decisions, prompting as needed, so Cancel stops
                // the run before any item is added; with three items and Cancel on the second,
                // none are added.
                foreach (var item in _items)
                {
                    copyToFavorites = IsServerConnectionAndAllowCopy(item, out Cancel);
                    if (Cancel)
                        break;
                    favoritesToAdd.Add(new Tuple<bool, Item>(copyToFavorites, item));
                }
                if (!Cancel)
                {
                    foreach (var item in favoritesToAdd)
                    {
                        if (item.Item2 != null)
                            AddFavorite(item.Item2, item.Item1);
                    }
                }
                // Resetting the cached answer makes the next run, such as a redo, ask again.
                _copyConnectionFiles = null;
            }
            }
            finally
            {
                if (busyItem != null)
                    busyItem.IsBusy = false;
            }
        }

        private void AddFavorite(Item item, bool copyToFavorites)
        {
            // Any exception below is swallowed, so a failing item is skipped and InternalDo goes
            // on with the remaining items.
            try
            {
                if (ItemTraits.GetTraits(item.TypeID).Capabilities.CanAddAsFavorite)
                {
                    if (copyToFavorites)
                    {
                        string targetFilePath = GetValidTargetFilePath(item);
                        File.Copy(item.Path, targetFilePath, true);
                        var itemInfoValue = ItemInfoHelper.GetValidatedItemInfoValue(targetFilePath, item.TypeID);
                        // When no item info is built for the copy, the original item is added
                        // instead; when info exists but no cached item is created, nothing is
                        // added.
                        if (itemInfoValue != null)
                        {
                            var copiedProjItem = ItemCacheFactory.Current.CreateCachedProjectItem((ItemInfoValue)itemInfoValue, false);
                            if (copiedProjItem != null)
                            {
                                item = copiedProjItem;
                                _movedItems.Add(copiedProjItem);
                            }
                            else
                                return;
                        }
                    }
                    // A non-negative index inserts at that position and passes false instead of
                    // _persist; otherwise the item is appended using _persist.
                    if(_index > -1)
                        FavoritesManager.Current.InsertFavoriteImpl(item, _index, false);
                    else
                        FavoritesManager.Current.AddFavoriteImpl(item, _persist);
                }
            }
            catch
            {
            }
        }

        private string GetValidTargetFilePath(Item item)
        {
            var itemNameWoext = Path.GetFileNameWithoutExtension(item.Path);
            var itemExtension = Path.GetExtension(item.Path);
            var open = itemNameWoext.LastIndexOf("(");       // Find Opening Bracket  
            var close = itemNameWoext.LastIndexOf(")");      // Find Closing Bracket
            int valuesinBrackets;
            
            // A trailing integer in brackets is stripped so that new numbers replace it: "conn
            // (2)" becomes "conn ". A bracket at position 0 or non-integer text such as "(a)"
            // leaves the name unchanged.
            if (open > 0 && close > 0 && open < close)
                if (int.TryParse(itemNameWoext.Substring(open + 1, close - open - 1), out valuesinBrackets))
                    itemNameWoext = itemNameWoext.Substring(0, open); // Strip Anything Within Brackets.
            int count = 0;
            string targetFilePath = Path.Combine(_favoritesDirectory, Path.GetFileName(item.Path));
            // The first candidate is the unchanged source file name, count 0 tries the stripped
            // name, and later counts add "(n)". With "conn.sde" taken, count 0 yields "conn.sde"
            // again and count 1 yields "conn (1).sde".
            while (File.Exists(targetFilePath))
            {
                string targetFileName = count == 0 ? itemNameWoext + itemExtension :
                    String.Format((itemNameWoext.EndsWith(" ") ? "{0}({1}){2}" : "{0} ({1}){2}"), itemNameWoext, count, itemExtension);
                targetFilePath = Path.Combine(_favoritesDirectory, targetFileName);
                count++;
            }
            return targetFilePath;
        }

        /// <summary>
        /// Returns whether the item is copied into the favorites folder, and sets isCanceled when
        /// the prompt is cancelled. Types without the copy capability are not copied. Items already
        /// in the favorites folder or already favorites, and any item in test mode, are copied
        /// without a prompt.
        /// </summary>
        private bool IsServerConnectionAndAllowCopy(Item item, out bool isCanceled)
        {
            isCanceled = false;
            if (ItemTraits.GetTraits(item.TypeID).Capabilities.AddFavoriteAsCopyInProfile)
            {
                // PathHint takes precedence over Path when it is non-empty.
                var sourcePath = String.IsNullOrEmpty(((IItemInternal)item).PathHint) ? item.Path : ((IItemInternal)item).PathHint;
                Uri sourcePathUri = new Uri(sourcePath);
                string sourceDir = Directory.GetParent(sourcePath).FullName;
                string favoritesDir = Models.Utilities.Util.GetFavoritesCacheFolderLocation();
                if (!sourceDir.Equals(favoritesDir, StringComparison.CurrentCultureIgnoreCase) &&
                        (item.FavoriteState == FavoriteStates.None_Favorite) && !ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode)
                {
                    // Only the first item that needs a prompt shows the dialog, and later items in
                    // the same run reuse the stored answer.
                    if (_copyConnectionFiles == null)
                    {
                        var msgResult = MessageBoxResult.No;
                        // Invoke runs the dialog on the UI thread and blocks this background
                        // thread until the user answers.
                        System.Windows.Application.Current.Dispatcher.Invoke(delegate 
                        {
                            msgResult = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(System.Windows.Application.Current.MainWindow, Properties.Resources.AddToFavoritesForLocalConnectionFilesMsg,
                                    Properties.Resources.Favorites, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No, @"120003737");
                        });
                        
                        // Cancel, or a dialog closed without a result, cancels the whole run. No
                        // stores false and Yes stores true for the remaining items.
                        if (msgResult == MessageBoxResult.Cancel || msgResult == MessageBoxResult.None)
                        {
                            isCanceled = true;
                            return false;
                        }
                        else if (msgResult == MessageBoxResult.No)
                        {
                            _copyConnectionFiles = false;
                            return false;
                        }
                        else
                        {
                            _copyConnectionFiles = true;
                            return true;
                        }
                    }
                    else
                    {
                        return _copyConnectionFiles.Value;
                    }
                }
                return true;
            }
            return false;
        }

    }
}
