/*
 * Orders product-tree nodes for a sorted view. Series come before products, and products sort by
 * name in the current culture. Among series, the DEFAULT series goes last and the rest sort by
 * name. Inputs that are not tree nodes compare equal.
 */
using ArcGIS.Desktop.Internal.Maritime.Controls;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Maritime.Controls {
	internal class PMTreeNodesComparer : IComparer {
		public int Compare(object x, object y) {
			IPMTreeNode xNode = x as IPMTreeNode;
			IPMTreeNode yNode = y as IPMTreeNode;
			if (xNode == null || yNode == null) {
				return 0;
			}

			// false sorts before true, so every series precedes every product.
			int result = xNode.IsProductNode.CompareTo(yNode.IsProductNode);
			if (result != 0) {
				return result;
			}

			var comparer = StringComparer.FromComparison(StringComparison.CurrentCulture);

			// Case both are products
			if (xNode.IsProductNode && yNode.IsProductNode) {
				string x1 = ((S57ProductNodeVM) xNode).Name;
				string y1 = ((S57ProductNodeVM) yNode).Name;
				return comparer.Compare(x1, y1);
			}

			S57SeriesVM xSeries = (S57SeriesVM) xNode;
			S57SeriesVM ySeries = (S57SeriesVM) yNode;

			if (xSeries.IsDefaultSeries) {
				// If x is DEFAULT, place it after y
				return 1;
			}

			if (ySeries.IsDefaultSeries) {
				// If y is DEFAULT, place x before y
				return -1;
			}

			return comparer.Compare(xSeries.Name, ySeries.Name);
		}
	}
}
