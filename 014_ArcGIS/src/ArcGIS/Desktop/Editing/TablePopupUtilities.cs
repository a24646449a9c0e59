/*
 * Attached properties for popups used in table editing. Setting PositionOverTarget to true on a
 * Popup whose PlacementTarget is a FrameworkElement creates a PopupPositioner for that pair and
 * keeps it in one static list shared by all popups. TargetEditElementName is only stored and read
 * through its accessors. Positioners stay in the list until RemovePositioner is called.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Editing
{
	internal sealed class TablePopupUtilities
	{
		/// <summary>
		/// The list keeps every positioner added to it until RemovePositioner takes it out.
		/// </summary>
		private static List<PopupPositioner> _activePositioners = new List<PopupPositioner>();

		public static readonly DependencyProperty PositionOverTargetProperty;

		public static readonly DependencyProperty TargetEditElementNameProperty;

		static TablePopupUtilities()
		{
			PositionOverTargetProperty = DependencyProperty.RegisterAttached("PositionOverTarget", typeof(bool), typeof(TablePopupUtilities), new FrameworkPropertyMetadata(false, OnPositionOverTargetBindingPropertyChanged));
			TargetEditElementNameProperty = DependencyProperty.RegisterAttached("TargetEditElementName", typeof(string), typeof(TablePopupUtilities));
		}

		public static void SetPositionOverTarget(DependencyObject d, bool value)
		{
			d.SetValue(PositionOverTargetProperty, value);
		}

		public static bool GetPositionOverTarget(DependencyObject d)
		{
			return (bool)d.GetValue(PositionOverTargetProperty);
		}

		private static void OnPositionOverTargetBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// PlacementTarget must already be set when the property turns true; setting it back to
			// false neither creates nor removes a positioner.
			if (d is Popup popup && (bool)e.NewValue && popup.PlacementTarget is FrameworkElement editElement)
			{
				AddPositioner(new PopupPositioner(popup, editElement));
			}
		}

		public static void SetTargetEditElementName(DependencyObject d, string value)
		{
			d.SetValue(TargetEditElementNameProperty, value);
		}

		public static string GetTargetEditElementName(DependencyObject d)
		{
			return (string)d.GetValue(TargetEditElementNameProperty);
		}

		public static void AddPositioner(PopupPositioner postioner)
		{
			// Duplicates are judged by List.Contains, which uses PopupPositioner's equality, so an
			// equal positioner is not added twice.
			if (!_activePositioners.Contains(postioner))
			{
				_activePositioners.Add(postioner);
			}
		}

		public static bool RemovePositioner(PopupPositioner postioner)
		{
			// Returns false when the positioner was not in the list.
			return _activePositioners.Remove(postioner);
		}
	}
}
