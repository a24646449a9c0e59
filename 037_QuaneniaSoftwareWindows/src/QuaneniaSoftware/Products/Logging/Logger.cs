using System;
using System.Diagnostics;

namespace QuaneniaSoftware.Products.Logging
{
	/// <summary>
	/// A generic logger utilized to log various messages.
	/// </summary>
	public abstract class Logger
	{
		/// <summary>
		/// Begins a logical operation scope.
		/// </summary>
		/// <returns>An IDisposable that ends the logical operation scope on dispose.</returns>
		public IDisposable BeginScope()
		{
			// The parameterless scope passes a null message and no args, so implementations must
			// accept a null message.
			return this.BeginScope(null, Array.Empty<object>());
		}

		/// <summary>
		/// Begins a logical operation scope.
		/// </summary>
		/// <param name="message">The format string which specifies how the scope message should be formatted. This format can be structured.</param>
		/// <param name="args">An array of required format string arguments.</param>
		/// <returns>An IDisposable that ends the logical operation scope on dispose.</returns>
		public abstract IDisposable BeginScope(string message, params object[] args);

		/// <summary>
		/// Returns a Boolean value indicating if the specified log level is enabled.
		/// </summary>
		/// <param name="logLevel">A <see cref="LogLevel"/> to filter the message(s) at.</param>
		/// <returns><c>true</c> if the specified log level is enabled; otherwise, <c>false</c>.</returns>
		public abstract bool IsEnabled(LogLevel logLevel);

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="logLevel">A <see cref="LogLevel"/> to filter the message(s) at.</param>
		/// <param name="messageFactory">A <see cref="Func{String}"/> method that generates a log message.</param>
		/// <param name="exception">An optional exception instance to accompany the message.</param>
		public abstract void Log(LogLevel logLevel, Func<string> messageFactory, Exception exception);

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="logLevel">A <see cref="LogLevel"/> to filter the message(s) at.</param>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		public void Log(LogLevel logLevel, string message, params object[] args)
		{
			// The named argument binds null to the exception parameter, so the call reaches the
			// overload that defers formatting.
			this.Log(logLevel, exception: null, message, args);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="logLevel">A <see cref="LogLevel"/> to filter the message(s) at.</param>
		/// <param name="exception">An optional exception instance to accompany the message.</param>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		public virtual void Log(LogLevel logLevel, Exception exception, string message, params object[] args)
		{
			// Formatting is wrapped in a lambda so it runs only if the abstract Log invokes the
			// factory. FormatStringWithNullTextReplacement writes "<null>" into args in place, so
			// the caller's array is changed.
			this.Log(logLevel, () => LogMessage.FormatStringWithNullTextReplacement(message, args), exception);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="logLevel">A <see cref="LogLevel"/> to filter the message(s) at.</param>
		/// <param name="messageFactory">A <see cref="Func{String}"/> method that generates a log message.</param>
		public void Log(LogLevel logLevel, Func<string> messageFactory)
		{
			// Factory-based entries carry no exception.
			this.Log(logLevel, messageFactory, null);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="exception">An optional exception instance to accompany the message.</param>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		public void LogCritical(Exception exception, string message, params object[] args)
		{
			// All LogCritical overloads use the same paths as Log, so filtering is left to
			// IsEnabled in the derived logger.
			this.Log(LogLevel.Critical, exception, message, args);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		public void LogCritical(string message, params object[] args)
		{
			this.Log(LogLevel.Critical, message, args);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="messageFactory">A <see cref="Func{String}"/> method that generates a log message.</param>
		public void LogCritical(Func<string> messageFactory)
		{
			this.Log(LogLevel.Critical, messageFactory);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="exception">An optional exception instance to accompany the message.</param>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		[Conditional("DEBUG")]
		public void LogDebug(Exception exception, string message, params object[] args)
		{
			// With Conditional("DEBUG"), calls to the LogDebug overloads, including evaluation of
			// their arguments, are removed from callers compiled without DEBUG.
			this.Log(LogLevel.Debug, exception, message, args);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		[Conditional("DEBUG")]
		public void LogDebug(string message, params object[] args)
		{
			this.Log(LogLevel.Debug, message, args);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="messageFactory">A <see cref="Func{String}"/> method that generates a log message.</param>
		[Conditional("DEBUG")]
		public void LogDebug(Func<string> messageFactory)
		{
			// In a DEBUG build, the factory is still invoked only if the level is enabled.
			this.Log(LogLevel.Debug, messageFactory);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="exception">An optional exception instance to accompany the message.</param>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		public void LogError(Exception exception, string message, params object[] args)
		{
			this.Log(LogLevel.Error, exception, message, args);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		public void LogError(string message, params object[] args)
		{
			this.Log(LogLevel.Error, message, args);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="messageFactory">A <see cref="Func{String}"/> method that generates a log message.</param>
		public void LogError(Func<string> messageFactory)
		{
			this.Log(LogLevel.Error, messageFactory);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="exception">An optional exception instance to accompany the message.</param>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		public void LogInformation(Exception exception, string message, params object[] args)
		{
			this.Log(LogLevel.Information, exception, message, args);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		public void LogInformation(string message, params object[] args)
		{
			this.Log(LogLevel.Information, message, args);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="messageFactory">A <see cref="Func{String}"/> method that generates a log message.</param>
		public void LogInformation(Func<string> messageFactory)
		{
			this.Log(LogLevel.Information, messageFactory);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="exception">An optional exception instance to accompany the message.</param>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		[Conditional("DEBUG")]
		public void LogTrace(Exception exception, string message, params object[] args)
		{
			// The LogTrace overloads are Conditional("DEBUG") as well, so trace calls vanish from
			// builds without DEBUG.
			this.Log(LogLevel.Trace, exception, message, args);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		[Conditional("DEBUG")]
		public void LogTrace(string message, params object[] args)
		{
			this.Log(LogLevel.Trace, message, args);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="messageFactory">A <see cref="Func{String}"/> method that generates a log message.</param>
		[Conditional("DEBUG")]
		public void LogTrace(Func<string> messageFactory)
		{
			this.Log(LogLevel.Trace, messageFactory);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="exception">An optional exception instance to accompany the message.</param>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		public void LogWarning(Exception exception, string message, params object[] args)
		{
			this.Log(LogLevel.Warning, exception, message, args);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="message">A string of text containing placeholders for string formatting.</param>
		/// <param name="args">An array of required format string arguments.</param>
		public void LogWarning(string message, params object[] args)
		{
			this.Log(LogLevel.Warning, message, args);
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="messageFactory">A <see cref="Func{String}"/> method that generates a log message.</param>
		public void LogWarning(Func<string> messageFactory)
		{
			this.Log(LogLevel.Warning, messageFactory);
		}
	}
}
