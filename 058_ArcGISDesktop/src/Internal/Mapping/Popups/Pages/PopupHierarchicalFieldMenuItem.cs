using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	/// <summary>
	/// used by various controls to provide a hierarchical set of menu items
	/// grouped by popups (paired table or layer) and field functions (COUNT, MIN, MAX, etc).
	/// </summary>
	/// <remarks>used by various controls to provide a hierarchical set of menu items grouped by popups (paired table or layer) and field functions 
	/// (COUNT, MIN, MAX, etc) and popup expressions.
	/// Subclasses should call InitializeItems.
	/// If the results from this model are bound to a Menu or ContextMenu, a field selection changes the bound MenuItem itself - may change its Text for example.
	/// </remarks>
	internal class PopupHierarchicalFieldMenuItem : ViewModelBase
	{
		/// <summary>
		/// Shown until a field, function or expression supplies its own text.
		/// </summary>
		private string _text = PopupsDockPaneRes.ToolbarFieldInstruction;
		private readonly ObservableCollection<object> _menuItems = new ObservableCollection<object>();
		private PopupInfoField _popupInfoField;
		private PopupInfoExpression _popupInfoExpression;
		private PopupFieldFunction? _fieldFunction;
		private ICommand _fieldSelectedCmd;
		private Action<PopupHierarchicalFieldMenuItem> _selectionCallback;
		private List<string> _encodedFieldNames;
		private bool _isRaster;

		#region Constructors / Create
		/// <summary>
		/// Used for group items, such as relationships and the "none" item, that carry no field or
		/// expression and keep the instruction text until Text is set.
		/// </summary>
		public PopupHierarchicalFieldMenuItem()
		{
			
		}

		public PopupHierarchicalFieldMenuItem(PopupInfoField popupInfoField):this()
		{
			_popupInfoField = popupInfoField;
			_text = _popupInfoField.ToString();
		}

		public PopupHierarchicalFieldMenuItem(PopupInfoField popupInfoField, PopupFieldFunction fieldFunction):this()
		{
			_popupInfoField = popupInfoField;
			_fieldFunction = fieldFunction;
			// A function item shows the function name, while its encoded name still refers to the
			// field.
			_text = PopupFieldFunctionHelper.GetDisplayText(fieldFunction);
		}

		public PopupHierarchicalFieldMenuItem(PopupInfoExpression popupInfoExpression):this()
		{
			_popupInfoExpression = popupInfoExpression;
			_text = _popupInfoExpression.ToString();
		} 
		#endregion

		#region Properties

		/// <summary>
		/// Subitems of this item. Usually either more PopupHierarchicalFieldMenuItems, separators and/or commands.
		/// </summary>
		public List<object> MenuItems
		{
			get
			{
				List<object> newItems = new List<object>();
				foreach (object item in _menuItems)
				{
					// A WPF Separator is an element that can sit in only one menu at a time, so
					// each read makes fresh separators. The returned list is a copy, so changing
					// it leaves the stored items alone.
					if (item is Separator)
					{
						newItems.Add(new Separator());
						continue;
					}
					newItems.Add(item);
				}
				return newItems;
			}
		}

		/// <summary>
		/// Text for this item.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set
			{
				SetProperty(ref _text, value, () => Text);
			}
		}

		/// <summary>
		/// Popup field. May be null. Will inform the text of this item and be encoded in the MenuItem command parameter.
		/// </summary>
		public PopupInfoField PopupField
		{
			get { return _popupInfoField; }
		}

		/// <summary>
		/// Popup expression. May be null. Will inform the text of this item and be encoded in the MenuItem command parameter.
		/// </summary>
		public PopupInfoExpression PopupExpression
		{
			get { return _popupInfoExpression; }
		}

		/// <summary>
		/// The popup field function. May be null.  If supplied, will be encoded into the MenuItem command parameter.
		/// </summary>
		public PopupFieldFunction? FieldFunction
		{
			get { return _fieldFunction; }
			set
			{
				SetProperty(ref _fieldFunction, value, () => FieldFunction);
			}
		}

		/// <summary>
		/// Command for each menu item.  Is assigned the encoded popup field or field function information as the command parameter.
		/// </summary>
		/// <remarks>May be null.  If supplied, is assigned to all menu items, including subitems.</remarks>			
		public ICommand FieldSelectedCmd
		{
			get { return _fieldSelectedCmd; }
			// Setting this after the items are built does not reach existing subitems, because
			// each one holds its own copy.
			set { _fieldSelectedCmd = value; }
		}

		/// <summary>
		/// Action callback to call when the selection changes - usually bound to a ContextMenu selection.
		/// </summary>
		/// <remarks>May be null.  If supplied, is assigned to all menu items, including subitems.</remarks>
		public Action<PopupHierarchicalFieldMenuItem> SelectionCallback
		{
			get { return _selectionCallback; }
			// Existing subitems keep their own copy. Use UpdateSelectionCallback to change the
			// callback across the whole tree.
			set { _selectionCallback = value; }
		}

		/// <summary>
		/// Fully qualified encoded field name that will be exported to the attribute data table columns collection. 
		/// This includes the table parameter string.
		/// </summary>
		/// <value>The fully qualified encoded field name.</value>
		public string EncodedFieldName
		{
			get
			{
				// A field takes precedence over an expression. With a function set, the encoded
				// name carries the function. Group items and the "none" item have neither, so they
				// encode as an empty string.
				if (_popupInfoField != null)
				{
					if (_fieldFunction == null)
						return _popupInfoField.EncodedField;
					else
						return _popupInfoField.GetEncodedFunctionFieldName(_fieldFunction.Value);
				}
				else if (_popupInfoExpression != null)
					return _popupInfoExpression.EncodedName;
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// Whether the field is a Raster field.
		/// </summary>
		public bool IsRaster
		{
			get { return _isRaster; }
			set
			{
				SetProperty(ref _isRaster, value, () => IsRaster);
			}
		}
		#endregion

		#region Note about serialization
		// Raw ObservableCollection is not serialized to JSON correctly.
		// The serializer (whether System.Web.Script.Serialization or Json.NET) look to the object type of the collection,
		// not the items therein. Because the collection is of object type, the items in it are not serialized correctly.
		// There is no easy way to specify collection element type for JSON deserialization.  The "MenuItems" property above 
		// handles these two issues.
		#endregion

		#region Subitem initialization
		/// <summary>
		/// Initialize subitems for all popups and field functions
		/// Use when selecting fields in Add Field commands and tools
		/// </summary>
		/// <param name="popupData"></param>
		/// <param name="fieldSelectedCommand"></param>
		/// <param name="selectionCallback"></param>
		/// <param name="numericOnly"></param>
		/// <param name="addRasterFields"></param>
		/// <param name="addNoneItem"></param>
		public void InitializeItems(PopupData popupData, 
			ICommand fieldSelectedCommand,
			Action<PopupHierarchicalFieldMenuItem> selectionCallback,
			bool numericOnly, bool addRasterFields, bool addNoneItem, bool includeAttachments)
		{
			//register a listener to allow publishing MenuItems as ContextMenu with bindings
			_menuItems.CollectionChanged += MenuItems_CollectionChanged;

			// Existing items are cleared before the null check, so a null popupData leaves an
			// empty menu rather than the previous one.
			ClearMenuItems();
			if (popupData == null)
				return;
			// These must be assigned before the field items are built, because every subitem
			// copies them when it is created.
			_fieldSelectedCmd = fieldSelectedCommand;
			_selectionCallback = selectionCallback;
			//add each popup field; there may be subitems for field functions
			InitializeItems(popupData.FieldInfos, numericOnly, addRasterFields, false, addNoneItem, false);

			// Numeric-only menus skip relationships entirely and contain only numeric fields and
			// numeric expressions.
			if (numericOnly)
			{
				AddExpressionItems(popupData.Expressions, numericOnly);
				return;
			}

			foreach (PopupRelationship relationship in popupData.AllRelationships)
			{
				if (!includeAttachments && relationship.IsAttachmentRelationship)
					continue;

				PopupHierarchicalFieldMenuItem relationshipItem =
					new PopupHierarchicalFieldMenuItem() { Text = relationship.Name, FieldSelectedCmd = _fieldSelectedCmd, SelectionCallback = _selectionCallback };

				// Aggregate functions are offered only for relationships that are neither
				// attachments nor one-to-one, where a field can have several related values.
				bool addFunctions = !relationship.IsAttachmentRelationship && relationship.Cardinality != RelationshipCardinality.OneToOne;
				relationshipItem.InitializeItems(relationship.FieldInfos, numericOnly, addRasterFields, addFunctions, false, includeAttachments);
				_menuItems.Add(relationshipItem);
			}
			AddExpressionItems(popupData.Expressions, numericOnly);
		}

		/// <summary>
		/// Update the selection callback for this item and all child items.
		/// Note: may be dangerous.
		/// </summary>
		/// <param name="selectionCallback"></param>
		public void UpdateSelectionCallback(Action<PopupHierarchicalFieldMenuItem> selectionCallback)
		{
			UpdateSelectionCallback(this, selectionCallback);
		}

		/// <summary>
		/// Clear the selection callback for this item and all child items.
		/// </summary>
		public void ClearSelectionCallback()
		{
			ClearSelectionCallback(this);
		}

		/// <summary>
		/// Invoke the selection changed callback function
		/// </summary>
		public void FireSelectionChanged()
		{
			// A no-op when no callback is set, including after ClearSelectionCallback or
			// Unitialize.
			if (_selectionCallback != null)
				_selectionCallback(this);
		}
		#endregion

		#region Unitialize
		/// <summary>
		/// Clears the field selection callback, all subitems, and removes listeners.
		/// Invoke prior to disposal.
		/// </summary>
		public void Unitialize()
		{
			// The command and callback are dropped before the children are cleared, and the
			// listener is removed last.
			_fieldSelectedCmd = null;
			_selectionCallback = null;
			ClearMenuItems();
			_menuItems.CollectionChanged -= MenuItems_CollectionChanged;
		}
		#endregion

		#region Edit expressions - add, update, remove
		/// <summary>
		/// Add a new popup expression to the hierarchical menu item.
		/// Creates a separator item if this is the first expression item.
		/// Invoked when the user adds a field with the field picker dockpane or add field tool.
		/// </summary>
		/// <remarks>Pass a null expression to no-op</remarks>
		/// <param name="popupExpression">The popup expression</param>
		/// <param name="numericOnly">Whether to add only numeric expressions</param>
		public void AddExpression(PopupInfoExpression popupExpression, bool numericOnly)
		{
			if (popupExpression == null)
				return;
			if (numericOnly && popupExpression.ReturnType != ExpressionReturnType.Numeric)
				return;

			// Only the first expression item gets a separator in front of it. Later expressions
			// are appended after the existing ones.
			bool hasExpressionItems = _menuItems.Where(item => (item as PopupHierarchicalFieldMenuItem)?.PopupExpression != null).Any();
			if (!hasExpressionItems)
				_menuItems.Add(new Separator());

			PopupHierarchicalFieldMenuItem expressionItem = new PopupHierarchicalFieldMenuItem(popupExpression)
				{ FieldSelectedCmd = _fieldSelectedCmd, SelectionCallback = _selectionCallback };

			_menuItems.Add(expressionItem);
			// Invalidate the cached encoded names so the new expression is included on the next
			// read.
			_encodedFieldNames = null;
		}

		/// <summary>
		/// Remove a popup expression menu item.
		/// Invoked when the user removes a field with the field picker dockpane or add field tool.
		/// </summary>
		/// <remarks>Pass a null expression to no-op</remarks>
		/// <param name="popupExpression">The popup expression</param>
		/// <param name="numericOnly">Whether only numeric expressions are expected</param>
		/// <returns></returns>
		public bool RemoveExpression(PopupInfoExpression popupExpression, bool numericOnly, bool ignoreNumericCheck = false)
		{
			if (popupExpression == null)
				return false;
			if (!ignoreNumericCheck)
			{
				if (numericOnly && popupExpression.ReturnType != ExpressionReturnType.Numeric)
					return false;
			}
			PopupHierarchicalFieldMenuItem menuItem = FindSingleMenuItem(popupExpression);
			// Only direct subitems are searched, so an expression nested under another item is not
			// removed.
			bool removed = menuItem == null ? false : _menuItems.Remove(menuItem);
			if (removed)
				_encodedFieldNames = null;
			return removed;
		}

		/// <summary>
		/// Find the single menu item that holds this popup expression
		/// </summary>
		/// <remarks>Pass a null expression to no-op.
		/// This is a counter-example for the MenuItems API: the underlying items are the actual PopupHierarchicalFieldMenuItem items.
		/// </remarks>
		/// <param name="popupExpression">The popup expression</param>
		/// <returns></returns>
		internal PopupHierarchicalFieldMenuItem FindSingleMenuItem(PopupInfoExpression popupExpression)
		{
			PopupHierarchicalFieldMenuItem[] menuItems = _menuItems.OfType<PopupHierarchicalFieldMenuItem>()
				.Where(m => m._popupInfoExpression == popupExpression)
				.ToArray();
			// Returns null when no item matches and also when more than one does, so callers treat
			// duplicates as not found.
			return (menuItems == null || menuItems.Length != 1) ? null : menuItems[0];
		}

		/// <summary>
		/// Update a popup expression menu item
		/// Removes the item or its friendly name changes.
		/// Invoked when Preview dialog is dismissed.
		/// </summary>
		/// <param name="popupExpression">The popup expression</param>
		/// <param name="numericOnly">Whether only numeric expressions are expected</param>
		public void UpdateExpression(PopupInfoExpression popupExpression, bool numericOnly)
		{
			if (popupExpression == null)
				return;

			PopupHierarchicalFieldMenuItem menuItem = FindSingleMenuItem(popupExpression);
			if (menuItem == null)
				return;
			if (numericOnly && popupExpression.ReturnType != ExpressionReturnType.Numeric)
			{
				// In a numeric-only menu, an expression whose return type is no longer numeric is
				// dropped instead of refreshed.
				_menuItems.Remove(menuItem);
				_encodedFieldNames = null;
				return;
			}
			menuItem.OnItemUpdated();
			_encodedFieldNames = null;
		}

		/// <summary>
		/// Called when attributes of this item have changed and the parent item needs notification.
		/// Used to pick up changes in an expression's friendly name. Enables text bindings to refresh based on a mutable field.
		/// Normally not client-facing.
		/// </summary>
		public void OnItemUpdated()
		{
			// The text is taken from the expression first, then the function, then the field. An
			// item that has both a field and a function therefore shows the function name.
			if (_popupInfoExpression != null)
				Text = _popupInfoExpression.ToString();
			else if (_fieldFunction != null)
				Text = PopupFieldFunctionHelper.GetDisplayText(_fieldFunction.Value);
			else if (_popupInfoField != null)
				Text = _popupInfoField.ToString();

			// The encoded names can change with the expression, so the cached list is rebuilt on
			// the next read.
			_encodedFieldNames = null;

			// Refreshes the whole subtree so nested texts and caches follow the change.
			foreach (object item in _menuItems)
			{
				(item as PopupHierarchicalFieldMenuItem)?.OnItemUpdated();
			}
		}
		
		/// <summary>
		/// Check whether a URL value includes one of the encoded field names
		/// </summary>
		/// <remarks>Used to facilitate quick editing of a cell/field</remarks>
		/// <param name="url">URL value</param>
		/// <returns></returns>
		public bool UrlIncludesEncodedFieldName(string url)
		{
			// Only the scheme-and-host part of the URL is checked, and it matches when it contains
			// any encoded name of a direct subitem as a substring.
			Tuple<string, string> split = PopupUri.SplitUriString(url);
			string schemaAndHost = split?.Item1;
			if (!string.IsNullOrEmpty(schemaAndHost))
			{
				string matches = EncodedFieldNames?
					.FirstOrDefault(item => !string.IsNullOrEmpty(item) && schemaAndHost.Contains(item));
				return !string.IsNullOrEmpty(matches);
			}
			return false;
		}

		/// <summary>
		/// Get the collection of encoded field names available in the current set of menu item lists.
		/// </summary>
		/// <remarks>The collection is cached and rebuilt after menu items are added, removed or updated.</remarks>
		public IEnumerable<string> EncodedFieldNames
		{
			get
			{
				if (_encodedFieldNames == null)
				{
					// Only direct subitems are included, so fields nested under relationship items
					// are not in this list. Separators are dropped by OfType.
					IEnumerable<string> allEncodedFieldNames = _menuItems?.OfType<PopupHierarchicalFieldMenuItem>()
						.Select(item => item?.EncodedFieldName);
					_encodedFieldNames = allEncodedFieldNames?.ToList();
				}
				return _encodedFieldNames;
			}
		}

		/// <summary>
		/// Return the subitem with the given encoded field name
		/// Use when hovering formatted information over a FieldName:fieldname url or when editing stored tooltip metadata.
		/// </summary>
		/// <param name="encodedFieldName"></param>
		/// <returns></returns>
		public PopupHierarchicalFieldMenuItem FindMenuItemByEncodedFieldName(string encodedFieldName)
		{
			// Returns the first matching direct subitem, or null. Nested relationship items are
			// not searched.
			return _menuItems
				.Where(o => (o as PopupHierarchicalFieldMenuItem)?.EncodedFieldName == encodedFieldName)
				.FirstOrDefault() as PopupHierarchicalFieldMenuItem;
		}
		#endregion

		#region Private helpers
		/// <summary>
		/// append subitems for all popup fields
		/// </summary>
		/// <param name="popupFields"></param>
		/// <param name="numericOnly"></param>
		/// <param name="addRasterFields"></param>
		/// <param name="addFunctions"></param>
		/// <param name="addNoneItem">Insert a 'none' item which can be used to clear a selection (e.g. no jump)</param>
		private void InitializeItems(IEnumerable<PopupInfoField> popupFields, bool numericOnly, bool addRasterFields, bool addFunctions, bool addNoneItem, bool attachmentFields)
		{
			ClearMenuItems();
			if (popupFields == null)
				return;

			if (addNoneItem)
			{
				PopupHierarchicalFieldMenuItem noneItem =
					new PopupHierarchicalFieldMenuItem()
					{ Text = PopupsDockPaneRes.ChartNormalizeFieldNone, FieldSelectedCmd = _fieldSelectedCmd, SelectionCallback = _selectionCallback };
				// The "none" item goes first and encodes as an empty string, so choosing it can
				// clear a selection.
				_menuItems.Add(noneItem);
			}

			IEnumerable<PopupInfoField> filteredFields = numericOnly ? popupFields.Where(field => field.IsNumeric) : popupFields;
			if (filteredFields == null)
				return;

			if (addFunctions)
			{
				foreach (PopupInfoField popupField in filteredFields)
				{
					// In the function branch, non-numeric fields are skipped even when numericOnly
					// is false, and the raster filter is not applied.
					if (!popupField.IsNumeric)
						continue;
					PopupHierarchicalFieldMenuItem fieldItem =
						new PopupHierarchicalFieldMenuItem(popupField)
						{ Text = popupField.Field.AliasName == null ? popupField.Field.Name : popupField.Field.AliasName, FieldSelectedCmd = _fieldSelectedCmd, SelectionCallback = _selectionCallback };
					// This runs after the object initializer so the function subitems copy the
					// command and callback just set on fieldItem.
					fieldItem.InitializeItemsWithFunctions();
					_menuItems.Add(fieldItem);
				}
			}
			else
			{
				foreach (PopupInfoField popupField in filteredFields)
				{
					// Raster fields are kept only when addRasterFields is set. The IsRaster flag
					// is copied so the bindings can tell them apart.
					if (!addRasterFields && popupField.IsRaster) 
						continue;
					_menuItems.Add(new PopupHierarchicalFieldMenuItem(popupField) { 
						FieldSelectedCmd = _fieldSelectedCmd, 
						SelectionCallback = _selectionCallback, 
						IsRaster = popupField.IsRaster });
				}
			}
		}

		private void AddExpressionItems(IEnumerable<PopupInfoExpression> popupExpressions, bool numericOnly)
		{
			if (popupExpressions == null)
				return;
			// A separator is added only when something comes before the expressions. It is added
			// just before the first expression that passes the filter, so no separator is left at
			// the end when every expression is filtered out.
			bool addSeparator = _menuItems.Count > 0;
			foreach (PopupInfoExpression popupExpression in popupExpressions)
			{
				if (numericOnly && popupExpression.ReturnType != ExpressionReturnType.Numeric)
					continue;

				if (addSeparator)
				{
					_menuItems.Add(new Separator());
					addSeparator = false;
				}

				PopupHierarchicalFieldMenuItem expItem =
					new PopupHierarchicalFieldMenuItem(popupExpression)
						{ FieldSelectedCmd = _fieldSelectedCmd, SelectionCallback = _selectionCallback };
				_menuItems.Add(expItem);
			}
		}

		/// <summary>
		/// supply field function subitems for this (numeric) popup field
		/// </summary>
		private void InitializeItemsWithFunctions()
		{
			ClearMenuItems();
			if (_popupInfoField == null)
				return;

			foreach (PopupFieldFunction fieldFunction in PopupFieldFunctionHelper.RelationshipFunctions)
			{
				PopupHierarchicalFieldMenuItem functionItem =
						new PopupHierarchicalFieldMenuItem(_popupInfoField, fieldFunction)
						{ FieldSelectedCmd = _fieldSelectedCmd, SelectionCallback = _selectionCallback };

				_menuItems.Add(functionItem);
			}
		}

		private void ClearMenuItems()
		{
			// Each child is uninitialized before the clear, so its own subitems, callbacks and
			// collection listener are released recursively.
			foreach (object item in _menuItems)
			{
				PopupHierarchicalFieldMenuItem popupField = item as PopupHierarchicalFieldMenuItem;
				popupField?.Unitialize();
			}
			_menuItems.Clear();
		}

		/// <summary>
		/// clear the field selection callback for this item and all subitems (recurse)
		/// </summary>
		/// <param name="popupMenuItem"></param>
		private void ClearSelectionCallback(PopupHierarchicalFieldMenuItem popupMenuItem)
		{
			if (popupMenuItem == null)
				return;
			popupMenuItem._selectionCallback = null;
			if (popupMenuItem._menuItems != null)
			{
				foreach (object item in popupMenuItem._menuItems)
				{
					PopupHierarchicalFieldMenuItem fieldItem = item as PopupHierarchicalFieldMenuItem;
					if (fieldItem != null)
						ClearSelectionCallback(fieldItem);
				}
			}
		}

		/// <summary>
		/// set the selection callback for this item and all subitems (recurse)
		/// </summary>
		/// <param name="popupMenuItem">set the callback on this item and all subitems</param>
		/// <param name="selectionCallback"></param>
		private void UpdateSelectionCallback(PopupHierarchicalFieldMenuItem popupMenuItem, Action<PopupHierarchicalFieldMenuItem> selectionCallback)
		{
			if (popupMenuItem == null)
				return;
			popupMenuItem._selectionCallback = selectionCallback;
			if (popupMenuItem._menuItems != null)
			{
				foreach (object item in popupMenuItem._menuItems)
				{
					PopupHierarchicalFieldMenuItem fieldItem = item as PopupHierarchicalFieldMenuItem;
					if (fieldItem != null)
						UpdateSelectionCallback(fieldItem, selectionCallback);
				}
			}
		}

		#region Collection changed
		/// <summary>
		/// Any add, remove or clear raises a change for MenuItems, so bindings read the getter
		/// again and get new separators.
		/// </summary>
		void MenuItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// The string must match the MenuItems property name or bound menus will not refresh.
			NotifyPropertyChanged("MenuItems");
		} 
		#endregion
		#endregion
	}
}
