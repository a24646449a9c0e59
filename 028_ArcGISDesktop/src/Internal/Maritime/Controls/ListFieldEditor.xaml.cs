/*
 * A user control that builds a comma-separated Value by appending the keys of the Items a user
 * picks from a combo box. A mouse click on an item keeps the dropdown open and appends that item's
 * key. Space appends the key of the selected item, or of the highlighted one when nothing is
 * selected. Both paths go through UpdateValue and mark the event handled so the combo box does not
 * act on it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
   public partial class ListFieldEditor : UserControl
	{
		public ListFieldEditor()
		{
			InitializeComponent();
		}

		public List<KeyValuePair<string, object>> Items
		{
			get => (List<KeyValuePair<string, object>>)GetValue(ItemsProperty); 
			set => SetValue(ItemsProperty, value);
		}

		public static T FindParentOfType<T>(DependencyObject child) where T : DependencyObject
		{
			// The walk starts at the child's parent, so the child itself is never returned even if
			// it is a T. It returns null once the root is passed.
			DependencyObject parent = child;
			do
			{
				parent = VisualTreeHelper.GetParent(parent);
				T target = parent as T;
				if (null != target)
				{
					return target;
				}
			} while (null != parent);
			return null;
		}

		public object Value
		{
			get => GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}

		private void UpdateValue(String key)
		{
			// An empty key clears the whole value instead of appending.
			if (0 == key.Length)
			{ 
				Value = "";
				return;
			}
			String newtxt = "";
			if (Value is UnknownValue)
			{
				// An UnknownValue is not turned into text; the list restarts from this fixed entry
				// followed by the key.
				newtxt = "-32767," + key;
			} else
			{ 
				// Keys are appended without a duplicate check, so picking the same item twice adds
				// it twice. For example, "A" with key "B" gives "A,B".
				newtxt = Value.ToString() + "," + key;
			}
			// This strips the comma left when the previous value was empty: "" plus key "A" gives
			// ",A", which becomes "A".
			if (newtxt.IndexOf(',') == 0)
			{
				newtxt = newtxt.Substring(1);
			}
			Value = newtxt;
		}

		private void ComboBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			// some workaround to prevent dropdown closing when selecting a value
			ComboBoxItem? comboBoxItem = FindParentOfType<ComboBoxItem>(e.OriginalSource as DependencyObject);
			if (comboBoxItem != null)
			{
				((ComboBox)sender).IsDropDownOpen = true;
				KeyValuePair<string, object> selectedItem = (KeyValuePair<string, object>)comboBoxItem.Content;
				UpdateValue(selectedItem.Key);
				// Marking the event handled keeps the combo box from acting on the click, and the
				// dropdown stays open for further picks.
				e.Handled = true;
			}
		}

		private void Combobox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (sender is not ComboBox comboBox) return;

			if (e.Key == Key.Space)
			{
				if (comboBox.SelectedItem != null)
				{
					var kv = (KeyValuePair<string, object>)comboBox.SelectedItem;
					UpdateValue(kv.Key);
				}
				else if (comboBox.IsDropDownOpen)
				{
					// With nothing selected, the highlighted container in the open dropdown gives
					// the item to append.
					for (var i = 0; i < comboBox.Items.Count; i++)
					{
						var containerFromIndex = (ComboBoxItem)comboBox.ItemContainerGenerator.ContainerFromIndex(i);

						if (containerFromIndex.IsHighlighted)
						{
							var kv = (KeyValuePair<string, object>)comboBox.Items[i];
							UpdateValue(kv.Key);
							break;
						}
					}
				}
				// Space is consumed whether or not a key was appended.
				e.Handled = true;
			}
		} 

		public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(nameof(Items), typeof(List<KeyValuePair<string, object>>), typeof(ListFieldEditor), new PropertyMetadata(null));

		/// <summary>
		/// The default is a single Object instance held in the registered metadata, not a string.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(Object), typeof(ListFieldEditor), new PropertyMetadata(new Object()));
	}
}
