/*
 * Provides a combo-box editor that builds a comma-separated list value from keys the user picks.
 * ListFieldCombobox opens its dropdown on Down, closes it on Escape, and marks its own selection
 * changes handled. ListFieldEditor exposes Items, the key/value pairs to choose from, and Value.
 * Its mouse-up handler and its Space handler each append the chosen item's key to Value through
 * UpdateValue, and the mouse-up handler keeps the dropdown open for further picks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Maritime.Controls
{
	internal class ListFieldCombobox : ComboBox
	{
		/// <summary>
		/// Down opens the dropdown and Escape closes it; the event is marked handled before the
		/// base handler still runs.
		/// </summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			if(e.Key == Key.Down)
			{
				IsDropDownOpen = true;
				e.Handled = true;
			}
			else if(e.Key == Key.Escape)
			{
				IsDropDownOpen = false;
				e.Handled = true;
			}
			
			base.OnPreviewKeyDown(e);
		}

		/// <summary>
		/// The base method is not called and the event is marked handled, so a selection change in
		/// the box does not flow on as an edit.
		/// </summary>
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			e.Handled = true;
		}
	}

	/// <summary>
	/// Interaction logic for ListFieldEditor.xaml
	/// </summary>
	public partial class ListFieldEditor : UserControl
	{
		/// <summary>
		/// Item contents are read back as KeyValuePair&lt;string, object&gt; in the handlers below,
		/// so Items must hold exactly that type.
		/// </summary>
		public static readonly DependencyProperty ItemsProperty =
		DependencyProperty.Register("Items", typeof(List<KeyValuePair<string, object>>), typeof(ListFieldEditor));

		public static readonly DependencyProperty ValueProperty =
		DependencyProperty.Register("Value", typeof(object), typeof(ListFieldEditor), new PropertyMetadata(new System.Object()));

		public ListFieldEditor()
		{
			InitializeComponent();
		}

		public List<KeyValuePair<string, object>> Items
		{
			get => (List<KeyValuePair<string, object>>)GetValue(ItemsProperty);
			set => SetValue(ItemsProperty, value);
		}

		/// <summary>
		/// Walks up the visual tree starting at child's parent, so child itself is never returned,
		/// and gives the first ancestor of type T, or null once the root is passed.
		/// </summary>
		public static T FindParentOfType<T>(DependencyObject child) where T : DependencyObject
		{
			DependencyObject parentObject = child;
			do
			{
				parentObject = VisualTreeHelper.GetParent(parentObject);
				if(parentObject is T parent)
					return parent;
			} while(parentObject != null);
			return null;
		}

		public object Value
		{
			get => GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}

		/// <summary>
		/// Appends key to the current value, turning an UnknownValue into "-32767,key". A null or
		/// empty value gives ",key", whose leading comma is then cut off. For example, "1,2" with
		/// key "3" gives "1,2,3". A key already present is appended again.
		/// </summary>
		private void UpdateValue(string key)
		{
			string value = "";
			if(Value is UnknownValue)
				value = "-32767," + key;
			else
				value = Value?.ToString() + "," + key;

			if(value.IndexOf(',') == 0)
			{
				value = value.Substring(1);
			}
			Value = value;
		}

		private void ComboBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			// The click source may be deep inside the item's template, so the walk looks for the
			// enclosing ComboBoxItem. Clicks outside any item are left unhandled.
			var clickedItem = FindParentOfType<ComboBoxItem>(e.OriginalSource as DependencyObject);
			if(clickedItem != null)
			{
				(sender as ComboBox).IsDropDownOpen = true;
				var kvp = (KeyValuePair<string, object>)clickedItem.Content;
				UpdateValue(kvp.Key);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Handles Space. It appends the selected item's key if there is one. Otherwise, while the
		/// dropdown is open, it appends the key of the first highlighted item container.
		/// </summary>
		private void Combobox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			var comboBox = sender as ComboBox;
			if(comboBox != null)
			{
				if(e.Key == Key.Space) //SelectionChangedEventArgs is not raised when Spacebar is pressed 
				{
					// selected item
					if(comboBox.SelectedItem != null)
					{
						var kvp = (KeyValuePair<string, object>)comboBox.SelectedItem;
						UpdateValue(kvp.Key);
					}
					
					// check for highlighted item
					else if(comboBox.IsDropDownOpen)
					{
						for(int i = 0; i < comboBox.Items.Count; i++)
						{
							var cbi = (ComboBoxItem)comboBox.ItemContainerGenerator.ContainerFromIndex(i);
							if(cbi.IsHighlighted)
							{
								var kvp = (KeyValuePair<string, object>)comboBox.Items[i];
								UpdateValue(kvp.Key);
								break;
							}
						}
					}
					// Space is marked handled whether or not a key was added, so it never reaches
					// the combo box's own handling.
					e.Handled = true;
				}
			}
		}
	}
}
