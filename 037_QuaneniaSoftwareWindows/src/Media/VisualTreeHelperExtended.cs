using System.Windows;

namespace QuaneniaSoftware.Windows.Media
{
	/// <summary>Static helpers over the visual tree.</summary>
	public static class VisualTreeHelperExtended
	{
		/// <summary>Returns the nearest ancestor of type <typeparamref name="T"/> of <paramref name="obj"/>; <c>null</c> if none.</summary>
		public static T GetAncestor<T>(DependencyObject obj) where T : class => DependencyObjectExtensions.GetAncestor<T>(obj);

		/// <summary>Returns the nearest ancestor of <paramref name="obj"/> of type <paramref name="type"/> or a type derived from it; <c>null</c> if none.</summary>
		public static DependencyObject GetAncestor(DependencyObject obj, System.Type type) => DependencyObjectExtensions.GetAncestor(obj, type);

		/// <summary>Returns the nearest visual descendant of <paramref name="obj"/> of type <paramref name="type"/>, breadth first; <c>null</c> if none.</summary>
		public static DependencyObject GetFirstDescendant(DependencyObject obj, System.Type type)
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
				var count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(node);
				for (int i = 0; i < count; i++)
				{
					var child = System.Windows.Media.VisualTreeHelper.GetChild(node, i);
					if (type.IsInstanceOfType(child))
						return child;
					queue.Enqueue(child);
				}
			}
			return null;
		}
	}
}
