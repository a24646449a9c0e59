using System;

namespace QuaneniaSoftware.Products.Logging
{
	/// <summary>
	/// A <see cref="ILoggerFactory"/> implementation which returns NULL for all operations.
	/// </summary>
	public sealed class LoggerFactory : ILoggerFactory, IDisposable
	{
		/// <summary>
		/// This is the default until DefaultInstance is replaced. Every CreateLogger here returns
		/// null, so callers must handle a null Logger.
		/// </summary>
		private static ILoggerFactory defaultInstance = new LoggerFactory();

		private LoggerFactory() { }

		Logger ILoggerFactory.CreateLogger<TCategory>()
		{
			return null;
		}

		Logger ILoggerFactory.CreateLogger(Type categoryType)
		{
			return null;
		}

		Logger ILoggerFactory.CreateLogger(string categoryName)
		{
			return null;
		}

		/// <summary>
		/// Gets or sets a singleton instance of a <see cref="ILoggerFactory"/>.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
		public static ILoggerFactory DefaultInstance
		{
			get => defaultInstance;

			// Null is rejected, so DefaultInstance is never null.
			set => defaultInstance = value ?? throw new ArgumentNullException(nameof(value));
		}

		/// <summary>
		/// Releases resources used by this <see cref="LoggerFactory"/> instance.
		/// </summary>
		public void Dispose()
		{
			// The factory has no fields to release; Dispose only suppresses finalization.
			GC.SuppressFinalize(this);
		}
	}
}
