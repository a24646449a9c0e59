/*
 * Declares a project item container: a named, sortable collection of Item objects that can be
 * refreshed, cleared, indexed by path and given new items. It also answers whether clipboard copy,
 * paste, delete and duplicate are allowed, and performs them. It derives from the non-generic
 * IEnumerable and declares Item-typed query members of its own. Each bool Can check is
 * synchronous, while the matching action is async.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectItemContainer : IEnumerable
  {
    #region IEnumerable
    /// <summary>
    /// These are interface members, so calls through IProjectItemContainer bind to them rather than
    /// to System.Linq extensions. Those extensions would need a cast, because the base is only the
    /// non-generic IEnumerable.
    /// </summary>
    new Item First();
    new Item First(Func<Item, bool> predicate);
    new Item FirstOrDefault();
    new Item FirstOrDefault(Func<Item, bool> predicate);
    new bool Any(Func<Item, bool> predicate);
    new IEnumerable<Item> Where(Func<Item, bool> predicate);
    new int Count();
    #endregion
    string Name { get; }
    string ComponentType { get; }
    bool HasProjectItems { get; }

    Task Refresh();
    void Remove(string path);

    Item CreateItem(string name, string path, string containerType, string data);
    Item CreateItemPrototype(string name, string path, string containerType, string data);
    void Clear();

    Item this[string path] { get; }

    int ContainerSortOrder { get; set; }

    void SetPath(string path);

    /// <summary>
    /// A call that passes only two arguments binds to this overload, because C# prefers the
    /// candidate with no omitted optional parameters over the one taking a drag tooltip.
    /// </summary>
    bool CanPaste(IEnumerable<ClipboardItem> clipboardItems, Item targetItem);
    bool CanPaste(IEnumerable<ClipboardItem> clipboardItems, Item targetItem, Internal.Core.DragDrop.DragDropTooltip? dragTooltip = null);
    bool CanCopy(IEnumerable<ClipboardItem> clipboardItems);
    bool CanCopyPath(IEnumerable<ClipboardItem> clipboardItems);
    Task<bool> CopyAsync(IEnumerable<Item> items, IEnumerable<ClipboardItem> clipboardItems);
    Task PasteAsync(IEnumerable<ClipboardItem> clipboardItems, Item targetItem);
    Task PasteSpecialAsync(IEnumerable<ClipboardItem> clipboardItems, Item targetItem);

    Task<string> CopyPathAsync(IEnumerable<Item> items);
    bool CanDelete(IEnumerable<Item> items);
    Task DeleteAsync(IEnumerable<Item> items);
    Task DuplicateAsync(IEnumerable<Item> items, Item targetItem);
  }
}
