using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using KeyTipAdorner = QuaneniaSoftware.Windows.Controls.Ribbon.Controls.KeyTip;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.UI {

	/// <summary>
	/// Runs key tip mode: shows the key tips of a scope, reads the keys typed and accesses the control whose key tip they spell.
	/// </summary>
	public class KeyTipService {

		private readonly List<UIElement> scopes = new List<UIElement>();
		private readonly List<KeyTipAdorner> keyTips = new List<KeyTipAdorner>();
		private QuaneniaSoftware.Windows.Controls.Ribbon.Ribbon ribbon;
		private string typedText = string.Empty;

		/// <summary>Identifies the CustomKeyTipPlacementCallback attached property.</summary>
		public static readonly DependencyProperty CustomKeyTipPlacementCallbackProperty = DependencyProperty.RegisterAttached("CustomKeyTipPlacementCallback", typeof(CustomKeyTipPlacementCallback), typeof(KeyTipService), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the IsKeyTipModeActive attached property.</summary>
		public static readonly DependencyProperty IsKeyTipModeActiveProperty = DependencyProperty.RegisterAttached("IsKeyTipModeActive", typeof(bool), typeof(KeyTipService), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the IsKeyTipScope attached property: the key tips of the element's content show only once its own key tip has been accessed.</summary>
		public static readonly DependencyProperty IsKeyTipScopeProperty = DependencyProperty.RegisterAttached("IsKeyTipScope", typeof(bool), typeof(KeyTipService), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the KeyTipAccessText attached property.</summary>
		public static readonly DependencyProperty KeyTipAccessTextProperty = DependencyProperty.RegisterAttached("KeyTipAccessText", typeof(string), typeof(KeyTipService), new FrameworkPropertyMetadata(null, null, CoerceKeyTipAccessTextPropertyValue));

		/// <summary>Gets the service of the application.</summary>
		public static KeyTipService Current { get; } = new KeyTipService();

		/// <summary>Gets whether key tip mode is on.</summary>
		public bool IsKeyTipModeActive => this.scopes.Count > 0;

		/// <summary>Coerces a key tip text: upper case, and <c>null</c> for an empty text.</summary>
		public static object CoerceKeyTipAccessTextPropertyValue(DependencyObject obj, object value) {
			string text = value as string;
			return string.IsNullOrEmpty(text) ? null : text.ToUpperInvariant();
		}

		/// <summary>Gets the key tip text of the element.</summary>
		public static string GetKeyTipAccessText(DependencyObject obj) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			return (string)obj.GetValue(KeyTipAccessTextProperty);
		}

		/// <summary>Sets the key tip text of the element.</summary>
		public static void SetKeyTipAccessText(DependencyObject obj, string value) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			obj.SetValue(KeyTipAccessTextProperty, value);
		}

		/// <summary>Sets the callback that places the key tip of the element.</summary>
		public static void SetCustomKeyTipPlacementCallback(DependencyObject obj, CustomKeyTipPlacementCallback value) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			obj.SetValue(CustomKeyTipPlacementCallbackProperty, value);
		}

		/// <summary>Returns the top of a key tip in one of the rows of a group: A, B and C are the three control rows,
		/// D the label row at the bottom.</summary>
		public static double GetYCoordinateForGroupRow(Rect bounds, Size keyTipSize, bool isCollapsed, char row) {
			double labelRowHeight = isCollapsed ? 0 : keyTipSize.Height;
			double contentHeight = Math.Max(0, bounds.Height - labelRowHeight);
			double center;
			switch (char.ToUpperInvariant(row)) {
				case 'A': center = bounds.Top + contentHeight / 6; break;
				case 'B': center = bounds.Top + contentHeight / 2; break;
				case 'C': center = bounds.Top + contentHeight * 5 / 6; break;
				default: center = isCollapsed ? bounds.Bottom - keyTipSize.Height / 2 : bounds.Bottom; break;
			}
			return Math.Round(center - keyTipSize.Height / 2);
		}

		/// <summary>Returns whether a key types a letter or a digit.</summary>
		public static bool IsLetterOrDigit(Key key) {
			return ((key >= Key.A) && (key <= Key.Z)) || ((key >= Key.D0) && (key <= Key.D9)) || ((key >= Key.NumPad0) && (key <= Key.NumPad9));
		}

		/// <summary>Returns the letter or digit a key types.</summary>
		internal static string GetKeyText(Key key) {
			if ((key >= Key.A) && (key <= Key.Z))
				return ((char)('A' + (key - Key.A))).ToString();
			if ((key >= Key.D0) && (key <= Key.D9))
				return ((char)('0' + (key - Key.D0))).ToString();
			if ((key >= Key.NumPad0) && (key <= Key.NumPad9))
				return ((char)('0' + (key - Key.NumPad0))).ToString();
			return string.Empty;
		}

		/// <summary>Turns key tip mode on, or moves it into a new scope, and shows the key tips of the scope.</summary>
		public void StartKeyTipMode(QuaneniaSoftware.Windows.Controls.Ribbon.Ribbon ribbon, UIElement scope) {
			if (scope == null) throw new ArgumentNullException(nameof(scope));
			if ((this.ribbon != null) && (this.ribbon != ribbon))
				this.StopKeyTipMode(false);
			this.ribbon = ribbon;
			this.ribbon?.SetValue(IsKeyTipModeActiveProperty, true);
			this.scopes.Remove(scope);
			this.scopes.Add(scope);
			this.ShowKeyTips(scope);
		}

		/// <summary>Turns key tip mode off; <paramref name="restoreFocus"/> hands the focus back out of the ribbon.</summary>
		public void StopKeyTipMode(bool restoreFocus) {
			this.HideKeyTips();
			this.scopes.Clear();
			if (this.ribbon != null) {
				this.ribbon.SetValue(IsKeyTipModeActiveProperty, false);
				if (restoreFocus && this.ribbon.IsKeyboardFocusWithin)
					Keyboard.Focus(null);
			}
			this.ribbon = null;
		}

		/// <summary>Goes back to the previous scope, closing the popup of the one left; key tip mode ends at the first scope.</summary>
		internal bool StepBack() {
			if (this.scopes.Count == 0)
				return false;
			UIElement scope = this.scopes[this.scopes.Count - 1];
			this.scopes.RemoveAt(this.scopes.Count - 1);
			if ((scope is IPopupAnchor anchor) && anchor.IsPopupOpen)
				PopupControlService.Current.ClosePopup(anchor, PopupCloseReason.EscapeKeyPressed);
			if (this.scopes.Count == 0)
				this.StopKeyTipMode(true);
			else
				this.ShowKeyTips(this.scopes[this.scopes.Count - 1]);
			return true;
		}

		/// <summary>Adds a typed key to the key tip text; when it spells the key tip of one control, that control is accessed.</summary>
		internal bool ProcessKey(Key key) {
			if (this.scopes.Count == 0)
				return false;
			string typed = this.typedText + GetKeyText(key);
			var matches = this.keyTips.FindAll(k => k.AccessText.StartsWith(typed, StringComparison.OrdinalIgnoreCase));
			if (matches.Count == 0)
				return true;
			this.typedText = typed;
			foreach (KeyTipAdorner keyTip in this.keyTips)
				keyTip.Visibility = matches.Contains(keyTip) ? Visibility.Visible : Visibility.Hidden;
			KeyTipAdorner exact = matches.Find(k => string.Equals(k.AccessText, typed, StringComparison.OrdinalIgnoreCase));
			if (exact != null)
				this.Access(exact.AdornedElement, exact.AccessText);
			return true;
		}

		private void Access(UIElement element, string accessText) {
			UIElement scope = this.scopes[this.scopes.Count - 1];
			bool accessNormally = !(element is IKeyTipTarget target) || target.NotifyKeyTipAccessed(accessText);
			if (this.scopes.Count == 0 || this.scopes[this.scopes.Count - 1] != scope)
				return; // the control moved key tip mode on by itself

			if (!accessNormally) {
				// The control opened its popup: its content is the next scope.
				if ((element is IPopupAnchor anchor) && anchor.IsPopupOpen)
					this.StartKeyTipMode(this.ribbon, element);
				else
					this.StopKeyTipMode(false);
				return;
			}
			if ((bool)element.GetValue(IsKeyTipScopeProperty)) {
				this.StartKeyTipMode(this.ribbon, element);
				return;
			}
			this.StopKeyTipMode(false);
			if (element is ControlBase control)
				control.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.KeyTip));
			else if (element is ItemsControlBase itemsControl)
				itemsControl.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.KeyTip));
			else if (element.Focusable)
				element.Focus();
		}

		private void ShowKeyTips(UIElement scope) {
			this.HideKeyTips();
			var targets = new List<UIElement>();
			CollectTargets(scope, scope, targets);
			if ((scope is IPopupAnchor anchor) && anchor.IsPopupOpen && (anchor.Popup?.Child != null))
				CollectTargets(anchor.Popup.Child, anchor.Popup.Child, targets);

			foreach (UIElement target in targets) {
				AdornerLayer layer = AdornerLayer.GetAdornerLayer(target);
				if (layer == null)
					continue;
				var keyTip = new KeyTipAdorner(target, GetKeyTipAccessText(target));
				keyTip.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				Size keyTipSize = keyTip.DesiredSize;
				var location = new Point(Math.Round((target.RenderSize.Width - keyTipSize.Width) / 2), Math.Round(target.RenderSize.Height - keyTipSize.Height / 2));
				if (target.GetValue(CustomKeyTipPlacementCallbackProperty) is CustomKeyTipPlacementCallback callback)
					location = callback(keyTipSize, target, location);
				keyTip.Location = location;
				layer.Add(keyTip);
				this.keyTips.Add(keyTip);
			}
		}

		private static void CollectTargets(DependencyObject root, DependencyObject current, List<UIElement> targets) {
			int count = VisualTreeHelper.GetChildrenCount(current);
			for (int i = 0; i < count; i++) {
				if (!(VisualTreeHelper.GetChild(current, i) is UIElement child) || !child.IsVisible)
					continue;
				if (GetKeyTipAccessText(child) != null)
					targets.Add(child);
				// The content of a nested scope waits until the scope itself is accessed.
				if ((child != root) && (bool)child.GetValue(IsKeyTipScopeProperty))
					continue;
				CollectTargets(root, child, targets);
			}
		}

		private void HideKeyTips() {
			foreach (KeyTipAdorner keyTip in this.keyTips)
				AdornerLayer.GetAdornerLayer(keyTip.AdornedElement)?.Remove(keyTip);
			this.keyTips.Clear();
			this.typedText = string.Empty;
		}
	}
}
