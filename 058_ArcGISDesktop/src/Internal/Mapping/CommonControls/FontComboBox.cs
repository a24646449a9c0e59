using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
	internal class FontComboBox : ArcGIS.Desktop.Internal.Framework.Controls.ComboBox, IDisposable
	{
		#region Fields

		private TextBox _textBox;
		private VirtualizingStackPanel _treeViewPanel;
		private ScrollViewer _scrollViewer;
		private FontFamilyViewModel _cachedFontFamilyVM;
		private bool _ignoreBringIntoView = false;
		private FontTreeView _treeView = new FontTreeView();

		public static readonly DependencyProperty UpdateCommandProperty =
		DependencyProperty.Register("UpdateCommand",
																typeof(ICommand),
																typeof(FontComboBox));

		public static readonly DependencyProperty SelectedFontProperty =
		DependencyProperty.Register("SelectedFont",
																typeof(FontFamilyViewModel),
																typeof(FontComboBox),
																new PropertyMetadata(null, new PropertyChangedCallback(OnSelectedFontChanged)));

		private static double _scrollViewerWidth = double.NaN;

		#endregion

		#region Constructors

		public FontComboBox()
		{
			SetValue(CloneService.CanCloneToQuickAccessToolBarProperty, false);
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			if (_textBox != null)
				_textBox.TextChanged -= new TextChangedEventHandler(OnTextChanged);

			TreeView.GotFocus -= new RoutedEventHandler(TreeView_GotFocus);

			if (_treeViewPanel != null)
				_treeViewPanel.RequestBringIntoView -= new RequestBringIntoViewEventHandler(TreeView_RequestBringIntoView);
		}

		#endregion

		#region Overloaded Methods

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			_textBox = GetTemplateChild("PART_EditableTextBox") as TextBox;

			if (_textBox != null)
			{
				_textBox.TextChanged += new TextChangedEventHandler(OnTextChanged);
				_textBox.FocusVisualStyle = TryFindResource("TextBoxFocusVisual") as Style;
				_textBox.LostFocus += new RoutedEventHandler((sender, e) =>
				{
					_textBox.ScrollToHome();
				});
			}

			this.Popup = GetTemplateChild("PART_Popup") as Popup;

			if (this.Popup == null)
				return;

			// Follows the combo's own DataContext, so the list changes when the DataContext
			// changes.
			var binding = new Binding()
			{
				Source = this,
				Path = new PropertyPath("DataContext.FontListCompositeCollection")
			};

			TreeView.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, "fontControlTreeView");
			TreeView.SetBinding(ItemsControl.ItemsSourceProperty, binding);
			TreeView.Width = 400;
			// This works together with TreeView_GotFocus: typing always stays in the text box.
			TreeView.Focusable = false;

			TreeView.GotFocus += new RoutedEventHandler(TreeView_GotFocus);

			// The tree is created once per control, so a re-applied template may find it still
			// attached to the old popup. An element can have only one logical parent.
			FrameworkApplication.DisconnectChild(TreeView);
			this.Popup.Child = TreeView;
		}

		#endregion

		#region Properties

		public ICommand UpdateCommand
		{
			get => GetValue(UpdateCommandProperty) as ICommand;
			set => SetValue(UpdateCommandProperty, value);
		}

		public FontFamilyViewModel SelectedFont
		{
			get => GetValue(SelectedFontProperty) as FontFamilyViewModel;
			set => SetValue(SelectedFontProperty, value);
		}

		private static void OnSelectedFontChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var combo = sender as FontComboBox;
			if (combo == null)
				return;

			combo.SelectedFontChanged(e.NewValue as FontFamilyViewModel);
		}

		private void SelectedFontChanged(FontFamilyViewModel vm)
		{
			if (vm == null)
				return;

			// Only top-level families are compared. A null value leaves the current highlight
			// unchanged.
			foreach (var item in TreeView.Items)
			{
				var font = item as FontFamilyViewModel;
				if (font == null)
					continue;

				if (font.Equals(vm))
				{
					TreeView.Highlighted = font;
					break;
				}
			}
		}

		public Popup Popup { get; private set; }

		public FontTreeView TreeView
		{
			get { return _treeView; }
		}

		#endregion

		#region 方法

		protected override void OnDropDownOpened(EventArgs e)
		{
			base.OnDropDownOpened(e);

			//collapse all nodes
			foreach (var item in TreeView.Items)
			{
				var vm = item as ITreeViewItemProvider;
				vm.IsExpanded = false;
			}

			// Text typed before opening takes priority. If it matches no family, the applied font
			// is used instead.
			_cachedFontFamilyVM = FindFontViewModel(Text);
			if (_cachedFontFamilyVM == null)
				_cachedFontFamilyVM = SelectedFont;

			//make sure we've got a chance to expand nodes and bring into view
			System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
			{

				if (_cachedFontFamilyVM == null)
					return;

				BringIntoView(_cachedFontFamilyVM, true);
			}));
		}

		protected override void OnDropDownClosed(EventArgs e)
		{
			// This only restores text when the list closes without an apply, because ApplyItem
			// clears the cache first.
			if (_cachedFontFamilyVM != null)
				Text = _cachedFontFamilyVM.Text;

			_cachedFontFamilyVM = null;

			//collapse all nodes
			foreach (var item in TreeView.Items)
			{
				var vm = item as ITreeViewItemProvider;
				vm.IsExpanded = false;
			}

			//always want keyboard focus to bounce back to the text box
			_textBox.Focus();
			_textBox.ScrollToHome();
			_textBox.SelectAll();
		}

		/// <summary>
		/// Base is not called. Focus moving into the tree, the combo or their descendants keeps the
		/// popup open. Any other destination restores the cached text and commits it.
		/// </summary>
		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			//we want to keep our custom ui elements in focus without closing the popup so ignore any events that result from that
			var uie = e.NewFocus as UIElement;
			if (uie != null)
			{
				if (uie == this.TreeView || uie == this)
					return;

				if (VisualTreeHelperExtended.GetAncestor<FontTreeView>(uie) == TreeView)
					return;

				if (VisualTreeHelperExtended.GetAncestor<FontComboBox>(uie) == this)
					return;
			}

			if (_cachedFontFamilyVM != null)
				Text = _cachedFontFamilyVM.Text;

			ApplyItem();
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			if (e.Key == Key.Down || e.Key == Key.Up)
			{
				if (TreeView.Highlighted == null)
					SelectedFontChanged(this.SelectedFont);

				e.Handled = true;

				// Handled before base runs, so ComboBox's own item selection never moves. With the
				// list closed, the reached family is cached so that losing focus applies it.
				var moveResult = (e.Key == Key.Up) ? TreeView.MoveNext() : TreeView.MovePrevious();
				var vm = GetFontViewModelFromSelected(moveResult);
				if (vm != null)
				{
					// While set, the Text change below is not taken as typing, and OnTextChanged
					// does not search again.
					_ignoreBringIntoView = true;

					Text = vm.Text;

					if (!IsDropDownOpen)
						_cachedFontFamilyVM = vm;

					_ignoreBringIntoView = false;
				}

				if (IsDropDownOpen)
					BringIntoView(moveResult, false);
				return;
			}
			else if (e.Key == Key.System && e.SystemKey == Key.Right)
			{
				if (e.KeyboardDevice.Modifiers != ModifierKeys.Alt)
					return;

				var vm = GetFontViewModelFromSelected(TreeView.Highlighted);
				if (vm == null)
					return;

				// For a highlighted style, this expands its parent family.
				vm.IsExpanded = true;
				e.Handled = true;
			}
			else if (e.Key == Key.System && e.SystemKey == Key.Left)
			{
				if (e.KeyboardDevice.Modifiers != ModifierKeys.Alt)
					return;

				var vm = GetFontViewModelFromSelected(TreeView.Highlighted);
				if (vm == null)
					return;

				// Collapsing hides the highlighted style, so the highlight moves up to the family.
				vm.IsExpanded = false;
				TreeView.Highlighted = vm;
				e.Handled = true;
				var item = GetTreeViewItemFromData(vm);
				if (item == null)
					return;

				if (!IsInView(item))
					item.BringIntoView();
			}
			else if (e.Key == Key.Enter || ((e.Key == Key.Tab) && IsDropDownOpen))
			{
				ApplyItem();
				e.Handled = true;
				return;
			}
			else if (e.Key == Key.Escape)
				Cancel();

			base.OnPreviewKeyDown(e);
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			//we don't care what's happening based on the actual listboxitem selection =>
			//the treeview handles the selection changed events (onpreviewkeydown)
			e.Handled = true;
		}

		#endregion // Overloaded Methods

		#region Private Helpers

		void TreeView_GotFocus(object sender, RoutedEventArgs e)
		{
			Keyboard.Focus(_textBox);
		}

		/// <summary>
		/// We want to handle RequestBringIntoView on the panel but supply a different Rect since the default
		/// from the search was a bit too liberal
		/// </summary>
		void TreeView_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			// TargetObject may be an element inside the item's template, so walk up to the owning
			// item.
			var treeViewItem = VisualTreeHelperExtended.GetAncestor<FontTreeViewItem>(e.TargetObject);
			if (treeViewItem == null)
				return;

			var header = treeViewItem.Header as ITreeViewItemProvider;
			if (header != null)
				this.TreeView.Highlighted = header;

			ScrollToCenter(treeViewItem);
		}

		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			e.Handled = true;
			if (!IsDropDownOpen || _ignoreBringIntoView || _textBox == null)
				return;

			//this is from typing..call BringIntoView so we move highlighted to what matches the current text
			//and idea being if user's typing with the list popup open then selection should sync
			{
				var fontVM = this.TreeView.Highlighted as FontFamilyViewModel;

				if (fontVM != null && fontVM.Text != _textBox.Text)
				{
					BringIntoView(_textBox.Text, FontType.Unspecified, false);
				}
			}

			{
				var fontVM = TreeView.Highlighted as FontStyleViewModel;
				if (fontVM != null && fontVM.Text != _textBox.Text)
				{
					BringIntoView(_textBox.Text, FontType.Unspecified, false);
				}
			}
		}
		/// <summary>
		/// Given name and type it will try to find the fontfamily view model that matches.
		/// If a match is found it will bring it into view.  
		/// </summary>
		/// <param name="fontName"></param>
		/// <param name="fontType"></param>
		/// <param name="exactMatch"></param>
		private void BringIntoView(string fontName, FontType fontType = FontType.Unspecified, bool exactMatch = true)
		{
			var vm = FindFontViewModel(fontName, fontType);
			if (vm == null)
				return;

			BringIntoView(vm, exactMatch);
		}

		/// <summary>
		/// If its a font we'll bring it into view; if its a style we'll bring it into view and set the selected to
		/// the style and leave the FontFamily as selected (highlighted) 
		/// </summary>
		/// <param name="treeViewData"></param>
		/// <param name="exactMatch"></param>
		private void BringIntoView(ITreeViewItemProvider treeViewData, bool exactMatch = false)
		{
			if (!IsDropDownOpen || treeViewData == null)
				return;

			if (_treeViewPanel == null)
			{
				// The panel exists only once the popup content has been generated, so it is looked
				// up lazily and hooked once.
				_treeViewPanel = VisualTreeHelperExtended.GetItemsPanel(this.TreeView) as VirtualizingStackPanel;
				if (_treeViewPanel != null)
					_treeViewPanel.RequestBringIntoView += new RequestBringIntoViewEventHandler(TreeView_RequestBringIntoView);
			}

			// A container exists only if it has been generated and not virtualized away. Otherwise
			// the code falls back to scrolling by index.
			var item = GetTreeViewItemFromData(treeViewData);
			if (item != null)
			{
				if (!IsInView(item))
					item.BringIntoView();

				this.TreeView.Highlighted = item.Header as ITreeViewItemProvider;

				ScrollToCenter(item);
				return;
			}

			#region Implementation 2

			if (_treeViewPanel != null)
			{
				// Scrolls by family index even for a style, so that the family's container gets
				// generated.
				var vm = GetFontViewModelFromSelected(treeViewData);
				if (vm == null)
					return;

				int idx = this.TreeView.Items.IndexOf(vm);
				if (idx == -1)
					return;

				try
				{
					_treeViewPanel.BringIndexIntoViewPublic(idx);
				}
				catch
				{
					//will throw if index is out of bounds of flattened items
				}
			}

			#endregion
		}

		/// <summary>
		/// Get the Verticle scrollableposition for this ITreeViewItemProvider    
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		private int ScrollIndex(ITreeViewItemProvider item)
		{
			if (item is FontStyleViewModel sy)
				return ScrollIndex(sy);

			if (item is FontFamilyViewModel f)
				return ScrollIndex(f);

			return -1;
		}

		/// <summary>
		/// For a FontStyleViewModel this will return what it's corresponding logical offset would be if the 
		/// parent font family were expanded.   
		/// </summary>
		/// <param name="style"></param>
		/// <returns></returns>
		private int ScrollIndex(FontStyleViewModel style)
		{
			if (style == null)
				return -1;

			var fontFamily = style.Parent as FontFamilyViewModel;
			if (fontFamily == null)
				return -1;

			// Example: a family at row 5 and its style at child index 2 give 7.
			return ScrollIndex(fontFamily) + fontFamily.Children.IndexOf(style);
		}

		/// <summary>
		/// For a FontFamilyViewModel this will return what it's corresponding logical offset would be if it were
		/// expanded.  This function handles folding in all of the parent fontstyle heights if the fonts are expanded. 
		/// </summary>
		/// <param name="fontFamily"></param>
		/// <returns></returns>
		private int ScrollIndex(FontFamilyViewModel fontFamily)
		{
			if (fontFamily == null)
				return -1;

			int idx = this.TreeView.Items.IndexOf(fontFamily);
			int scrollIdx = idx;

			//for the logical scroll index we need to add in the heights of 
			//the expanded fontstyles (treeview items)
			for (int i = 0; i < idx; i++)
			{
				var item = TreeView.Items[i] as ITreeViewItemProvider;
				if (item.IsExpanded)
					scrollIdx += item.Children.Count;
			}

			return scrollIdx;
		}

		private void ScrollToCenter(TreeViewItem item)
		{
			if (item == null)
				return;

			if (_scrollViewer == null)
				_scrollViewer = VisualTreeHelperExtended.GetAncestor<ScrollViewer>(item);

			var itemViewModel = item.DataContext as ITreeViewItemProvider;
			int retPos = ScrollIndex(itemViewModel);
			if (retPos == -1)
				return;

			// Offsets are in rows. Example: with a 20-row viewport, row 15 scrolls to the top.
			// From offset 0, row 30 becomes the first visible row. From offset 20, row 35 lands
			// mid-view at 25. Rows above the middle leave the offset unchanged.
			if (retPos < _scrollViewer.ViewportHeight)
			{
				_scrollViewer.ScrollToVerticalOffset(0);
			}
			else if (_scrollViewer.VerticalOffset < retPos && _scrollViewer.VerticalOffset + _scrollViewer.ViewportHeight < retPos)
			{
				_scrollViewer.ScrollToVerticalOffset(retPos);
			}
			else if (_scrollViewer.VerticalOffset + _scrollViewer.ViewportHeight * 0.5 < retPos)
			{
				double offset = retPos - (_scrollViewer.ViewportHeight * 0.5);
				_scrollViewer.ScrollToVerticalOffset(offset);
			}
		}

		private bool IsInView(TreeViewItem item)
		{
			if (item == null)
				return false;

			if (_scrollViewer == null)
				_scrollViewer = VisualTreeHelperExtended.GetAncestor<ScrollViewer>(item);

			var p = item.TransformToVisual(TreeView).Transform(new Point());
			// Only the top half of the tree counts as in view, so an item in the lower half is
			// brought into view and then centered. A row at exactly Y = 0 also counts as out of
			// view.
			var retValue = p.Y > 0 && p.Y < TreeView.ActualHeight * 0.5;

			return retValue;
		}

		private TreeViewItem GetTreeViewItemFromData(ITreeViewItemProvider viewModel)
		{
			//get the font family
			FontFamilyViewModel fontFamilyVM = null;
			var style = viewModel as FontStyleViewModel;
			if (style != null)
			{
				fontFamilyVM = style.Parent as FontFamilyViewModel;
			}
			else
				fontFamilyVM = viewModel as FontFamilyViewModel;

			if (fontFamilyVM == null)
				return null;

			int idx = this.TreeView.Items.IndexOf(fontFamilyVM);
			if (idx == -1)
				return null;

			// Style containers exist only after their family is expanded and its children are
			// generated.
			var item = TreeView.ItemContainerGenerator.ContainerFromIndex(idx) as TreeViewItem;
			if (style == null || item == null)
				return item;

			return item.ItemContainerGenerator.ContainerFromItem(style) as TreeViewItem;
		}

		private FontFamilyViewModel FindFontViewModel(string text, FontType fontType = FontType.Unspecified)
		{
			if (string.IsNullOrEmpty(text))
				return null;

			FontFamilyViewModel retValue = null;
			foreach (var item in this.TreeView.Items)
			{
				var fontVM = item as FontFamilyViewModel;
				if (fontVM != null)
				{
					// Exact, case-sensitive match. The first family in list order wins.
					if (text == fontVM.Text)
					{
						//first match 
						if (fontType == FontType.Unspecified || fontType == fontVM.FontType)
						{
							//match text & type
							retValue = fontVM;
							break;
						}
					}
				}
			}

			if (retValue == null)
				return null;

			return retValue;
		}

		private FontFamilyViewModel GetFontViewModelFromSelected(ITreeViewItemProvider item)
		{
			if (item == null)
				return null;

			if (item is FontFamilyViewModel)
				return item as FontFamilyViewModel;

			var style = item as FontStyleViewModel;
			if (style != null)
				return style.Parent as FontFamilyViewModel;

			return null;
		}

		private void Cancel()
		{
			// Without a binding on Text, this does nothing.
			var exp = GetBindingExpression(TextProperty);
			if (exp != null)
				exp.UpdateTarget();
		}

		private double ComputeWidth()
		{
			var width = 0d;
			var textBlock = new TextBlock();
			var sz = new Size(double.PositiveInfinity, double.PositiveInfinity);
			foreach (var item in this.TreeView.Items)
			{
				var vm = item as FontFamilyViewModel;
				if (vm == null)
					continue;

				var previewImageWidth = vm.PreviewImage != null ? vm.PreviewImage.Width : 0;
				textBlock.Text = vm.Text;
				textBlock.Measure(sz);
				//the expander, previewimage + spacing width + item width = requried full width; plus trail good measure
				var newWidth = previewImageWidth + textBlock.DesiredSize.Width + 75;
				width = Math.Max(width, newWidth);
			}

			return Math.Ceiling(width);
		}

		public void ApplyItem()
		{
			object item = null;
			if (IsDropDownOpen)
			{
				//when the dropdown is open we care what the actual selection is in the listbox
				item = this.TreeView.Highlighted;
			}
			else
			{
				//Edge case...early on after drop down was closed but we still need to process the update and apply logic
				// if dropdown is closed and selected font is valid then we can bail
				if (SelectedFont?.Text == Text)
					return;

				//closed dropdown we look up the vm based on the text and pretend the list actually had this entry selected at index x
				item = FindFontViewModel(Text);
			}

			ApplyItem(item);
		}

		/// <summary>
		/// 
		///  ##### Application Precedence #####
		///  1) if item == null user has typed something that cannot be found => Cancel logic and let the user deal with it (the typed dude)
		///  2) if item == same as existing selected item => Cancel logic
		///  3) if item != null and item != existing selected item => Apply item logic
		/// </summary>
		/// <param name="item"></param>
		public void ApplyItem(object item)
		{
			// Cleared before IsDropDownOpen is set to false below, so OnDropDownClosed does not
			// write the old cached text back over the applied one.
			_cachedFontFamilyVM = null;

			var vm = GetFontViewModelFromSelected(item as ITreeViewItemProvider);

			// A style of the already applied family does not cancel here, because item differs
			// from vm; it goes on to apply so the style reaches UpdateCommand.
			if (vm != null && vm.Equals(SelectedFont) && item == vm)
			{
				Cancel();
			}
			else if (item != null && vm != null)
			{
				// Stores a new FontFamilyViewModel built from vm rather than the list's own
				// instance, so finding it again in SelectedFontChanged depends on Equals, not on
				// reference identity.
				this.SelectedFont = new FontFamilyViewModel(vm, true);
				this.TreeView.Highlighted = item as ITreeViewItemProvider;

				Text = vm.Text;
				// UpdateCommand is called without a null check, so it must be bound before
				// anything can be applied. It receives the family or the style item.
				UpdateCommand.Execute(item);
			}
			else
				Cancel();

			IsDropDownOpen = false;
		}

		public void UpdateControlWidth()
		{
			//width will change when previews update
			_scrollViewerWidth = double.IsNaN(_scrollViewerWidth) ? ComputeWidth() : _scrollViewerWidth;
			if (double.IsNaN(_scrollViewerWidth))
				return;

			if (_scrollViewerWidth > TreeView.Width)
			{
				//animate out
				var animation = new DoubleAnimation(TreeView.Width,
											_scrollViewerWidth,
											new Duration(TimeSpan.FromMilliseconds(200)));

				// The width only ever grows. With the default hold-at-end behaviour, the animation
				// keeps masking any later local Width value.
				TreeView.BeginAnimation(FrameworkElement.WidthProperty, animation.GetAsFrozen() as AnimationTimeline);
			}
		}

		#endregion
	}
}
