using System;
using System.Collections;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
	
	/// <summary>
	/// Defines layout characteristics for a <see cref="RibbonGroup"/> user interface variation.
	/// </summary>
	public class GroupVariant
	{

		/// <summary>
		/// Implements a priority comparer for two <c>GroupVariant</c> instances.
		/// </summary>
		internal class PriorityComparer : IComparer
		{
			/// <summary>
			/// Compares the priorities of two <see cref="GroupVariant"/> objects and returns a value indicating whether one is less than, equal to, or greater than the other.
			/// </summary>
			/// <param name="x">The first object to compare.</param>
			/// <param name="y">The second object to compare.</param>
			/// <returns>A signed integer that indicates the relative values of <c>x</c> and <c>y</c>, as shown in the following table: Less than 0; <c>x</c> is less than <c>y</c>. Zero; <c>x</c> equals <c>y</c>. Greater than zero; <c>x</c> is greater than <c>y</c>.</returns>
			public int Compare(object x, object y) {
				// Both arguments are cast without checks, so each must be a non-null GroupVariant
				// or the cast throws. Lower priority values sort first. Equal priorities compare
				// as zero, and an unstable sort may reorder them.
				return ((GroupVariant)x).priority.CompareTo(((GroupVariant)y).priority);
			}
		}

		private int priority;
		/// <summary>
		/// The parameterless constructor leaves a variant Large with priority 0.
		/// </summary>
		private VariantSize size = VariantSize.Large;
		/// <summary>
		/// The step count starts at 1, and the setter applies no range check.
		/// </summary>
		private int stepCount = 1;

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupVariant"/> class.
		/// </summary>
		public GroupVariant() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupVariant"/> class.
		/// </summary>
		/// <param name="priority">The priority of the <c>GroupVariant</c>.</param>
		/// <param name="size">The size of the <c>GroupVariant</c>.</param>
		public GroupVariant(int priority, VariantSize size) : this() {
			this.priority = priority;
			this.size = size;
		}

		/// <summary>
		/// Gets or sets the step count of the <c>GroupVariant</c>.
		/// </summary>
		/// <value>An integer value.</value>
		internal int StepCount {
			get {
				return stepCount;
			}
			set {
				stepCount = value;
			}
		}

		/// <summary>
		/// Gets or sets the priority of the <c>GroupVariant</c>.
		/// </summary>
		/// <value>An integer value.</value>
		public int Priority {
			get { return priority; }
			set { priority = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="VariantSize"/> property of the <c>GroupVariant</c>.
		/// </summary>
		/// <value>A <see cref="VariantSize"/> enumeration value.</value>
		public VariantSize Size {
			get { return size; }
			set { size = value; }
		}
	}
}
