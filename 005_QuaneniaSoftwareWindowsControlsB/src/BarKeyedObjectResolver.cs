using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>Finds bar controls by the key set on them with <see cref="BarControlService.KeyProperty"/>.</summary>
	public static class BarKeyedObjectResolver {

		/// <summary>Returns the element under the root (through its logical and visual children) whose key is <paramref name="key"/>, or <see langword="null"/>.</summary>
		public static object Find(DependencyObject root, string key) {
			if ((root == null) || string.IsNullOrEmpty(key))
				return null;

			var visited = new HashSet<DependencyObject>();
			var queue = new Queue<DependencyObject>();
			queue.Enqueue(root);
			while (queue.Count > 0) {
				var node = queue.Dequeue();
				if (!visited.Add(node))
					continue;
				if (BarControlService.GetKey(node) == key)
					return node;

				foreach (var child in LogicalTreeHelper.GetChildren(node))
					if (child is DependencyObject childObject)
						queue.Enqueue(childObject);
				if (node is Visual || node is System.Windows.Media.Media3D.Visual3D) {
					var count = VisualTreeHelper.GetChildrenCount(node);
					for (int index = 0; index < count; index++)
						queue.Enqueue(VisualTreeHelper.GetChild(node, index));
				}
			}
			return null;
		}

		/// <summary>Returns the key of an item: the key of an element; a data item has none.</summary>
		public static string GetObjectKey(object item) => (item is DependencyObject obj) ? BarControlService.GetKey(obj) : null;
	}
}
