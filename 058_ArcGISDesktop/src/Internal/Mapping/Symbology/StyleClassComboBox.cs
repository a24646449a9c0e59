/*
 * Fills a combo box with the style item classes found in the active style, each shown with its
 * item count. It keeps the selection in step with that style's type filter and publishes a filter
 * change when the user picks a class. UpdateCombo rebuilds the entries and SetSelectedIndex
 * matches the selection to ItemTypeFilter. OnSelectionChange sends selections out through
 * StyleClassFilterChangedEvents and OnFilterChanged takes them in. These methods share the
 * _initializing flag so that a rebuild, or a selection made in code, does not start another one.
 * The static Update reaches only the most recently constructed instance.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	public class StyleClassComboBox: ArcGIS.Desktop.Framework.Contracts.ComboBox, IDisposable
	{
		#region Private Fields
		protected bool _disposed = false;
		/// <summary>
		/// Guard against reentry: it is set while entries are rebuilt or a selection is published,
		/// and UpdateCombo, OnSelectionChange and OnFilterChanged check it on entry.
		/// </summary>
		protected bool _initializing = false;
		/// <summary>
		/// Style that OnUpdate last saw; when the current style differs from it, the combo is
		/// rebuilt.
		/// </summary>
		private StyleProjectItem _ActiveStyle = null;
		private List<StyleItemType> _types;
		/// <summary>
		/// Holds the last instance constructed, which the static Update forwards to; an earlier
		/// instance can no longer be reached through it.
		/// </summary>
		private static StyleClassComboBox _styleClassComboBox; // for updating the contents of the combo box
		#endregion

		public StyleClassComboBox()
		{
			_types = GetClassList();
			// With a null style this clears and disables the combo only when no style is active;
			// otherwise UpdateCombo returns at once, because null differs from the active style.
			UpdateCombo(null);
			_styleClassComboBox = this;
			StyleClassFilterChangedEvents.Subscribe(OnFilterChanged, false);

		}
		~StyleClassComboBox()
		{
			if (!_disposed)
				Dispose();
		}

		protected override void OnUpdate()
		{
			try
			{
				var spi = this.GetActiveStyle();
				// Same style as before: the entries stay as they are, and only a missing selection
				// is restored.
				if (spi == _ActiveStyle)
				{
					// Be sure that we have an index.
					if (base.SelectedIndex == -1)
						SetSelectedIndex();
					return;
				}

				_ActiveStyle = spi;
				if (_ActiveStyle == null)
				{
					base.Enabled = false;
					return;
				}
				UpdateCombo(_ActiveStyle);
				SetSelectedIndex();
			}
			catch { }
		}

		public static void Update(StyleProjectItem spi)
		{
			if (_styleClassComboBox != null)
				_styleClassComboBox.UpdateCombo(spi);
		}

		#region private members

		public static List<StyleItemType> GetClassList()
		{
			const int cnt = 20;

			List<StyleItemType> result = new List<StyleItemType>(cnt);
			// SetCount makes the list hold 20 default entries so the span below can write into
			// them by index; the number of assignments must match cnt, since a 21st would throw
			// IndexOutOfRangeException.
			System.Runtime.InteropServices.CollectionsMarshal.SetCount(result, cnt);

			Span<StyleItemType> span = System.Runtime.InteropServices.CollectionsMarshal.AsSpan(result);

			int element = 0;

			// The order written here is the order in which the classes appear in the combo.
			span[element++] = StyleItemType.PointSymbol;
			span[element++] = StyleItemType.LineSymbol;
			span[element++] = StyleItemType.PolygonSymbol;
			span[element++] = StyleItemType.MeshSymbol;
			span[element++] = StyleItemType.TextSymbol;
			span[element++] = StyleItemType.MaplexLabelPlacement;
			span[element++] = StyleItemType.StandardLabelPlacement;
			span[element++] = StyleItemType.Color;
			span[element++] = StyleItemType.ColorRamp;
			span[element++] = StyleItemType.DimensionStyle;
			span[element++] = StyleItemType.Grid;
			span[element++] = StyleItemType.Legend;
			span[element++] = StyleItemType.LegendItem;
			span[element++] = StyleItemType.NorthArrow;
			span[element++] = StyleItemType.TableFrame;
			span[element++] = StyleItemType.TableFrameField;
			span[element++] = StyleItemType.ScaleBar;
			span[element++] = StyleItemType.MapSurround;
			span[element++] = StyleItemType.AreaLegendPatch;
			span[element++] = StyleItemType.LineLegendPatch;

			return result;
		}

		private StyleProjectItem GetActiveStyle()
		{
			return StyleContainer.CurrentStyleProjectItem(true);
		}

		private void SetSelectedIndex()
		{
			if (_ActiveStyle == null)
				return;

			int selectedIndex = -1;
			_initializing = true;
			// An Unknown filter selects the first entry, which is the Unknown placeholder when the
			// style has no items.
			if (_ActiveStyle.ItemTypeFilter == StyleItemType.Unknown)
			{
				// It would be a fall back to the None entry
				if (base.ItemCollection != null && base.ItemCollection.Count > 0)
					selectedIndex = 0;
			}
			else
			{
				for (int i = 0; i < base.ItemCollection.Count; i++)
				{
					var classItem = base.ItemCollection[i] as StyleClassItem;
					if (classItem != null)
					{
						if (classItem.Type == _ActiveStyle.ItemTypeFilter)
						{
							selectedIndex = i;
							break;
						}
					}
				}
			}
			// The flag is cleared before the index is set, so it does not suppress the
			// OnSelectionChange handling of this selection.
			_initializing = false;
			if (selectedIndex != -1)
				base.SelectedIndex = selectedIndex;
		}

		public void Dispose()
		{
			if (_disposed)
				return;
			StyleClassFilterChangedEvents.Unsubscribe(OnFilterChanged);
			_disposed = true;
		}

		private void UpdateCombo(StyleProjectItem spi)
		{
			if (_initializing)
				return;

			var active = GetActiveStyle();
			// Only the active style may rebuild the combo; a call for any other style, or a null
			// call while a style is active, is ignored.
			if (spi != active)
				return;

			_initializing = true;
			base.Clear();

			if (spi != null)
			{
				int countEnabled = 0;
				var dict = spi.GetCounts();
				foreach (StyleItemType type in _types)
				{
					// Classes with a count of zero are left out, and with no counts at all every
					// class counts as zero; for example, 5 point symbols and 2 colors give two
					// entries, points with (5) first, then colors with (2).
					var count = dict == null ? 0 : dict[type];
					if (count != 0)
					{
						base.Add(new StyleClassItem(type, count));
						countEnabled++;
					}
				}
				base.Enabled = (countEnabled > 0);
				// An empty style gets one Unknown placeholder while the combo is disabled, so it
				// still shows text.
				if (countEnabled == 0)
					base.Add(new StyleClassItem(StyleItemType.Unknown, 0));
			}
			else
				base.Enabled = false;
			_initializing = false;
		}

		/// <summary>
		/// combo user selection event
		/// takes action on the change in selection appropriately.
		/// </summary>
		protected override void OnSelectionChange(object item)
		{
			base.OnSelectionChange(item);

			if (_initializing || item == null) return;
			// Held while publishing so that, if the event comes back to this instance,
			// OnFilterChanged returns instead of selecting again.
			_initializing = true;
			StyleItemType type = StyleItemType.Unknown;
			if (item is StyleClassItem)
			{
				type = (item as StyleClassItem).Type;
				if (type != StyleItemType.Unknown)
				{
					StyleClassFilterChangedEvents.Publish(new StyleClassFilterChangedEventArgs(type, _ActiveStyle));
				}
			}
			_initializing = false;
		}

		private void OnFilterChanged(StyleClassFilterChangedEventArgs obj)
		{
			if (_initializing)
				return;

			// A type with no entry in the combo leaves the current selection unchanged.
			var item = this.ItemCollection.OfType<StyleClassItem>().FirstOrDefault(x => x.Type == obj.NewItemType);
			if (item != null)
			{
				this.SelectedItem = item;
			}
		}
		#endregion // private
	}
}
