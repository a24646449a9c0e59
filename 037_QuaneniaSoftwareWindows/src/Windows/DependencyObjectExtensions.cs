using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace QuaneniaSoftware.Windows
{
	/// <summary>
	/// Extension methods over the visual and logical trees, focus scopes and bindings.
	/// </summary>
	public static class DependencyObjectExtensions
	{
		/// <summary>Binds <paramref name="targetProperty"/> of the target to <paramref name="sourceProperty"/> of <paramref name="source"/>.</summary>
		public static BindingExpressionBase BindToProperty(this DependencyObject target, DependencyProperty targetProperty, object source, DependencyProperty sourceProperty, BindingMode mode)
		{
			if (target == null)
				throw new ArgumentNullException(nameof(target));
			var binding = new Binding { Source = source, Path = new PropertyPath(sourceProperty), Mode = mode };
			return BindingOperations.SetBinding(target, targetProperty, binding);
		}

		/// <summary>Binds <paramref name="targetProperty"/> of the target one way to <paramref name="sourceProperty"/> of <paramref name="source"/>.</summary>
		public static BindingExpressionBase BindToProperty(this DependencyObject target, DependencyProperty targetProperty, object source, DependencyProperty sourceProperty)
			=> BindToProperty(target, targetProperty, source, sourceProperty, BindingMode.OneWay);

		/// <summary>Binds <paramref name="targetProperty"/> of the target one way to the property at <paramref name="sourcePath"/> of <paramref name="source"/>.</summary>
		public static BindingExpressionBase BindToProperty(this DependencyObject target, DependencyProperty targetProperty, object source, string sourcePath)
			=> BindToProperty(target, targetProperty, source, sourcePath, BindingMode.OneWay);

		/// <summary>Binds <paramref name="targetProperty"/> of the target to the property at <paramref name="sourcePath"/> of <paramref name="source"/>.</summary>
		public static BindingExpressionBase BindToProperty(this DependencyObject target, DependencyProperty targetProperty, object source, string sourcePath, BindingMode mode)
		{
			if (target == null)
				throw new ArgumentNullException(nameof(target));
			var binding = new Binding(sourcePath) { Source = source, Mode = mode };
			return BindingOperations.SetBinding(target, targetProperty, binding);
		}

		/// <summary>Binds <paramref name="targetProperty"/> of the target to the property at <paramref name="sourcePath"/> of <paramref name="source"/> through a converter.</summary>
		public static BindingExpressionBase BindToProperty(this DependencyObject target, DependencyProperty targetProperty, object source, string sourcePath, BindingMode mode, IValueConverter converter, object converterParameter = null)
		{
			if (target == null)
				throw new ArgumentNullException(nameof(target));
			var binding = new Binding(sourcePath) { Source = source, Mode = mode, Converter = converter, ConverterParameter = converterParameter };
			return BindingOperations.SetBinding(target, targetProperty, binding);
		}

		/// <summary>Binds <paramref name="targetProperty"/> of the target to <paramref name="sourceProperty"/> of <paramref name="source"/> through a converter.</summary>
		public static BindingExpressionBase BindToProperty(this DependencyObject target, DependencyProperty targetProperty, object source, DependencyProperty sourceProperty, BindingMode mode, IValueConverter converter, object converterParameter)
		{
			if (target == null)
				throw new ArgumentNullException(nameof(target));
			var binding = new Binding { Source = source, Path = new PropertyPath(sourceProperty), Mode = mode, Converter = converter, ConverterParameter = converterParameter };
			return BindingOperations.SetBinding(target, targetProperty, binding);
		}

		/// <summary>Returns whether the mouse position of <paramref name="e"/> is within the bounds of the element.</summary>
		public static bool IsMouseOverElement(this UIElement element, MouseEventArgs e)
		{
			if (element == null || e == null)
				return false;
			var position = e.GetPosition(element);
			return position.X >= 0 && position.Y >= 0 && position.X < element.RenderSize.Width && position.Y < element.RenderSize.Height;
		}

		/// <summary>Returns a one-way binding to <paramref name="property"/> of the source.</summary>
		public static Binding CreateBinding(this DependencyObject source, DependencyProperty property)
		{
			return new Binding { Source = source, Path = new PropertyPath(property), Mode = BindingMode.OneWay };
		}

		/// <summary>Returns the nearest ancestor of type <typeparamref name="T"/>, following the visual tree and then the logical tree; <c>null</c> if none.</summary>
		public static T GetAncestor<T>(this DependencyObject obj) where T : class
		{
			for (var node = GetParent(obj); node != null; node = GetParent(node))
			{
				if (node is T match)
					return match;
			}
			return null;
		}

		/// <summary>Returns the nearest ancestor of type <paramref name="type"/> or a type derived from it; <c>null</c> if none.</summary>
		public static DependencyObject GetAncestor(this DependencyObject obj, Type type)
		{
			for (var node = GetParent(obj); node != null; node = GetParent(node))
			{
				if (type.IsInstanceOfType(node))
					return node;
			}
			return null;
		}

		/// <summary>
		/// Animates the named double property of the element to <paramref name="toValue"/> over
		/// <paramref name="durationSeconds"/>; a duration of 0 sets the value at once.
		/// </summary>
		public static void AnimateDoubleProperty(this FrameworkElement element, string propertyPath, double toValue, double durationSeconds, double beginTimeSeconds, System.Windows.Media.Animation.IEasingFunction easingFunction, double? fromValue)
		{
			if (element == null)
				throw new ArgumentNullException(nameof(element));
			var animation = new System.Windows.Media.Animation.DoubleAnimation(toValue, new Duration(TimeSpan.FromSeconds(durationSeconds))) { BeginTime = TimeSpan.FromSeconds(beginTimeSeconds), EasingFunction = easingFunction, From = fromValue };
			System.Windows.Media.Animation.Storyboard.SetTarget(animation, element);
			System.Windows.Media.Animation.Storyboard.SetTargetProperty(animation, new PropertyPath(propertyPath));
			var storyboard = new System.Windows.Media.Animation.Storyboard();
			storyboard.Children.Add(animation);
			storyboard.Begin();
		}

		/// <summary>Animates the named double property.</summary>
		public static void AnimateDoubleProperty(this FrameworkElement element, string propertyName, double toValue, double durationSeconds)
		{
			if (element == null)
				throw new ArgumentNullException(nameof(element));
			var property = DependencyPropertyDescriptor.FromName(propertyName, element.GetType(), element.GetType())?.DependencyProperty;
			if (property == null)
				throw new ArgumentException($"The element has no dependency property named '{propertyName}'.", nameof(propertyName));

			if (durationSeconds <= 0)
			{
				element.BeginAnimation(property, null);
				element.SetValue(property, toValue);
				return;
			}

			var animation = new System.Windows.Media.Animation.DoubleAnimation(toValue, new Duration(TimeSpan.FromSeconds(durationSeconds)))
			{
				EasingFunction = new System.Windows.Media.Animation.QuadraticEase { EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut },
			};
			element.BeginAnimation(property, animation);
		}

		/// <summary>Returns the first visual descendant of type <typeparamref name="T"/>, breadth first; <c>null</c> if none.</summary>
		public static T FindVisualChild<T>(this DependencyObject obj) where T : DependencyObject => GetDescendant<T>(obj, 0);

		/// <summary>Returns the first visual descendant of type <typeparamref name="T"/> named <paramref name="name"/>, breadth first; <c>null</c> if none.</summary>
		public static T FindVisualChild<T>(this DependencyObject obj, string name) where T : FrameworkElement
		{
			for (int index = 0; ; index++)
			{
				var child = GetDescendant<T>(obj, index);
				if (child == null || child.Name == name)
					return child;
			}
		}

		/// <summary>Returns the popup that hosts the element, if it is in one.</summary>
		public static Popup GetAncestorPopup(this DependencyObject obj)
		{
			for (var node = obj; node != null; node = GetParent(node))
			{
				if (node is Popup popup)
					return popup;
				if (node is FrameworkElement element && element.Parent is Popup parentPopup)
					return parentPopup;
			}
			return null;
		}

		/// <summary>
		/// Returns the visual descendant of type <typeparamref name="T"/> at <paramref name="index"/>
		/// in breadth-first order (0 is the nearest); <c>null</c> if there are fewer.
		/// </summary>
		public static T GetDescendant<T>(this DependencyObject obj, int index) where T : DependencyObject
		{
			if (obj == null)
				return null;

			var queue = new System.Collections.Generic.Queue<DependencyObject>();
			queue.Enqueue(obj);
			var found = 0;
			while (queue.Count > 0)
			{
				var node = queue.Dequeue();
				if (!IsVisual(node))
					continue;
				var count = VisualTreeHelper.GetChildrenCount(node);
				for (int i = 0; i < count; i++)
				{
					var child = VisualTreeHelper.GetChild(node, i);
					if (child is T match && found++ == index)
						return match;
					queue.Enqueue(child);
				}
			}
			return null;
		}

		/// <summary>Returns the first focusable element below the element, depth first; <c>null</c> if none.</summary>
		public static UIElement GetFirstFocusableDescendant(this DependencyObject obj)
		{
			if (obj == null || !IsVisual(obj))
				return null;
			var count = VisualTreeHelper.GetChildrenCount(obj);
			for (int i = 0; i < count; i++)
			{
				var child = VisualTreeHelper.GetChild(obj, i);
				if (child is UIElement element && element.Focusable && element.IsVisible && element.IsEnabled)
					return element;
				var descendant = GetFirstFocusableDescendant(child);
				if (descendant != null)
					return descendant;
			}
			return null;
		}

		/// <summary>Returns whether <paramref name="descendant"/> is the element or lies below it in the visual or logical tree.</summary>
		public static bool IsDescendant(this DependencyObject obj, DependencyObject descendant)
		{
			if (obj == null)
				return false;
			for (var node = descendant; node != null; node = GetParent(node))
			{
				if (node == obj)
					return true;
			}
			return false;
		}

		/// <summary>Returns whether the element's focus scope is the window's main focus scope.</summary>
		public static bool IsInMainFocusScope(this DependencyObject obj)
		{
			if (obj == null)
				return false;
			var scope = FocusManager.GetFocusScope(obj);
			return scope == null || VisualTreeHelper.GetParent(scope) == null;
		}

		/// <summary>Moves keyboard focus into the element: to its first focusable descendant, else to the element; returns whether focus moved.</summary>
		public static bool FocusWithin(this UIElement element)
		{
			if (element == null)
				return false;
			if (element.IsKeyboardFocusWithin)
				return true;
			var target = element.GetFirstFocusableDescendant();
			return (target != null && target.Focus()) || element.Focus();
		}

		/// <summary>Returns the DPI scale of the visual as a multiplier of 96 DPI in each direction.</summary>
		public static Point GetVisualDpiMultiplier(this Visual visual) => QuaneniaSoftware.Windows.Interop.NativeMethods.GetVisualDpiMultiplier(visual);

		/// <summary>Invalidates the measure of every element made by the same template as this one, and of the element itself.</summary>
		public static void InvalidateMeasureForAllVisualsInSameTemplate(this FrameworkElement element)
		{
			if (element == null)
				return;
			element.InvalidateMeasure();
			if (element.TemplatedParent is FrameworkElement templatedParent)
			{
				foreach (var item in QuaneniaSoftware.Windows.Media.VisualTreeHelperExtended.GetAllDescendants<FrameworkElement>(templatedParent))
				{
					if (item.TemplatedParent == templatedParent)
						item.InvalidateMeasure();
				}
			}
		}

		/// <summary>Returns whether the object is part of a visual tree (a <see cref="Visual"/> or <see cref="Visual3D"/>).</summary>
		public static bool IsVisual(this DependencyObject obj) => obj is Visual || obj is Visual3D;

		private static DependencyObject GetParent(DependencyObject node)
		{
			if (node == null)
				return null;
			if (IsVisual(node))
			{
				var parent = VisualTreeHelper.GetParent(node);
				if (parent != null)
					return parent;
			}
			if (node is FrameworkElement element && element.Parent == null && element.TemplatedParent != null)
				return element.TemplatedParent;
			return LogicalTreeHelper.GetParent(node);
		}
	}
}
