using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Editors.Primitives;
using QuaneniaSoftware.Windows.Data.Filtering;

namespace QuaneniaSoftware.Windows.Controls.Editors
{
	/// <summary>
	/// A text box that lists, in a drop-down, the items that hold the typed text, with the matched text marked; choosing
	/// an item puts its text in the box. The template's <c>PART_TextBox</c>, <c>PART_Popup</c> and <c>PART_ListBox</c>
	/// (an <see cref="EmbeddedListBox"/>) show it.
	/// </summary>
	[TemplatePart(Name = TextBoxPartName, Type = typeof(TextBox))]
	[TemplatePart(Name = PopupPartName, Type = typeof(Popup))]
	[TemplatePart(Name = ListBoxPartName, Type = typeof(EmbeddedListBox))]
	public class AutoCompleteBox : Control
	{
		private const string TextBoxPartName = "PART_TextBox";
		private const string PopupPartName = "PART_Popup";
		private const string ListBoxPartName = "PART_ListBox";

		/// <summary>Identifies the <see cref="InputMode"/> dependency property.</summary>
		public static readonly DependencyProperty InputModeProperty = DependencyProperty.Register(nameof(InputMode), typeof(AutoCompleteInputMode), typeof(AutoCompleteBox), new FrameworkPropertyMetadata(AutoCompleteInputMode.Filter, OnFilterPropertyValueChanged));

		/// <summary>Identifies the <see cref="IsDropDownOpen"/> dependency property.</summary>
		public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(nameof(IsDropDownOpen), typeof(bool), typeof(AutoCompleteBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>Identifies the <see cref="ItemsSource"/> dependency property.</summary>
		public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(AutoCompleteBox), new FrameworkPropertyMetadata(null, OnFilterPropertyValueChanged));

		/// <summary>Identifies the <see cref="Text"/> dependency property.</summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(AutoCompleteBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFilterPropertyValueChanged));

		private EmbeddedListBox listBox;
		private bool isCommitting;

		static AutoCompleteBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(AutoCompleteBox), new FrameworkPropertyMetadata(typeof(AutoCompleteBox)));
		}

		/// <summary>Gets the items the drop-down lists: those that hold the text.</summary>
		public ObservableCollection<object> FilteredItems { get; } = new ObservableCollection<object>();

		/// <summary>Gets or sets when the items are offered.</summary>
		public AutoCompleteInputMode InputMode
		{
			get => (AutoCompleteInputMode)this.GetValue(InputModeProperty);
			set => this.SetValue(InputModeProperty, value);
		}

		/// <summary>Gets or sets whether the drop-down is open.</summary>
		public bool IsDropDownOpen
		{
			get => (bool)this.GetValue(IsDropDownOpenProperty);
			set => this.SetValue(IsDropDownOpenProperty, value);
		}

		/// <summary>Gets or sets the items to choose from.</summary>
		public IEnumerable ItemsSource
		{
			get => (IEnumerable)this.GetValue(ItemsSourceProperty);
			set => this.SetValue(ItemsSourceProperty, value);
		}

		/// <summary>Gets or sets the text.</summary>
		public string Text
		{
			get => (string)this.GetValue(TextProperty);
			set => this.SetValue(TextProperty, value);
		}

		/// <summary>Returns where the text stands in the item's text, each place it does, ignoring case.</summary>
		public IEnumerable<StringFilterCapture> GetCapturesForItem(object item)
		{
			return FindCaptures(Convert.ToString(item, CultureInfo.CurrentCulture), this.Text);
		}

		internal static List<StringFilterCapture> FindCaptures(string itemText, string text)
		{
			var captures = new List<StringFilterCapture>();
			if (string.IsNullOrEmpty(itemText) || string.IsNullOrEmpty(text))
				return captures;
			for (int index = itemText.IndexOf(text, StringComparison.CurrentCultureIgnoreCase); index >= 0; index = itemText.IndexOf(text, index + text.Length, StringComparison.CurrentCultureIgnoreCase))
				captures.Add(new StringFilterCapture(index, text.Length));
			return captures;
		}

		/// <inheritdoc/>
		public override void OnApplyTemplate()
		{
			if (this.listBox != null)
				this.listBox.SelectedItemTapped -= this.OnListBoxSelectedItemTapped;
			base.OnApplyTemplate();
			this.listBox = this.GetTemplateChild(ListBoxPartName) as EmbeddedListBox;
			if (this.listBox != null)
			{
				this.listBox.ItemsSource = this.FilteredItems;
				this.listBox.SelectedItemTapped += this.OnListBoxSelectedItemTapped;
			}
		}

		/// <summary>Down and Up move through the listed items, Enter takes the chosen one, Escape closes the drop-down.</summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);
			if ((e == null) || e.Handled || !this.IsDropDownOpen || (this.listBox == null))
				return;
			switch (e.Key)
			{
				case Key.Down:
					this.listBox.SelectedIndex = Math.Min(this.listBox.SelectedIndex + 1, this.FilteredItems.Count - 1);
					e.Handled = true;
					break;
				case Key.Up:
					this.listBox.SelectedIndex = Math.Max(this.listBox.SelectedIndex - 1, 0);
					e.Handled = true;
					break;
				case Key.Enter:
					this.Commit(this.listBox.SelectedItem);
					e.Handled = true;
					break;
				case Key.Escape:
					this.IsDropDownOpen = false;
					e.Handled = true;
					break;
			}
		}

		private void OnListBoxSelectedItemTapped(object sender, EventArgs e) => this.Commit(this.listBox.SelectedItem);

		private void Commit(object item)
		{
			if (item != null)
			{
				this.isCommitting = true;
				try
				{
					this.Text = Convert.ToString(item, CultureInfo.CurrentCulture);
				}
				finally
				{
					this.isCommitting = false;
				}
			}
			this.IsDropDownOpen = false;
		}

		private static void OnFilterPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var box = (AutoCompleteBox)obj;
			if (box.isCommitting)
				return;
			box.FilteredItems.Clear();
			if (box.ItemsSource == null)
			{
				box.IsDropDownOpen = false;
				return;
			}
			bool listAll = string.IsNullOrEmpty(box.Text) && (box.InputMode == AutoCompleteInputMode.Suggest);
			foreach (object item in box.ItemsSource)
			{
				if (listAll || (FindCaptures(Convert.ToString(item, CultureInfo.CurrentCulture), box.Text).Count > 0))
					box.FilteredItems.Add(item);
			}
			box.IsDropDownOpen = box.IsKeyboardFocusWithin && (box.FilteredItems.Count > 0);
		}
	}
}
