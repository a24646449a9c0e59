/*
 * Shows a geoprocessing choice list as check boxes and keeps the parameter value in step with
 * them. setValueRaw rebuilds the items only when the choice list read from the parameter XML
 * hashes differently from the last one, then checks each item whose key is in the incoming value.
 * The OnCheck command flips one or several items and then bumps triggerNotify on a single item.
 * That one change is what makes the control rewrite Value from getValueRaw, so a multi-item toggle
 * writes the value once.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;

namespace Geoprocessing.Controls
{
	[gpControl("component/gpValueTable.xaml")]
	internal sealed class gpCheckList : ValueControlBase
	{
		public IReadOnlyList<check_item_type> Items { get { return _items; } }

		#region check item
		public static System.Windows.Input.ICommand OnCheck { get { return s_onCheck.Value; } }
		public class check_item_type : PropertyChangedBase
		{
			public bool IsCheckedOn
			{
				get { return _checked; }
				set { SetProperty(ref _checked, value); } // PropertyChangedBase
			}
			/// <summary>
			/// Exists to raise a change named "triggerNotify", the only property name that
			/// check_item_type_PropertyChanged acts on; IsCheckedOn changes alone do not rewrite
			/// the value.
			/// </summary>
			internal int triggerNotify
			{
				get { return _trigger; }
				set { SetProperty(ref _trigger, value, "triggerNotify"); } // PropertyChangedBase
			}
			public static System.Windows.Input.ICommand OnCheck { get { return s_onCheck.Value; } }
			public check_item_type(string k, string v, bool c = false)
			{
				_key = k;
				_value = v;
				_checked = c;
			}
			public string Key { get { return _key; } }
			public string Value { get { return _value; } }

			bool _checked;
			string _key;
			string _value;
			int _trigger;
		}
		/// <summary>
		/// The parameter is either {ListBox, clicked item} or a list of items. A click sets the
		/// inverse of the clicked item's state, and applies it to every selected item when the
		/// clicked one is selected: with A checked and B unchecked both selected, clicking A
		/// unchecks both. A list takes the inverse of its first item's state for all items; an
		/// empty list changes nothing and notifies nothing.
		/// </summary>
		private static System.Lazy<ICommand> s_onCheck = new System.Lazy<ICommand>(() => new RelayCommand((o) =>
		{
			if (o is System.Object[])
			{
				object[] args = o as System.Object[];
				var cit = args[1] as check_item_type;
				bool set_state = !cit.IsCheckedOn;

				System.Windows.Controls.ListBox lb = args[0] as System.Windows.Controls.ListBox;

				if (lb.SelectedItems.IndexOf(cit) >= 0)
				{
					foreach (var item in lb.SelectedItems.Cast<check_item_type>())
					{
						item.IsCheckedOn = set_state;
					}
				}
				else
				{
					cit.IsCheckedOn = set_state;
				}
				cit.triggerNotify++;
			}
			else if (o is System.Collections.IList)
			{
				var sel = o as System.Collections.IList;

				bool? set_state = null;
				check_item_type last = sel.Cast<check_item_type>().FirstOrDefault();
				foreach (var item in sel.Cast<check_item_type>())
				{
					if (set_state == null)
						set_state = !item.IsCheckedOn;
					item.IsCheckedOn = set_state.Value;
				}
				if (last != null)
					last.triggerNotify++;
			}
		}, () => true));

		#endregion
		public override void setValueRaw(string val)
		{
			List<KeyValuePair<string, string>> list = null;
			var md5 = "x";
			// Output parameters and a missing value XML leave list null, so the existing items are
			// kept as they are.
			if (!IsOutput && _valueXml != null)
			{
				var vt = _valueXml.Element("choice");
				if (xml_list_helper.is_list_type(vt))
				{
					list = xml_list_helper.getKeyValueList(vt, xml_list_helper.var_item_tags).ToList();
					if (list.Count > 0)
					{
						md5 = calc_md5(list);
					}
					else
						list = null;
				}
			}

			bool items_changed = false;
			// Rebuilt items start unchecked; an unchanged hash keeps the same item objects and
			// their handlers.
			if (list!=null && _list_md5 != md5)
			{
				_items = list.Select(it => new check_item_type(it.Key,it.Value, false)).ToList();
				items_changed = true;
				_list_md5 = md5;
			}
			if (_items!=null)
			{
				// Check state is reset from the value on every call, whether or not the items were
				// rebuilt.
				var v_arr = val.split(';');
				var checks = new System.Collections.Generic.HashSet<string>(v_arr);

				_items.ForEach(it => it.IsCheckedOn = checks.Contains(it.Key));
			}

			base.setValueRaw(val);
			if (items_changed)
			{
				_items.ForEach(it => it.PropertyChanged += check_item_type_PropertyChanged);
				notify(() => Items);
			}
		}
		private void check_item_type_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "triggerNotify")
				Value = getValueRaw();
		}
		/// <summary>
		/// For example, items a, b, c with a and c checked give "a;c"; the result is empty when no
		/// list was ever loaded.
		/// </summary>
		public override string getValueRaw()
		{
			if (_items == null)
				return "";
			return string.Join(";", _items.Where(it => it.IsCheckedOn).Select(it => it.Key));
		}
		/// <summary>
		/// Yields the SHA-256 digest as dash-separated hex pairs, used only for comparison with
		/// _list_md5.
		/// </summary>
		private static string calc_md5(List<KeyValuePair<string, string>> list)
		{
			try
			{
				// Keys, values and the first byte of the footer enter the hash; if hashing throws,
				// the joined pairs are used instead.
				using (System.Security.Cryptography.SHA256 sha256 = System.Security.Cryptography.SHA256.Create())
				{
					sha256.Initialize();
					foreach (var item in list)
					{
						byte[] key_byte = System.Text.Encoding.UTF8.GetBytes(item.Key);
						sha256.TransformBlock(key_byte, 0, key_byte.Length, key_byte, 0);
						byte[] value_byte = System.Text.Encoding.UTF8.GetBytes(item.Value);
						sha256.TransformBlock(value_byte, 0, value_byte.Length, value_byte, 0);
					}
					byte[] footer = System.Text.Encoding.ASCII.GetBytes("end");
					sha256.TransformFinalBlock(footer, 0, 1);
					return System.BitConverter.ToString(sha256.Hash);
				}
			}
			catch
			{
				return string.Join(" ", list);
			}
		}
		string _list_md5;
		List<check_item_type> _items;
	}
}
