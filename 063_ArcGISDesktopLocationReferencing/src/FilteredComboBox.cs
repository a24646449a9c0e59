using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    /// The filtered combo box.
    /// </summary>
    /// <seealso cref="System.Windows.Controls.ComboBox" />
    public class FilteredComboBox : ComboBox
    {
        /// <summary>
        /// The old value
        /// </summary>
        private IEnumerable _oldValue;
        /// <summary>
        /// The new value
        /// </summary>
        private IEnumerable _newValue;
        /// <summary>
        /// The initial combo background
        /// </summary>
        private Brush _InitialComboBackground;
        /// <summary>
        /// The is readonly flag
        /// </summary>
        private bool _isReadonlyFlag;

        /// <summary>
        /// Gets the editable text box.
        /// </summary>
        /// <value>
        /// The editable text box.
        /// </value>
        protected TextBox EditableTextBox
        {
            get { return GetTemplateChild("PART_EditableTextBox") as TextBox; }
        }

        /// <summary>
        /// The is filtering property
        /// </summary>
        public static readonly DependencyProperty IsFilteringProperty =
            DependencyProperty.Register("IsFiltering", typeof(bool), typeof(FilteredComboBox), new PropertyMetadata(false, OnFilterValueChanged));

        /// <summary>
        /// Gets or sets a value indicating whether this instance is filtering.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is filtering; otherwise, <c>false</c>.
        /// </value>
        public bool IsFiltering
        {
            get { return (bool)GetValue(IsFilteringProperty); }
            set { SetValue(IsFilteringProperty, value); }
        }

        /// <summary>
        /// The is read only if empty list property
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyIfEmptyListProperty =
            DependencyProperty.Register("IsReadOnlyIfEmptyList", typeof(bool), typeof(FilteredComboBox), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only if empty list.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only if empty list; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnlyIfEmptyList
        {
            get { return (bool)GetValue(IsReadOnlyIfEmptyListProperty); }
            set { SetValue(IsReadOnlyIfEmptyListProperty, value); }
        }

        /// <summary>
        /// The keep caret at end property
        /// </summary>
        public static readonly DependencyProperty KeepCaretAtEndProperty =
            DependencyProperty.Register("KeepCaretAtEnd", typeof(bool), typeof(FilteredComboBox), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether [keep caret at end].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [keep caret at end]; otherwise, <c>false</c>.
        /// </value>
        public bool KeepCaretAtEnd
        {
            get { return (bool)GetValue(KeepCaretAtEndProperty); }
            set { SetValue(KeepCaretAtEndProperty, value); }
        }

        /// <summary>
        /// The filter color property
        /// </summary>
        public static readonly DependencyProperty FilterColorProperty =
            DependencyProperty.Register("FilterColor", typeof(System.Windows.Media.SolidColorBrush), typeof(FilteredComboBox), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

        /// <summary>
        /// Gets or sets the color of the filter.
        /// </summary>
        /// <value>
        /// The color of the filter.
        /// </value>
        public SolidColorBrush FilterColor
        {
            get { return (SolidColorBrush)GetValue(FilterColorProperty); }
            set { SetValue(FilterColorProperty, value); }
        }

        /// <summary>
        /// The filter text property
        /// </summary>
        public static readonly DependencyProperty FilterTextProperty =
            DependencyProperty.Register("FilterText", typeof(string), typeof(FilteredComboBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Gets or sets the filter text.
        /// </summary>
        /// <value>
        /// The filter text.
        /// </value>
        public string FilterText
        {
            get { return (string)GetValue(FilterTextProperty); }
            set { SetValue(FilterTextProperty, value); }
        }

        #region Fields
        /// <summary>
        /// The old text value
        /// </summary>
        private string _oldTextValue = string.Empty;
        /// <summary>
        /// The old filter text
        /// </summary>
        private string _oldFilterText = string.Empty;
        /// <summary>
        /// The current filter text
        /// </summary>
        private string _currentFilterText = string.Empty;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FilteredComboBox"/> class.
        /// </summary>
        public FilteredComboBox()
		{
			// Most overrides return early unless the box is editable. Built-in text search is off
			// so it cannot overwrite typed text. The drop-down stays open while typing.
			this.IsEditable = true;
			this.IsTextSearchEnabled = false;
			this.StaysOpenOnEdit = true;
		}
		#endregion

		#region Events Methods

		/// <summary>
		/// Called when the IsFiltering value changes.
		/// </summary>
		/// <param name="d">The d.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
		private static void OnFilterValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var filteredComboBox = (FilteredComboBox)d;
			// An editable template is coloured through its part named "Border". If the template
			// has no such part, nothing changes. Without a template, or when not editable, the
			// control's own Background is used.
			if (filteredComboBox.IsEditable && filteredComboBox.Template != null)
			{
				Border border = filteredComboBox.Template.FindName("Border", filteredComboBox) as Border;
				if (border != null && filteredComboBox.IsFiltering == true)
				{
					border.Background = filteredComboBox.FilterColor;
				}
				else if (border != null)
				{
					border.Background = filteredComboBox._InitialComboBackground;
				}
			}
			else
			{
				if (filteredComboBox.IsFiltering == true)
				{
					filteredComboBox.Background = filteredComboBox.FilterColor;
				}
				else
				{
					filteredComboBox.Background = filteredComboBox._InitialComboBackground;
				}
			}
		}

		/// <summary>
		/// Called when a UIElement in a style's logical tree has its template applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// After a template is applied, PART_EditableTextBox exists. A MaxLength set earlier is
			// applied here, since the change callback finds no text box before that. 0 means no
			// limit.
			SetTextBoxMaxLength(this);
			base.OnApplyTemplate();
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Controls.Control.Initialized" /> event. This method is invoked whenever the <see cref="P:System.Windows.Controls.Control.IsInitialized" /> property is set to true internally.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			// Captured here, before any filtering, so both values can be restored later. OnRender
			// overwrites IsReadOnly, which is why the configured value is kept separately.
			_InitialComboBackground = this.Background;
			_isReadonlyFlag = this.IsReadOnly;
		}

		/// <summary>
		/// When overridden in a derived class, participates in rendering operations that are directed by the layout system. The rendering instructions for this element are not used directly when this method is invoked, and are instead preserved for later asynchronous use by layout and drawing.
		/// </summary>
		/// <param name="drawingContext">The drawing instructions for a specific element. This context is provided to the layout system.</param>
		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);
			if (this.IsEditable == true)
			{
				Border border = Template.FindName("Border", this) as Border;
				// While not filtering, the Border follows the control's Background, so later
				// Background changes show. While filtering, the filter colour is kept.
				if (border != null && IsFiltering == false)
				{
					border.Background = this.Background;
				}
			}
			// A null ItemsSource always locks the box, whatever IsReadOnlyIfEmptyList says.
			if (this.ItemsSource == null)
			{
				this.IsReadOnly = true;
				return;
			}
			// This counts ItemsSource, not the filtered Items, so a filter that hides every item
			// does not lock the box. It runs on every render.
			int count = 0;
			foreach (var item in this.ItemsSource)
			{
				count++;
			}
			if (count == 0 && IsReadOnlyIfEmptyList == true)
			{
				this.IsReadOnly = true;
				return;
			}
			else
			{
				this.IsReadOnly = _isReadonlyFlag;
				return;
			}
		}

		/// <summary>
		/// Invoked when the <see cref="P:System.Windows.Controls.ItemsControl.ItemsSource" /> property changes.
		/// </summary>
		/// <param name="oldValue">Old value of the <see cref="P:System.Windows.Controls.ItemsControl.ItemsSource" /> property.</param>
		/// <param name="newValue">New value of the <see cref="P:System.Windows.Controls.ItemsControl.ItemsSource" /> property.</param>
		protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			if (!this.IsEditable)
			{
				return;
			}
			if (newValue != null)
			{
				ICollectionView view = CollectionViewSource.GetDefaultView(newValue);
				// Delegate addition builds a multicast predicate; only the last delegate's result
				// counts, so FilterComboItem decides. A null Filter plus the delegate gives just
				// FilterComboItem. The default view is shared by every binding to the same
				// collection.
				view.Filter = view.Filter + FilterComboItem;
				_newValue = newValue;
			}
			if (oldValue != null)
			{
				ICollectionView view = CollectionViewSource.GetDefaultView(oldValue);
				if (view != null)
				{
					// Subtracting takes this control's predicate out of the old collection's
					// shared view. If that leaves Filter null, the view shows everything.
					view.Filter = view.Filter - FilterComboItem;
				}
				_oldValue = oldValue;
			}
			base.OnItemsSourceChanged(oldValue, newValue);
		}

		/// <summary>
		/// Called before the <see cref="E:System.Windows.UIElement.PreviewKeyDown" /> event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			if (!IsEditable)
			{
				return;
			}
			switch (e.Key)
			{
				// Base key handling is skipped for Tab, Return and Escape. The filter is cleared
				// later, in OnKeyUp.
				case Key.Tab:
				case Key.Return:
					IsDropDownOpen = false;
					break;
				case Key.Escape:
					IsDropDownOpen = false;
					// Escape drops the selection and restores the last filtered text.
					this.SelectedIndex = -1;
					this.Text = _currentFilterText;
					break;
				default:
					// Down opens the list first, so base handling can move the highlight into it.
					if (e.Key == Key.Down)
					{
						this.IsDropDownOpen = true;
					}
					base.OnPreviewKeyDown(e);
					break;
			}
			// PreviewKeyDown runs before the key edits the text, so this stores the pre-key text.
			// OnKeyUp compares against it to tell whether the key changed anything.
			_oldFilterText = this.Text;
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.Input.Keyboard.KeyUp" /> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs" /> that contains the event data.</param>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (!IsEditable)
			{
				return;
			}
			// The caret is read before Refresh and the Text reassignments below move it.
			int caretIndex = this.EditableTextBox.CaretIndex;
			switch (e.Key)
			{
				case Key.Tab:
				case Key.Return:
					ClearFilter();

					if ((this.SelectedItem == null) && string.IsNullOrEmpty(this.Text) && (this.Items.Count > 0))
					{
					    // has selected item already been set?  if not select first item in collection to allow for correct behavior
					    this.SelectedItem = this.Items[0];
					}
					break;
				case Key.Up:
				case Key.Down:
					break;
				default:
					// Empty text always re-runs the filter so that deleting everything still
					// resets the list. Otherwise only keys that changed the text, not navigation
					// or modifier keys, trigger it.
					if (this.Text == string.Empty || this.Text != _oldFilterText)
					{
						// Refresh can change the selection and with it Text, so the typed text is
						// saved and put back.
						string text = this.Text;
						this.Refresh();
						this.Text = text;
						if (this.SelectedIndex != -1 && this.Items[this.SelectedIndex] != null)
						{
							// The typed text no longer matches the selected item. The selection is
							// dropped and the typed text restored, since clearing the selection
							// can overwrite Text.
							if (this.Text != this.Items[this.SelectedIndex].ToString())
							{
								if (this.Text == string.Empty)
								{
									// _newValue keeps pointing at the current ItemsSource, so the
									// filter assignment further down targets the default view of
									// the real items.
									_newValue = this.ItemsSource;
									ClearFilter();

									// if current DataContext is LocationOffsetControlViewModel, clear location matches
									if (this.DataContext is LocationOffsetControlViewModel)
									{
										(this.DataContext as LocationOffsetControlViewModel).ClearLocationMatches();
									}
								}
								this.SelectedIndex = -1;
								this.Text = text;
							}
						}
						this.IsDropDownOpen = true;
						// The old caret is reused only if it still lies inside the text. Otherwise
						// Int32.MaxValue puts the caret after the last character.
						if (!KeepCaretAtEnd && (caretIndex > -1 && caretIndex <= (this.Text.Length)))
						{
							EditableTextBox.SelectionStart = caretIndex;
							EditableTextBox.SelectionLength = 0;
						}
						else
						{
							EditableTextBox.SelectionStart = Int32.MaxValue;
						}
						if (_newValue != null)
						{
							// This replaces the whole Filter with this control's predicate, so any
							// delegate combined into it earlier is dropped.
							CollectionViewSource.GetDefaultView(_newValue).Filter = new Predicate<object>(this.FilterComboItem);
						}
					}

					int count = this.Items.Count;
					for (int i = 0; i < count; i++)
					{
						// This is a case-insensitive exact match, and the first match wins. For
						// example, typing "route a" selects "Route A".
						if (this.Text.ToLower() == (this.Items[i]).ToString().ToLower())
						{
							this.SelectedIndex = i;
							break;
						}
					}
					base.OnKeyUp(e);
					_currentFilterText = this.Text;
					// FilterText carries the typed text out to bindings. Its metadata sets no
					// two-way default, unlike FilterColor.
					this.FilterText = this.Text;
					break;
			}
		}

		/// <summary>
		/// Called before the <see cref="E:System.Windows.Input.Keyboard.PreviewLostKeyboardFocus" /> event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			if (!IsEditable)
			{
				return;
			}
			if (_newValue != null)
			{
				// Leaving focus resets the filter to accept everything, so the full list shows on
				// return.
				CollectionViewSource.GetDefaultView(_newValue).Filter = o => true;
			}
			ClearFilter();
			_oldTextValue = string.Empty;
			base.OnPreviewLostKeyboardFocus(e);
		}
		#endregion Events

		#region Private Methods

		/// <summary>
		/// Refreshes this instance.
		/// </summary>
		private void Refresh()
		{
			if (ItemsSource == null)
			{
				return;
			}
			// Re-Filter
			System.ComponentModel.ICollectionView view = CollectionViewSource.GetDefaultView(ItemsSource);
			// This re-runs the view's Filter over every item in the source.
			view.Refresh();
		}

		/// <summary>
		/// Clears the filter.
		/// </summary>
		private void ClearFilter()
		{
			_currentFilterText = string.Empty;
			this.Refresh();
		}

		/// <summary>
		/// Filters the item of the combo box.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>True if the item should be displayed, false otherwise</returns>
		private bool FilterComboItem(object item)
		{
			// Null items are hidden; every other item passes.
			if (item == null)
			{
				return false;
			}

			return true;
		}
		#endregion Private Methods

		#region TextBox MaxLength
		/// <summary>
		/// Gets or sets the maximum length of the text box.
		/// </summary>
		/// <value>
		/// The maximum length of the text box.
		/// </value>
		public int TextBoxMaxLength
		{
			get { return (int)GetValue(TextBoxMaxLengthProperty); }
			set { SetValue(TextBoxMaxLengthProperty, value); }
		}

		/// <summary>
		/// The text box max length property
		/// </summary>
		public static readonly DependencyProperty TextBoxMaxLengthProperty =
			DependencyProperty.Register("TextBoxMaxLength", typeof(int), typeof(FilteredComboBox),
										new PropertyMetadata((int)0, OnTextBoxMaxLengthChanged));
		/// <summary>
		/// Raises the <see cref="E:TextBoxMaxLengthChanged" /> event.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject" /> instance.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
		private static void OnTextBoxMaxLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			SetTextBoxMaxLength(d as FilteredComboBox);
		}
		/// <summary>
		/// Sets the length of the text box maximum.
		/// </summary>
		/// <param name="comboBox">The combo box.</param>
		private static void SetTextBoxMaxLength(FilteredComboBox comboBox)
		{
			if (comboBox == null)
				return;
			var textBox = comboBox.GetTemplateChild("PART_EditableTextBox") as TextBox;
			if (textBox != null)
			{
				textBox.MaxLength = comboBox.TextBoxMaxLength;
			}
		}
		#endregion MaxLength
	}
}
