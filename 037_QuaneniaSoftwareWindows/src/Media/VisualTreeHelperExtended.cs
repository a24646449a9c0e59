using System.Windows;

namespace QuaneniaSoftware.Windows.Media
{
	/// <summary>Static helpers over the visual tree.</summary>
	public static class VisualTreeHelperExtended
	{
		/// <summary>Returns the nearest ancestor of type <typeparamref name="T"/> of <paramref name="obj"/>; <c>null</c> if none.</summary>
		public static T GetAncestor<T>(DependencyObject obj) where T : class => DependencyObjectExtensions.GetAncestor<T>(obj);

		/// <summary>Returns the first focusable element in the visual tree of <paramref name="obj"/>; <c>null</c> if none.</summary>
		public static UIElement GetFirstFocusableDescendant(DependencyObject obj) => DependencyObjectExtensions.GetFirstFocusableDescendant(obj);

		/// <summary>Returns the nearest ancestor of <paramref name="obj"/> of type <paramref name="type"/> or a type derived from it; <c>null</c> if none.</summary>
		public static DependencyObject GetAncestor(DependencyObject obj, System.Type type) => DependencyObjectExtensions.GetAncestor(obj, type);

		/// <summary>Returns the nearest visual descendant of <paramref name="obj"/> of type <paramref name="type"/>, breadth first; <c>null</c> if none.</summary>
		public static DependencyObject GetFirstDescendant(this DependencyObject obj, System.Type type)
		{
			if (obj == null || type == null)
				return null;
			var queue = new System.Collections.Generic.Queue<DependencyObject>();
			queue.Enqueue(obj);
			while (queue.Count > 0)
			{
				var node = queue.Dequeue();
				if (!(node is System.Windows.Media.Visual || node is System.Windows.Media.Media3D.Visual3D))
					continue;
				var count = global::System.Windows.Media.VisualTreeHelper.GetChildrenCount(node);
				for (int i = 0; i < count; i++)
				{
					var child = global::System.Windows.Media.VisualTreeHelper.GetChild(node, i);
					if (type.IsInstanceOfType(child))
						return child;
					queue.Enqueue(child);
				}
			}
			return null;
		}
	
		/// <summary>Returns the topmost ancestor of the element, through visual parents and, where there is none, logical ones.</summary>
		public static DependencyObject GetRoot(DependencyObject obj)
		{
			DependencyObject root = obj;
			for (DependencyObject current = obj; current != null; current = (current.IsVisual() ? global::System.Windows.Media.VisualTreeHelper.GetParent(current) : null) ?? LogicalTreeHelper.GetParent(current))
				root = current;
			return root;
		}

		/// <summary>Returns the element itself when it is of the type, else its nearest ancestor of the type.</summary>
		public static DependencyObject GetCurrentOrAncestor(DependencyObject obj, System.Type type)
		{
			if (obj == null)
				return null;
			return type.IsInstanceOfType(obj) ? obj : GetAncestor(obj, type);
		}

		/// <summary>Returns whether the element is a visual or a 3-D visual.</summary>
		public static bool IsVisual(DependencyObject obj) => obj.IsVisual();

		/// <summary>Returns whether the keyboard focus is inside the element on its last tab stop (direction Next) or its
		/// first (direction Previous), so that moving on would leave the element.</summary>
		public static bool IsAtFocusEdgeWithin(this UIElement element, System.Windows.Input.FocusNavigationDirection direction)
		{
			if (element == null || !element.IsKeyboardFocusWithin || !(System.Windows.Input.Keyboard.FocusedElement is DependencyObject focused))
				return false;
			var stops = new System.Collections.Generic.List<UIElement>();
			CollectTabStops(element, stops);
			if (stops.Count == 0)
				return true;
			UIElement edge = direction == System.Windows.Input.FocusNavigationDirection.Previous || direction == System.Windows.Input.FocusNavigationDirection.First ? stops[0] : stops[stops.Count - 1];
			return edge == focused || edge.IsAncestorOf(focused);
		}

		private static void CollectTabStops(DependencyObject parent, System.Collections.Generic.List<UIElement> stops)
		{
			int count = global::System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < count; i++)
			{
				if (!(global::System.Windows.Media.VisualTreeHelper.GetChild(parent, i) is UIElement child) || !child.IsVisible || !child.IsEnabled)
					continue;
				if (child.Focusable && System.Windows.Input.KeyboardNavigation.GetIsTabStop(child))
					stops.Add(child);
				else
					CollectTabStops(child, stops);
			}
		}

		/// <summary>The panel that hosts the items of <paramref name="itemsControl"/> (the first one, breadth first); <c>null</c> before its template is applied.</summary>
		public static System.Windows.Controls.Panel GetItemsPanel(System.Windows.Controls.ItemsControl itemsControl) => System.Linq.Enumerable.FirstOrDefault(GetAllDescendants<System.Windows.Controls.Panel>(itemsControl), p => p.IsItemsHost);

		/// <summary>Returns the visual descendants of <paramref name="obj"/> of type <typeparamref name="T"/>, breadth first.</summary>
		public static System.Collections.Generic.IEnumerable<T> GetAllDescendants<T>(this DependencyObject obj) where T : DependencyObject
		{
			if (obj == null)
				yield break;
			var queue = new System.Collections.Generic.Queue<DependencyObject>();
			queue.Enqueue(obj);
			while (queue.Count > 0)
			{
				var node = queue.Dequeue();
				if (!(node is System.Windows.Media.Visual || node is System.Windows.Media.Media3D.Visual3D))
					continue;
				var count = global::System.Windows.Media.VisualTreeHelper.GetChildrenCount(node);
				for (int i = 0; i < count; i++)
				{
					var child = global::System.Windows.Media.VisualTreeHelper.GetChild(node, i);
					if (child is T result)
						yield return result;
					queue.Enqueue(child);
				}
			}
		}

		/// <summary>
		/// Returns the first tab stop after (or, if <paramref name="backward"/>, before) the element that lies within
		/// <paramref name="container"/> and outside the element itself; <c>null</c> if there is none.
		/// </summary>
		public static DependencyObject GetNextFocusable(this DependencyObject element, DependencyObject container, bool backward)
		{
			if (element == null || container == null)
				return null;
			var node = element;
			for (int step = 0; step < 1000; step++)
			{
				node = backward ? QuaneniaSoftware.Windows.Input.KeyboardNavigationHelper.GetPreviousTabStop(node) : QuaneniaSoftware.Windows.Input.KeyboardNavigationHelper.GetNextTabStop(node);
				if (node == null || node == element || !DependencyObjectExtensions.IsDescendant(container, node))
					return null;
				if (!DependencyObjectExtensions.IsDescendant(element, node))
					return node;
			}
			return null;
		}

		/// <summary>Returns the visual parent of the object or, where it has none and <paramref name="useLogicalParent"/> is set, its logical parent.</summary>
		public static DependencyObject GetVisualParent(DependencyObject obj, bool useLogicalParent)
		{
			if (obj == null)
				return null;
			DependencyObject parent = obj.IsVisual() ? global::System.Windows.Media.VisualTreeHelper.GetParent(obj) : null;
			if (parent == null && useLogicalParent)
				parent = LogicalTreeHelper.GetParent(obj);
			return parent;
		}

		/// <summary>Invalidates the measure of the element and of each visual ancestor up to and including the first of type <typeparamref name="T"/>.</summary>
		public static void InvalidateMeasureForVisualAncestorPath<T>(this DependencyObject obj) where T : class
		{
			for (var node = obj; node != null; node = GetVisualParent(node, false))
			{
				(node as UIElement)?.InvalidateMeasure();
				if (node is T)
					break;
			}
		}

		/// <summary>Returns whether the mouse of the event is over the element.</summary>
		public static bool IsMouseOver(UIElement element, System.Windows.Input.MouseEventArgs e) => element != null && element.IsMouseOverElement(e);

		/// <summary>Returns whether the element's focus scope is the window's main focus scope.</summary>
		public static bool IsInMainFocusScope(DependencyObject obj) => DependencyObjectExtensions.IsInMainFocusScope(obj);

		/// <summary>Returns whether <paramref name="descendant"/> is the element or lies below it.</summary>
		public static bool IsDescendant(DependencyObject obj, DependencyObject descendant) => DependencyObjectExtensions.IsDescendant(obj, descendant);
}
}
