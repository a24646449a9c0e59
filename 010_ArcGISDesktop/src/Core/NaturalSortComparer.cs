/*
 * Sorts strings in natural order by splitting each one into digit runs and text between them, then
 * comparing the pieces pairwise. Digit runs compare as integers and text compares
 * case-insensitively. Split results are cached per string until Dispose clears and drops the
 * cache, so Compare must not run after Dispose. Descending order negates every result.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Core
{
	public class NaturalSortComparer<T> : IComparer<string>, IDisposable
	{
		private bool _isAscending;
		private Dictionary<string, string[]> _tables = new Dictionary<string, string[]>();

		public NaturalSortComparer(bool inAscendingOrder = true)
		{
			_isAscending = inAscendingOrder;
		}

		public int Compare(string x, string y)
		{
			if (x == y)
			{
				return 0;
			}

			string[] xPart;
			if (!_tables.TryGetValue(x, out xPart))
			{
				// The capturing group keeps the digits, so "file10b" gives ["file","10","b"] and
				// digit runs line up at matching indices.
				xPart = Regex.Split(x, "([0-9]+)");
				_tables.Add(x, xPart);
			}

			string[] yPart;
			if (!_tables.TryGetValue(y, out yPart))
			{
				yPart = Regex.Split(y, "([0-9]+)");
				_tables.Add(y, yPart);
			}

			int returnVal;

			for (int i = 0; i < xPart.Length && i < yPart.Length; i++)
			{
				if (xPart[i].ToUpperInvariant() != yPart[i].ToUpperInvariant())
				{
					returnVal = PartCompare(xPart[i].ToUpperInvariant(), yPart[i].ToUpperInvariant());
					return _isAscending ? returnVal : returnVal * -1;
				}
			}

			// All shared pieces are equal, so the string with fewer pieces sorts first.
			if (yPart.Length > xPart.Length)
			{
				returnVal = -1;
			}
			else if (xPart.Length > yPart.Length)
			{
				returnVal = 1;
			}
			else
			{
				returnVal = 0;
			}

			return _isAscending ? returnVal : returnVal * -1;
		}

		int IComparer<string>.Compare(string x, string y)
		{
			return Compare(x, y);
		}

		private static int PartCompare(string left, string right)
		{
			// Pieces that are not plain integers, such as text or runs too long for int, fall back
			// to string comparison.
			if (!int.TryParse(left, out var x))
			{
				return left.CompareTo(right);
			}

			if (!int.TryParse(right, out var y))
			{
				return left.CompareTo(right);
			}

			var compare = x.CompareTo(y);

			if (compare == 0) // same numbers
			{
				// sort zero prefixed items first
				if (left.StartsWith("0") && right.StartsWith("0"))
					return right.Length.CompareTo(left.Length);
				if (left.StartsWith("0"))
					return -1;
				if (right.StartsWith("0"))
					return 1;
			}

			return compare;
		}

		public void Dispose()
		{
			_tables.Clear();
			_tables = null;
		}
	}
}
