namespace QuaneniaSoftware.Products.Logging
{
	/// <summary>
	/// Specifies the severity of a log entry, lowest first.
	/// </summary>
	public enum LogLevel
	{
		/// <summary>Detailed tracing.</summary>
		Trace,
		/// <summary>Debugging information.</summary>
		Debug,
		/// <summary>General information.</summary>
		Information,
		/// <summary>A warning.</summary>
		Warning,
		/// <summary>An error.</summary>
		Error,
		/// <summary>A critical failure.</summary>
		Critical,
	}

	/// <summary>
	/// Specifies how a list of named values is laid out in a log message.
	/// </summary>
	public enum ValueListStyle
	{
		/// <summary>Single line for short lists, multiple lines for long ones.</summary>
		Automatic,
		/// <summary>All values on one line.</summary>
		SingleLine,
		/// <summary>One value a line.</summary>
		MultiLine,
	}
}
