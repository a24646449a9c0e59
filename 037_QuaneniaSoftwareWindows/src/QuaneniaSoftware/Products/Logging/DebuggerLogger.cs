using System;

namespace QuaneniaSoftware.Products.Logging
{
	/// <summary>
	/// Represents a debugger implementation of a <see cref="Logger"/>.
	/// </summary>
	public class DebuggerLogger : Logger
	{
		private const int IndentSize = 4;

		private readonly string categoryName;

		/// <summary>
		/// Initializes a new instance of the <see cref="DebuggerLogger"/> class.
		/// </summary>
		/// <param name="categoryName">The name of the category for logged messages.</param>
		public DebuggerLogger(string categoryName)
		{
			this.categoryName = categoryName;
		}

		/// <summary>
		/// Begins a logical operation scope.
		/// </summary>
		/// <param name="messageFormat">The format of the scope message.</param>
		/// <param name="args">An array of the required format items.</param>
		/// <returns>An IDisposable that ends the logical operation scope on dispose.</returns>
		public override IDisposable BeginScope(string messageFormat, params object[] args)
		{
			// The message and args are ignored; a scope only adds one indent level.
			return new DebuggerIndentScope();
		}

		/// <summary>
		/// Writes a line of text to the attached debugger.
		/// </summary>
		/// <param name="logLevel">A <see cref="LogLevel"/> to filter the message(s) at.</param>
		/// <param name="exception">An optional exception instance to accompany the message.</param>
		/// <param name="text">The text to write.</param>
		protected virtual void DebugWriteLine(LogLevel logLevel, Exception exception, string text)
		{
			if (!String.IsNullOrEmpty(text))
			{
				var _categoryName = categoryName;
				// The category is shortened to its last segment only under this prefix. For
				// example, "QuaneniaSoftware.Products.Logging.Foo" becomes "Foo". A trailing dot
				// is excluded because it would leave an empty name. categoryName must be non-null
				// here.
				if (_categoryName.StartsWith("QuaneniaSoftware.") && !_categoryName.EndsWith("."))
					_categoryName = _categoryName.Substring(_categoryName.LastIndexOf('.') + 1);

				// With two open scopes, the indent is 4 × 2 = 8 spaces.
				var indent = new string(' ', IndentSize * DebuggerIndentScope.IndentLevel);
				// The timestamp carries only minutes, seconds and milliseconds, for example
				// "07:42.315".
				text = $"{DateTime.Now:mm:ss.fff} | {GetLogLevelDisplayText(logLevel)} | {_categoryName} :: {indent}{text}";

				if (exception != null)
					text += Environment.NewLine + Environment.NewLine + exception;
			}
		}

		/// <summary>
		/// Returns a displayable string for the specified <see cref="LogLevel"/>.
		/// </summary>
		protected static string GetLogLevelDisplayText(LogLevel logLevel)
		{
			switch (logLevel)
			{
				case LogLevel.Information:
					return "INFO";

				case LogLevel.Warning:
					return "WARN";

				default:
					// Levels without a short form use their uppercased enum name, for example
					// "ERROR".
					return logLevel.ToString().ToUpperInvariant();
			}
		}

		/// <summary>
		/// Returns a Boolean value indicating if the specified log level is enabled.
		/// </summary>
		/// <param name="logLevel">A <see cref="LogLevel"/> to filter the message(s) at.</param>
		/// <returns><c>true</c> if the specified log level is enabled; otherwise, <c>false</c>.</returns>
		public override bool IsEnabled(LogLevel logLevel)
		{
			// Every level is reported disabled, so Log returns before the message factory runs.
			return false;
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="logLevel">A <see cref="LogLevel"/> to filter the message(s) at.</param>
		/// <param name="messageFactory">A <see cref="Func{String}"/> method that generates a log message.</param>
		/// <param name="exception">An optional exception instance to accompany the message.</param>
		public override void Log(LogLevel logLevel, Func<string> messageFactory, Exception exception)
		{
			if (!IsEnabled(logLevel))
				return;

			// The factory runs only after the level check, so building a message costs nothing
			// when the level is off. A null factory yields a null message, which DebugWriteLine
			// leaves unformatted.
			string message = messageFactory?.Invoke();

			this.DebugWriteLine(logLevel, exception, message);
		}
	}
}
