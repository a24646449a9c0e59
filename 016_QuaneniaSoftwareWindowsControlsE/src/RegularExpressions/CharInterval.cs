using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	/// <summary>
	/// Represents an interval of characters.
	/// </summary>
	/// <remarks>
	/// This class is NOT designed to be binary serializable due to security
	/// concerns.
	/// </remarks>
	internal struct CharInterval
	{
		/// <summary>
		/// A mutable struct; copies returned from properties or collections don't see changes made
		/// to the original.
		/// </summary>
		private char start;
		private char end;

		/// <summary>
		/// Initializes a new instance of the <see cref="CharInterval"/> class.
		/// </summary>
		/// <param name="ch">The <see cref="Char"/> to which to initialize the interval.</param>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ch")]
		public CharInterval(char ch) : this(ch, ch)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="CharInterval"/> class.
		/// </summary>
		/// <param name="start">The starting <see cref="Char"/> of the range.</param>
		/// <param name="end">The ending <see cref="Char"/> of the range.</param>
		public CharInterval(char start, char end)
		{
			this.start = start;
			this.end = end;
		}

		/// <summary>
		/// Indicates whether the specified char falls within this interval.
		/// </summary>
		/// <param name="ch">The <see cref="Char"/> to be tested for containment.</param>
		/// <returns>
		/// <c>true</c> if the specified char falls within this interval; otherwise, <c>false</c>.
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ch")]
		public bool Contains(char ch)
		{
			return (this.start <= ch) && (ch <= this.end);
		}

		/// <summary>
		/// Indicates whether the specified interval falls within this interval (inclusive of the starting and ending characters).
		/// </summary>
		/// <param name="interval">The interval to be tested for containment.</param>
		/// <returns>
		/// <c>true</c> if the specified interval falls within this interval; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(CharInterval interval)
		{
			// Containment is inclusive at both ends, so an interval contains itself.
			return (this.start <= interval.start) && (interval.end <= this.end);
		}

		/// <summary>
		/// Gets the number of characters in this interval.
		/// </summary>
		/// <value>The number of characters in this interval.</value>
		public int Count
		{
			// Both ends are inclusive, so a single-char interval has Count 1; if End is set below
			// Start, the result is zero or negative.
			get { return (this.end - this.start + 1); }
		}

		/// <summary>
		/// Gets or sets the ending character of this interval.
		/// </summary>
		/// <value>The ending character of this interval.</value>
		public char End
		{
			get { return this.end; }
			set { this.end = value; }
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj">The object to compare with this instance.</param>
		/// <returns>
		/// 	<c>true</c> if the specified <see cref="Object"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Only a boxed CharInterval can compare equal; a null or any other type returns false.
			if (!(obj is CharInterval))
				return false;
			CharInterval compareTo = (CharInterval)obj;
			return ((this.start == compareTo.start) && (this.end == compareTo.end));
		}

		/// <summary>
		/// Gets a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance.</returns>
		public override int GetHashCode()
		{
			// Equal intervals always have equal hashes, but any interval with start equal to end
			// hashes to zero, so single-char intervals all collide.
			return this.start ^ this.end;
		}

		/// <summary>
		/// Indicates whether this interval intersects with the specified <see cref="CharInterval"/>.
		/// </summary>
		/// <param name="interval">The <see cref="CharInterval"/> to test.</param>
		public bool IntersectsWith(CharInterval interval)
		{
			// Endpoints are inclusive, so intervals that share only one character still intersect;
			// 'a'-'c' and 'c'-'e' return true.
			return (this.End >= interval.Start) && (interval.End >= this.Start);
		}

		/// <summary>
		/// Gets the intersection of this interval with the specified interval.
		/// </summary>
		/// <param name="interval">The <see cref="CharInterval"/> from which to obtain an intersection.</param>
		/// <returns>The range of the intersection.</returns>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="interval"/> does not intersect with this interval.</exception>
		public CharInterval GetIntersection(CharInterval interval)
		{
			// Throw an exception if there is no intersection
			if ((this.End < interval.Start) || (interval.End < this.Start))
				throw new ArgumentOutOfRangeException("interval", QuaneniaSoftware.Products.Editors.SR.GetString(QuaneniaSoftware.Products.Editors.SRName.ExIntervalsDoNotIntersect));
			// Both endpoints are compared as ushort so Max and Min work on code units; for example
			// 'a'-'m' intersected with 'f'-'z' yields 'f'-'m'.
			return new CharInterval((char)Math.Max((ushort)this.Start, (ushort)interval.Start), (char)Math.Min((ushort)this.End, (ushort)interval.End));
		}

		/// <summary>
		/// Gets or sets the starting character of this interval.
		/// </summary>
		/// <value>The starting character of this interval.</value>
		public char Start
		{
			get { return this.start; }
			// Start and End are set independently, and nothing here keeps Start at or below End.
			set { this.start = value; }
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="Object"/>.
		/// </summary>
		/// <returns>A <see cref="String"/> that represents the current <see cref="Object"/>.</returns>
		public override string ToString()
		{
			if (this.start == this.end)
			{
				// A lone special char or '-' is backslash-escaped so it reads as a literal inside
				// a bracket class; for example '-' prints as "\-" rather than forming a range.
				if ((RegexHelper.IsPatternSpecialChar(this.start)) || (this.start == '-'))
					return (String.Format(CultureInfo.InvariantCulture, "\\{0}", this.start));
				else if ((this.start >= 32) && (this.start <= '~'))
					return (start.ToString());
				else
					return (String.Format(CultureInfo.InvariantCulture, "\\u{0:X4}", (int)this.start));
			}
			else
			{
				string result;
				// Each endpoint uses the same three-way escaping as a single char, so 'a' to 'z'
				// prints as "a-z" and '-' to '/' prints as "\--/".
				if ((RegexHelper.IsPatternSpecialChar(this.start)) || (this.start == '-'))
					result = (String.Format(CultureInfo.InvariantCulture, "\\{0}", this.start));
				else if ((this.start >= 32) && (this.start <= '~'))
					result = start.ToString();
				else
					result = (String.Format(CultureInfo.InvariantCulture, "\\u{0:X4}", (int)this.start));
				result += "-";
				if ((RegexHelper.IsPatternSpecialChar(this.end)) || (this.end == '-'))
					result += (String.Format(CultureInfo.InvariantCulture, "\\{0}", this.end));
				else if ((this.end >= 32) && (this.end <= '~'))
					result += end.ToString();
				else
					result += (String.Format(CultureInfo.InvariantCulture, "\\u{0:X4}", (int)this.end));
				return (result);
			}
		}


		/// <summary>
		/// Determines whether one specified <see cref="CharInterval"/> is equal to another specified <see cref="CharInterval"/>.
		/// </summary>
		/// <param name="left">The first object to compare.</param>
		/// <param name="right">The second object to compare.</param>
		/// <returns>
		/// <c>true</c> if <paramref name="left"/> and <paramref name="right"/> are equal; otherwise, <c>false</c>.
		/// </returns>
		public static bool operator==(CharInterval left, CharInterval right)
		{
			return ((left.start == right.start) && (left.end == right.end));
		}

		/// <summary>
		/// Determines whether one specified <see cref="CharInterval"/> is not equal to another specified <see cref="CharInterval"/>.
		/// </summary>
		/// <param name="left">The first object to compare.</param>
		/// <param name="right">The second object to compare.</param>
		/// <returns>
		/// <c>true</c> if <paramref name="left"/> and <paramref name="right"/> are not equal; otherwise, <c>false</c>.
		/// </returns>
		public static bool operator!=(CharInterval left, CharInterval right)
		{
			// Defined through == so the two operators can never disagree.
			return (!(left == right));
		}


	}
}
