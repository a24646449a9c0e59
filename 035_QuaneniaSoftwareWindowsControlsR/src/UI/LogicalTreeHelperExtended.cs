using System.Collections;
using System.Collections.Generic;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.UI {

	/// <summary>
	/// Helpers for the logical children of controls.
	/// </summary>
	public static class LogicalTreeHelperExtended {

		/// <summary>Returns the children of an enumerator followed by one more child, if that child is not <c>null</c>.</summary>
		public static IEnumerator Merge(IEnumerator children, object child) {
			var list = new List<object>();
			if (children != null) {
				while (children.MoveNext())
					list.Add(children.Current);
			}
			if ((child != null) && !list.Contains(child))
				list.Add(child);
			return list.GetEnumerator();
		}
	}
}
