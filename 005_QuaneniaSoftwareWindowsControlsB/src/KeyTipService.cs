using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Runs key tip mode for the bar controls: a press and release of ALT shows the key tips of the window's active
	/// root key tip scope, the keys typed pick the control whose key tip they spell, and that control is invoked or
	/// opens a nested scope of its own.
	/// </summary>
	public class KeyTipService {

		/// <summary>Identifies the IsRootKeyTipScope attached property: whether key tip mode starts in the element.</summary>
		public static readonly DependencyProperty IsRootKeyTipScopeProperty = DependencyProperty.RegisterAttached("IsRootKeyTipScope", typeof(bool), typeof(KeyTipService), new FrameworkPropertyMetadata(false, OnIsRootKeyTipScopePropertyValueChanged));

		/// <summary>Identifies the KeyTipText attached property.</summary>
		public static readonly DependencyProperty KeyTipTextProperty = DependencyProperty.RegisterAttached("KeyTipText", typeof(string), typeof(KeyTipService), new FrameworkPropertyMetadata(null, null, CoerceKeyTipTextPropertyValue), ValidateKeyTipTextPropertyValue);

		/// <summary>Identifies the KeyTipInvoked routed event, raised on the control whose key tip was typed.</summary>
		public static readonly RoutedEvent KeyTipInvokedEvent = EventManager.RegisterRoutedEvent("KeyTipInvoked", RoutingStrategy.Bubble, typeof(EventHandler<KeyTipInvokedEventArgs>), typeof(KeyTipService));

		/// <summary>Adds a handler of the KeyTipInvoked attached event, as XAML does for <c>KeyTipService.KeyTipInvoked</c>.</summary>
		public static void AddKeyTipInvokedHandler(DependencyObject element, EventHandler<KeyTipInvokedEventArgs> handler) => (element as UIElement)?.AddHandler(KeyTipInvokedEvent, handler);

		/// <summary>Removes a handler of the KeyTipInvoked attached event.</summary>
		public static void RemoveKeyTipInvokedHandler(DependencyObject element, EventHandler<KeyTipInvokedEventArgs> handler) => (element as UIElement)?.RemoveHandler(KeyTipInvokedEvent, handler);

		/// <summary>Identifies the KeyTipOpening routed event, raised on a control before its key tip shows.</summary>
		public static readonly RoutedEvent KeyTipOpeningEvent = EventManager.RegisterRoutedEvent("KeyTipOpening", RoutingStrategy.Bubble, typeof(EventHandler<KeyTipOpeningEventArgs>), typeof(KeyTipService));

		private static readonly List<WeakReference<UIElement>> rootScopes = new List<WeakReference<UIElement>>();

		private readonly List<KeyValuePair<UIElement, Action>> scopes = new List<KeyValuePair<UIElement, Action>>();
		private readonly List<KeyValuePair<UIElement, KeyTipAdorner>> keyTips = new List<KeyValuePair<UIElement, KeyTipAdorner>>();
		private readonly Dictionary<KeyTipAdorner, string> keyTipTexts = new Dictionary<KeyTipAdorner, string>();
		private bool isAltPressedAlone;
		private string typedText = string.Empty;

		static KeyTipService() {
			EventManager.RegisterClassHandler(typeof(Window), Keyboard.PreviewKeyDownEvent, new KeyEventHandler((s, e) => Current.OnWindowPreviewKeyDown((Window)s, e)), true);
			EventManager.RegisterClassHandler(typeof(Window), Keyboard.PreviewKeyUpEvent, new KeyEventHandler((s, e) => Current.OnWindowPreviewKeyUp((Window)s, e)), true);
			EventManager.RegisterClassHandler(typeof(Window), Mouse.PreviewMouseDownEvent, new MouseButtonEventHandler((s, e) => Current.Exit()), true);
		}

		/// <summary>Gets the service of the application.</summary>
		public static KeyTipService Current { get; } = new KeyTipService();

		/// <summary>Gets whether key tip mode is on.</summary>
		public bool IsKeyTipModeActive => this.scopes.Count > 0;

		/// <summary>Coerces a key tip text: a text that is set is upper case; an element that supports key tip coercion and has none gets one from its label or command.</summary>
		private static object CoerceKeyTipTextPropertyValue(DependencyObject obj, object value) {
			var text = value as string;
			if (!string.IsNullOrEmpty(text))
				return text.ToUpperInvariant();

			if (obj is ISupportsCoerceKeyTipText) {
				var generator = BarControlService.KeyTipTextGenerator;
				if (generator != null) {
					var generated = generator.FromLabel(BarControlService.GetLabel(obj));
					if (string.IsNullOrEmpty(generated) && (obj is ICommandSource commandSource) && (commandSource.Command != null))
						generated = generator.FromCommand(commandSource.Command);
					if (!string.IsNullOrEmpty(generated))
						return generated.ToUpperInvariant();
				}
			}
			return null;
		}

		/// <summary>Returns whether a key tip text is valid: none, or text without white space (typed keys can't spell a space).</summary>
		public static bool ValidateKeyTipTextPropertyValue(object value) {
			if (value == null)
				return true;
			return (value is string text) && !text.Any(char.IsWhiteSpace);
		}

		/// <summary>Asks the element to coerce its key tip text again.</summary>
		public static void RequestCoerceKeyTipTextPropertyValue(DependencyObject obj) {
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));
			obj.CoerceValue(KeyTipTextProperty);
		}

		/// <summary>Gets whether key tip mode starts in the element.</summary>
		public static bool GetIsRootKeyTipScope(DependencyObject obj) => (bool)(obj ?? throw new ArgumentNullException(nameof(obj))).GetValue(IsRootKeyTipScopeProperty);

		/// <summary>Sets whether key tip mode starts in the element.</summary>
		public static void SetIsRootKeyTipScope(DependencyObject obj, bool value) => (obj ?? throw new ArgumentNullException(nameof(obj))).SetValue(IsRootKeyTipScopeProperty, value);

		/// <summary>Gets the key tip text of the element.</summary>
		public static string GetKeyTipText(DependencyObject obj) => (string)(obj ?? throw new ArgumentNullException(nameof(obj))).GetValue(KeyTipTextProperty);

		/// <summary>Sets the key tip text of the element.</summary>
		public static void SetKeyTipText(DependencyObject obj, string value) => (obj ?? throw new ArgumentNullException(nameof(obj))).SetValue(KeyTipTextProperty, value);

		/// <summary>Records whether the element is a loaded root key tip scope; call it when the element is loaded and unloaded.</summary>
		public static void UpdateIsActiveRootKeyTipScope(UIElement element) {
			if (element == null)
				throw new ArgumentNullException(nameof(element));

			rootScopes.RemoveAll(r => !r.TryGetTarget(out var target) || target == element);
			if (GetIsRootKeyTipScope(element) && (element is FrameworkElement fe ? fe.IsLoaded : PresentationSource.FromVisual(element) != null))
				rootScopes.Add(new WeakReference<UIElement>(element));
		}

		private static void OnIsRootKeyTipScopePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			if (obj is UIElement element)
				UpdateIsActiveRootKeyTipScope(element);
		}

		/// <summary>Returns the root scope key tip mode starts in for the window: the one holding keyboard focus, else the first loaded one.</summary>
		private static UIElement GetActiveRootScope(Window window) {
			var candidates = new List<UIElement>();
			foreach (var reference in rootScopes)
				if (reference.TryGetTarget(out var scope) && scope.IsVisible && (Window.GetWindow(scope) == window))
					candidates.Add(scope);
			return candidates.FirstOrDefault(s => s.IsKeyboardFocusWithin) ?? candidates.FirstOrDefault();
		}

		/// <summary>Starts key tip mode in the scope.</summary>
		/// <returns>Whether any key tip shows.</returns>
		public bool Enter(UIElement scope) {
			if (scope == null)
				throw new ArgumentNullException(nameof(scope));
			this.Exit();
			return this.PushScope(scope, null);
		}

		/// <summary>Ends key tip mode, running the pop actions of the scopes that are open, innermost first.</summary>
		public void Exit() {
			this.RemoveKeyTips();
			while (this.scopes.Count > 0) {
				var action = this.scopes[this.scopes.Count - 1].Value;
				this.scopes.RemoveAt(this.scopes.Count - 1);
				action?.Invoke();
			}
		}

		private bool PushScope(UIElement scope, Action popAction) {
			this.scopes.Add(new KeyValuePair<UIElement, Action>(scope, popAction));
			this.typedText = string.Empty;
			this.ShowKeyTips(scope);
			return this.keyTips.Count > 0;
		}

		private void PopScope() {
			if (this.scopes.Count == 0)
				return;
			var action = this.scopes[this.scopes.Count - 1].Value;
			this.scopes.RemoveAt(this.scopes.Count - 1);
			this.RemoveKeyTips();
			action?.Invoke();
			if (this.scopes.Count > 0) {
				this.typedText = string.Empty;
				this.ShowKeyTips(this.scopes[this.scopes.Count - 1].Key);
			}
		}

		/// <summary>Shows the key tips of the visible elements of the scope; an element that nests key tips of its own hides them until it is invoked.</summary>
		private void ShowKeyTips(UIElement scope) {
			this.RemoveKeyTips();
			var queue = new Queue<DependencyObject>();
			queue.Enqueue(scope);
			while (queue.Count > 0) {
				var node = queue.Dequeue();
				if (node is UIElement element && element != scope) {
					if (!element.IsVisible)
						continue;
					var text = GetKeyTipText(element);
					if (!string.IsNullOrEmpty(text))
						this.ShowKeyTip(element, text);
					if (element is IHasNestedKeyTipElements)
						continue;
				}
				if (node is Visual || node is System.Windows.Media.Media3D.Visual3D) {
					var count = VisualTreeHelper.GetChildrenCount(node);
					for (int index = 0; index < count; index++)
						queue.Enqueue(VisualTreeHelper.GetChild(node, index));
				}
				else if (node is FrameworkContentElement) {
					foreach (var child in LogicalTreeHelper.GetChildren(node).OfType<DependencyObject>())
						queue.Enqueue(child);
				}
			}
		}

		private void ShowKeyTip(UIElement element, string text) {
			var e = new KeyTipOpeningEventArgs { Source = element };
			element.RaiseEvent(e);
			if (!e.IsVisible)
				return;

			var target = e.PlacementTarget ?? element;
			var layer = AdornerLayer.GetAdornerLayer(target);
			if (layer == null)
				return;
			var adorner = new KeyTipAdorner(target, text);
			layer.Add(adorner);
			adorner.UpdateLocation(e);
			this.keyTips.Add(new KeyValuePair<UIElement, KeyTipAdorner>(element, adorner));
			this.keyTipTexts[adorner] = text;
		}

		private void RemoveKeyTips() {
			foreach (var pair in this.keyTips) {
				AdornerLayer.GetAdornerLayer(pair.Value.AdornedElement)?.Remove(pair.Value);
				pair.Value.Destroy();
			}
			this.keyTips.Clear();
			this.keyTipTexts.Clear();
		}

		/// <summary>Types a character: key tips that no longer match hide, and the element whose key tip is spelled out is invoked.</summary>
		private bool ProcessText(string text) {
			var typed = this.typedText + text.ToUpperInvariant();
			var matches = this.keyTips.Where(p => this.keyTipTexts[p.Value].StartsWith(typed, StringComparison.Ordinal)).ToList();
			if (matches.Count == 0)
				return false;

			this.typedText = typed;
			foreach (var pair in this.keyTips)
				pair.Value.Visibility = matches.Contains(pair) ? Visibility.Visible : Visibility.Collapsed;

			var invoked = matches.FirstOrDefault(p => this.keyTipTexts[p.Value] == typed);
			if (invoked.Key != null)
				this.Invoke(invoked.Key);
			return true;
		}

		private void Invoke(UIElement element) {
			this.RemoveKeyTips();
			var e = new KeyTipInvokedEventArgs { Source = element };
			element.RaiseEvent(e);

			if (!e.Handled && element.IsEnabled) {
				// Controls that don't handle their key tip themselves are invoked as a user would, through their automation pattern.
				var peer = UIElementAutomationPeer.CreatePeerForElement(element);
				if (peer?.GetPattern(PatternInterface.Invoke) is IInvokeProvider invokeProvider)
					invokeProvider.Invoke();
				else if (peer?.GetPattern(PatternInterface.Toggle) is IToggleProvider toggleProvider)
					toggleProvider.Toggle();
				else if (peer?.GetPattern(PatternInterface.ExpandCollapse) is IExpandCollapseProvider expandCollapseProvider)
					expandCollapseProvider.Expand();
				else if (element.Focusable)
					element.Focus();
			}

			if (e.TargetScope != null)
				this.PushScope(e.TargetScope, e.PopScopeAction);
			else {
				// The invoked element keeps its scopes' pop actions from running, so popups it opened stay open.
				this.scopes.Clear();
				this.typedText = string.Empty;
			}
		}

		private void OnWindowPreviewKeyDown(Window window, KeyEventArgs e) {
			var key = (e.Key == Key.System) ? e.SystemKey : e.Key;
			this.isAltPressedAlone = (key == Key.LeftAlt || key == Key.RightAlt) && !e.IsRepeat && (Keyboard.Modifiers == ModifierKeys.Alt);

			if (!this.IsKeyTipModeActive || e.Handled)
				return;

			switch (key) {
				case Key.Escape:
					this.PopScope();
					e.Handled = true;
					return;
				case Key.LeftAlt:
				case Key.RightAlt:
					return;
			}

			var text = KeyToText(key);
			if (text != null && this.ProcessText(text)) {
				e.Handled = true;
				return;
			}

			// A key that spells no key tip ends key tip mode and goes on to its target.
			if (text == null)
				this.Exit();
			else
				e.Handled = true;
		}

		private void OnWindowPreviewKeyUp(Window window, KeyEventArgs e) {
			var key = (e.Key == Key.System) ? e.SystemKey : e.Key;
			if ((key != Key.LeftAlt && key != Key.RightAlt) || !this.isAltPressedAlone)
				return;
			this.isAltPressedAlone = false;

			if (this.IsKeyTipModeActive) {
				this.Exit();
				e.Handled = true;
				return;
			}

			var scope = GetActiveRootScope(window);
			if (scope != null && this.Enter(scope))
				e.Handled = true;
		}

		private static string KeyToText(Key key) {
			if (key >= Key.A && key <= Key.Z)
				return ((char)('A' + (key - Key.A))).ToString();
			if (key >= Key.D0 && key <= Key.D9)
				return ((char)('0' + (key - Key.D0))).ToString();
			if (key >= Key.NumPad0 && key <= Key.NumPad9)
				return ((char)('0' + (key - Key.NumPad0))).ToString();
			return null;
		}
	}
}
