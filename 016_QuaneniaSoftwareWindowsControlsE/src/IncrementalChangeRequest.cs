namespace QuaneniaSoftware.Windows.Controls.Editors
{
	/// <summary>The kind of step an incremental change takes.</summary>
	public enum IncrementalChangeRequestKind
	{
		/// <summary>One small step down.</summary>
		Decrease,
		/// <summary>One small step up.</summary>
		Increase,
		/// <summary>One large step down.</summary>
		MultipleDecrease,
		/// <summary>One large step up.</summary>
		MultipleIncrease,
		/// <summary>The same as <see cref="Decrease"/>.</summary>
		Decrement = Decrease,
		/// <summary>The same as <see cref="Increase"/>.</summary>
		Increment = Increase,
		/// <summary>The same as <see cref="MultipleDecrease"/>.</summary>
		LargeDecrement = MultipleDecrease,
		/// <summary>The same as <see cref="MultipleIncrease"/>.</summary>
		LargeIncrement = MultipleIncrease,
	}

	/// <summary>
	/// What happens when a value is stepped past its bound. <see cref="None"/> stops at the bound
	/// (the other names that mean the same are kept for the callers that use them);
	/// <see cref="SimpleWrap"/> goes round to the other bound within the same field; <see cref="Wrap"/>
	/// goes round and, for values made of fields such as dates, carries into the next field.
	/// </summary>
	public enum SpinWrapping
	{
		/// <summary>The value stops at its bound.</summary>
		None = 0,
		/// <summary>The same as <see cref="None"/>.</summary>
		Default = None,
		/// <summary>The same as <see cref="None"/>.</summary>
		Disabled = None,
		/// <summary>The same as <see cref="None"/>.</summary>
		Clamp = None,
		/// <summary>The same as <see cref="None"/>: the value keeps spinning against its bound.</summary>
		Continuous = None,
		/// <summary>The value goes round to the other bound, within its own field.</summary>
		SimpleWrap = 1,
		/// <summary>The value goes round to the other bound, carrying into the next field.</summary>
		Wrap = 2,
	}

	/// <summary>
	/// A request to step a value: the value itself (changed in place by the part that applies the
	/// request), its bounds, its step sizes and what happens at a bound.
	/// </summary>
	/// <typeparam name="T">The type of the value.</typeparam>
	public class IncrementalChangeRequest<T>
	{
		/// <summary>Initializes a new request of the kind for the value.</summary>
		public IncrementalChangeRequest(IncrementalChangeRequestKind kind, T value)
		{
			this.Kind = kind;
			this.Value = value;
		}

		/// <summary>Gets the kind of step.</summary>
		public IncrementalChangeRequestKind Kind { get; }

		/// <summary>Gets or sets the size of a large step; a default value lets the part choose.</summary>
		public T LargeChange { get; set; }

		/// <summary>Gets or sets the upper bound; a default value means the type's own bound.</summary>
		public T Maximum { get; set; }

		/// <summary>Gets or sets the lower bound; a default value means the type's own bound.</summary>
		public T Minimum { get; set; }

		/// <summary>Gets or sets the number of decimal places a stepped floating point value is rounded to.</summary>
		public int? RoundingDecimalPlace { get; set; }

		/// <summary>Gets or sets the size of a small step; a default value lets the part choose.</summary>
		public T SmallChange { get; set; }

		/// <summary>Gets or sets what happens when the value is stepped past a bound.</summary>
		public SpinWrapping SpinWrapping { get; set; }

		/// <summary>Gets or sets the value; the part applying the request sets the stepped value.</summary>
		public T Value { get; set; }
	}

	/// <summary>The view of a month calendar: what one cell stands for.</summary>
	public enum MonthCalendarViewMode
	{
		/// <summary>Cells are days of a month.</summary>
		Month,
		/// <summary>Cells are months of a year.</summary>
		Year,
		/// <summary>Cells are years of a decade.</summary>
		Decade,
		/// <summary>Cells are decades of a century.</summary>
		Century,
	}

	/// <summary>Days of the week; values may be combined.</summary>
	[System.Flags]
	public enum DaysOfWeek
	{
		/// <summary>No day.</summary>
		None = 0x00,
		/// <summary>Sunday.</summary>
		Sunday = 0x01,
		/// <summary>Monday.</summary>
		Monday = 0x02,
		/// <summary>Tuesday.</summary>
		Tuesday = 0x04,
		/// <summary>Wednesday.</summary>
		Wednesday = 0x08,
		/// <summary>Thursday.</summary>
		Thursday = 0x10,
		/// <summary>Friday.</summary>
		Friday = 0x20,
		/// <summary>Saturday.</summary>
		Saturday = 0x40,
	}
}
