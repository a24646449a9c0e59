using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using System.IO;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Core.DragDrop;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Base for project containers whose children are items of type T. Lookups by path go through
  /// ConvertItemHelper.IsPathEqual rather than plain string comparison.
  /// </summary>
  public abstract class ProjectItemContainer<T> : Item, IProjectItemContainer, IEnumerable, IReadOnlyList<T>, IProjectItemContainerEdit, IDisposable, ISearchableItem

		where T : Item
	{
		private string _componentType;

		public abstract Item CreateItem(string name, string path, string containerType, string data);

		/// <summary>
		/// Create the instance of a item container
		/// </summary>
		/// <param name="componentType"></param>
		protected internal ProjectItemContainer(string componentType)
			: this(new ItemInfoValue
			{
				guid = "EAB860C0-D51A-4F63-AA8C-9717E3CE228E",
				isContainer = "true",
				catalogPath = componentType,
				typeID = "esri_project_container"
			})
		{
			ComponentType = componentType;
		}

		public void SetPath(string path)
		{
		}

		public override string Path
		{
			get { return base.Path; }
			protected set { base.Path = value; }
		}

		CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();
		//helper for all project items containers
		//ie database, toolbox, project connections
		protected ProjectItemContainer(ItemInfoValue iiv)
      : base(iiv)
    {
    }

		public virtual void Initialize()
		{ 
		}

		public string DamlID { get; set; }

		public void SetName(string name)
		{
			Name = name;
		}

		#region IEnumerable

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetChildren().GetEnumerator();
		}


		#endregion

		#region IReadOnlyList<T>

		public IEnumerator<T> GetEnumerator()
		{
			var children = GetChildren();
			// Returns an empty enumerator when there are no children.
			return children != null ? children.OfType<T>().GetEnumerator() : Enumerable.Empty<T>().GetEnumerator();
		}

		Item IProjectItemContainer.First()
		{
			// First throws when the container is empty. Use FirstOrDefault where empty is
			// possible.
			return ((IEnumerable)this).Cast<Item>().First();
		}

		Item IProjectItemContainer.First(Func<Item, bool> predicate)
		{
			return ((IEnumerable)this).Cast<Item>().First(predicate);
		}

		Item IProjectItemContainer.FirstOrDefault()
		{
			return ((IEnumerable)this).Cast<Item>().FirstOrDefault();
		}

		Item IProjectItemContainer.FirstOrDefault(Func<Item, bool> predicate)
		{
			return ((IEnumerable)this).Cast<Item>().FirstOrDefault(predicate);
		}

		bool IProjectItemContainer.Any(Func<Item, bool> predicate)
		{
			return ((IEnumerable)this).Cast<Item>().Any(predicate);
		}

		IEnumerable<Item> IProjectItemContainer.Where(Func<Item, bool> predicate)
		{
			return ((IEnumerable)this).Cast<Item>().Where(predicate);
		}

		int IProjectItemContainer.Count()
		{
      // This comes from the internal child count, which can differ from the T-typed count used by
      // IReadOnlyCollection<T>.Count.
      return ((IItemInternal)this).Count;
		}

		Item IProjectItemContainer.this[string path]
		{
			get { return _GetProjectItem(path); }
		}

		#endregion

    /// <summary>
    /// The ESRI catalog component type this item container is associated with, example
    /// <code>ESRI_ProjectConnectionsContainer_Toolboxes</code>
    /// </summary>
    public string ComponentType
    {
      get { return _componentType; }
      protected set
      {
        _componentType = value;
      }
		}

		/// <summary>
		/// Gets a value that indicates whether or not the container has child items.
		/// This is an optimization and can be used to avoid lazy initialization of the children
		/// when there are none.  However, this only indicates the overall state of the container,
		/// not whether or not the child items currently meet a filter you may have applied.
		/// For example, if you have a catalog filter applied to a connection folder, the
		/// <see cref="HasProjectItems"/> property of the containing connection folder will indicate
		/// whether or children exist, but not if those child items match the sort criteria.
		/// </summary>
		public bool HasProjectItems
		{
			get { return HasChildren; }
		}

    #region IProjectItemContainer
    public virtual Task Refresh()
    {
      return Task.FromResult(0);
    }

    public virtual Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      ItemInfoValue? info = ItemInfoHelper.GetItemInfoValue(path);
      var iiv = info.HasValue ? info.Value : new ItemInfoValue();
      
      //Add Locator Connection support.  Used for the Add Locator with Connection
      bool isLocator = String.Compare(containerType, "LocatorsConnection", true) == 0;

      // Name and path are filled from the arguments when the item index knows no name, and always
      // for locator connections.
      if (iiv.name == null || isLocator)
      {
        //get name and path
        iiv.name = isLocator && name.EndsWith(".loc") ? name.Substring(0, name.Length - 4) : name;
        iiv.catalogPath = path;
      }

      Item item = new Item(iiv);

      // An item without an ID gets a new GUID, so every prototype carries an ID.
      if (item.ID == null || item.ID.Length < 1)
        ((IItemInternal)item).SetID(System.Guid.NewGuid().ToString());

      ((IItemInternal)item).PropertiesXml = data;
      // Locator items are set to save their path as relative.
      if (isLocator)
        ((IProjectItemConsolidation)item).SetPathSaveRelative(true);

      return item;
    }

    public void Clear()
    {
      ClearChildren();
    }

    public T this[string path]
    {
      get
      {
        var tpi = _GetProjectItem(path);
        // The cast throws if the child found at that path is not a T.
        return tpi == null ? null : ((T)tpi);
      }
    }

    public virtual void Remove(string path)
    {
      if (string.IsNullOrEmpty(path))
        return;
      // Only the first child whose path matches is removed.
      foreach (Item item in GetChildren())
      {
        if (ConvertItemHelper.IsPathEqual(path, item.Path))
        {
          ((IItemInternal)this).RemoveChild(item, true);
          return;
        }
      }
    }

    /// <summary>
    /// This method is protected in order to prevent "external" components from adding project items that should go through a ProjectItemFactory.  Any subclass that wishes
    /// to allow external classes to add a <typeparamref name="T"/> should make that behavior available through a public wrapper around this method.
    /// </summary>
    /// <param name="projectItem"></param>
    protected void Add(T projectItem)
    {
		((IItemInternal)this).AddChild(projectItem);			
			// Items of type "locator_general" skip the folder cache update.
			if(projectItem.TypeID!="locator_general")
				ItemCacheFactory.Current.UpdateFoldersContainer(projectItem);
		
    }

    private Item _GetProjectItem(string path)
    {
      if (string.IsNullOrEmpty(path))
        return null;
      foreach (Item item in GetChildren())
      {
        if (ConvertItemHelper.IsPathEqual(path, item.Path))
        {
          return item;
        }
      }
      return null;
    }
    #endregion

    /// <summary>
    /// Returns the item at the specified index.
    /// </summary>
    /// <param name="index"></param>
    /// <returns>The item at the specified index. </returns>
    public T this[int index]
    {
      get
      {
        // The index must be within the child list. The cast throws if that child is not a T.
        return (T)((IItemInternal)this).Children[index];

      }
      set
      {
        InsertChild(index, value);
      }
    }

    public virtual int ContainerSortOrder { get; set; }

    #region IReadOnlyCollection<T>

    int IReadOnlyCollection<T>.Count
    {
      // This Count is the same as the one defined in IEnumerable but because there is already a method...
      get { return ((IEnumerable<T>)this).Count(); }
    }

    #endregion

    #region ISearchableItem
    private static IArcGISSearch _searchModule;
    protected IArcGISSearch SearchModule
    {
      get
      {
        // The lookup is cached in a static field shared by all containers. A failed lookup is
        // retried on each access.
        if (_searchModule == null)
          _searchModule = FrameworkApplication.FindModule("esri_search_module") as IArcGISSearch;

        return _searchModule;
      }
    }
    #endregion

    public virtual bool RequiresMainThread
    {
      get { return false; }
    }

    /// <summary>
    /// Releases all managed and unmanaged resources used by this instance.
    /// </summary>
    public virtual void Dispose()
    {
    }

    #region Explorer Clipboard Support
    /// <summary>
    /// Implemented by classes based on <see cref="ProjectItemContainer{T}"/> to indicate whether the
    /// <see cref="ClipboardItem"/>s can be copied to the clipboard.
    /// </summary>
    /// <param name="clipboardItems">The <see cref="ClipboardItem"/>s that will be evaluated.  <see cref="ClipboardItem"/>s in the collection cannot be null.
    /// The collection itself cannot be null.</param>
    /// <returns></returns>
    public virtual bool CanCopy(IEnumerable<ClipboardItem> clipboardItems)
    {
      return false;
    }

    /// <summary>
    /// Implemented by classes based on <see cref="ProjectItemContainer{T}"/> to indicate whether the
    /// path of the <see cref="ClipboardItem"/>s can be copied to the clipboard.
    /// </summary>
    /// <param name="clipboardItems">The <see cref="ClipboardItem"/>s that will be evaluated. <see cref="ClipboardItem"/>s in the collection cannot be null.
    /// The collection itself cannot be null.</param>
    /// <returns><value>true</value> if the <see cref="ClipboardItem"/>s are copiable.</returns>
    public virtual bool CanCopyPath(IEnumerable<ClipboardItem> clipboardItems)
    {
      return false;
    }

    /// <summary>
    /// Whether the items and their children can be pasted into the target folder.
    /// </summary>
    /// <param name="clipboardItems"> </param>
    /// <param name="folder">items must not contain this folder or any descendant of this folder.</param>
    /// <returns><value>true</value> if the <see cref="ClipboardItem"/>s are pastable in the target folder.</returns>
    public virtual bool CanPaste(IEnumerable<ClipboardItem> clipboardItems, Item targetItem)
    {
      return false;
    }

    /// <summary>
    /// Copies the given items to the clipboard.
    /// </summary>
    /// <param name="items">items must all belong to this <see cref="ProjectItemContainer{T}"/> and must all be copiable.</param>
    /// <param name="clipboardItems">The <see cref="ClipboardItem"/>s that will be added to the clipboard.</param>
    public virtual Task<bool> CopyAsync(IEnumerable<Item> items, IEnumerable<ClipboardItem> clipboardItems)
    {
      return Task.FromResult(false);
    }

    /// <summary>
    /// Copy the path(s) of the given items to the clipboard.
    /// </summary>
    /// <param name="items"> items must all belong to this <see cref="ProjectItemContainer{T}"/> and must all be copiable.</param>
    public virtual Task<string> CopyPathAsync(IEnumerable<Item> items)
    {
      string path = string.Empty;

      // Instead of join operation
      int count = 0;
      // Paths are joined by newlines with no trailing separator. An empty input gives an empty
      // string.
      foreach (Item item in items)
      {
        if (count > 0)
          path += Environment.NewLine;
        path += item.Path;
        count++;
      }
      return Task.FromResult(path);
    }

    /// <summary>
    /// Pastes the given clipboard onto the given folder.
    /// </summary>
    /// <param name="clipboardItems">The <see cref="ClipboardItem"/>s that will be pasted onto the folder.</param>
    /// <param name="targetItem">Specifies the folder where the <see cref="ClipboardItem"/>s will be pasted onto.</param>
    public virtual Task PasteAsync(IEnumerable<ClipboardItem> clipboardItems, Item targetItem)
    {
      return Task.FromResult(0);
    }

    /// <summary>
    /// Pastes the given clipboard onto the given folder.
    /// </summary>
    /// <param name="clipboardItems">The <see cref="ClipboardItem"/>s that will be pasted onto the folder.</param>
    /// <param name="targetItem">Specifies the folder where the <see cref="ClipboardItem"/>s will be pasted onto.</param>
    public virtual Task PasteSpecialAsync(IEnumerable<ClipboardItem> clipboardItems, Item targetItem)
    {
      return Task.FromResult(0);
    }

    /// <summary>
    /// Whether the items can be deleted.
    /// </summary>
    /// <param name="items"></param>
    public virtual bool CanDelete(IEnumerable<Item> items)
    {
      return false;
    }

    /// <summary>
    /// Deletes the given items.
    /// </summary>
    /// <param name="items"></param>
    public virtual Task DeleteAsync(IEnumerable<Item> items)
    {
      return Task.FromResult(0);
    }

    /// <summary>
    /// Duplicates the given items onto the targetItem folder.
    /// </summary>
    /// <param name="items">The <see cref="Item"/>s that will be duplicated.</param>
    /// <param name="targetItem">Specifies the folder where the duplicated items will be pasted to.</param>
    public virtual Task DuplicateAsync(IEnumerable<Item> items, Item targetItem)
    {
      return Task.FromResult(0);
    }

    #endregion
    #region ISearchableItem
    public virtual IEnumerable<Item> Search(string searchString)
    {
      List<Item> items = new List<Item>();
      if (string.IsNullOrEmpty(searchString))
        return items;

      foreach (var item in GetChildren())
      {
        // ContainerPath is overwritten on each child as a side effect of searching.
        item.ContainerPath = System.IO.Path.Combine(Name, item.Name);
        // Items are matched against the lowercased search string. A custom search on the item
        // takes precedence over ISearchableItem, and both receive the original casing.
        if (item.SearchItem(searchString.ToLower()))
          items.Add(item);

        IEnumerable<Item> searchResults = null;
        if (item is IProjectItemCustomSearch)
          searchResults = (item as IProjectItemCustomSearch).Search(searchString);
        else if (item is ISearchableItem)
          searchResults = (item as ISearchableItem).Search(searchString);

        if (searchResults != null)
        {
          foreach (var childItem in searchResults)
          {
            childItem.ContainerPath = System.IO.Path.Combine(item.ContainerPath, childItem.Name);
            if (childItem.SearchItem(searchString.ToLower()))
              items.Add(childItem);
          }
        }
      }
      return items;
    }

		public virtual bool CanPaste(IEnumerable<ClipboardItem> clipboardItems, Item targetItem, DragDropTooltip dragTooltip)
		{
			// This overload ignores the tooltip and defers to the two-argument check.
			return CanPaste(clipboardItems, targetItem);
		}
		#endregion
	}
}
