/*
 * A four-sided integer thickness with value equality and a per-side maximum merge. Union of
 * (1,2,0,4) and (3,0,0,1) gives (3,2,0,4).
 */
using System;

namespace dalraRa.ReportingCoreBase
{
	public struct Thick
	{
		/// <summary>
		/// Zero has all four sides set to 0.
		/// </summary>
		public static readonly Thick Zero = new Thick(0);
		
		public Thick(int uniformThick)
			: this(uniformThick, uniformThick, uniformThick, uniformThick)
		{
		}
		
		public Thick(int left, int top, int right, int bottom)
			: this()
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public Int32 Bottom { get; set; }

		public Int32 Left { get; set; }

		public Int32 Right { get; set; }

		public Int32 Top { get; set; }

		public static bool operator ==(Thick x, Thick y)
		{
			return x.Left == y.Left && x.Top == y.Top && x.Right == y.Right && x.Bottom == y.Bottom;
		}

		public static bool operator !=(Thick x, Thick y)
		{
			// Kept as the exact negation of ==, side by side.
			return x.Left != y.Left || x.Top != y.Top || x.Right != y.Right || x.Bottom != y.Bottom;
		}

		public static Thick Union(Thick border1, Thick border2)
		{
			Thick result = new Thick();
			result.Left = Math.Max(border1.Left, border2.Left);
			result.Top = Math.Max(border1.Top, border2.Top);
			result.Right = Math.Max(border1.Right, border2.Right);
			result.Bottom = Math.Max(border1.Bottom, border2.Bottom);
			return result;
		}

		public override int GetHashCode()
		{
			// Each side is folded in after the running value is multiplied, so equal thicknesses
			// give equal hashes. Overflow wraps in the default unchecked context.
			var hashCode = -1134271262;
			hashCode = hashCode * -1521134295 + Left;
			hashCode = hashCode * -1521134295 + Top;
			hashCode = hashCode * -1521134295 + Right;
			hashCode = hashCode * -1521134295 + Bottom;
			return hashCode;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is Thick))
				return false;
			// Only a boxed Thick can be equal. Any other object, including null, gives false.
			return this == (Thick)obj;
		}
	}
}
