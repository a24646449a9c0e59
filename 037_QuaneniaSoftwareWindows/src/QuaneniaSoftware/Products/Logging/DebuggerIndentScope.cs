using System;
using System.Threading;

namespace QuaneniaSoftware.Products.Logging
{
	/// <summary>
	/// Represents a "scope" of indenting for a <see cref="DebuggerLogger"/> instance.
	/// </summary>
	public class DebuggerIndentScope : IDisposable
	{
		/// <summary>
		/// One counter is shared by every logger on every thread. Interlocked keeps concurrent
		/// increments and decrements from being lost.
		/// </summary>
		private static int indentLevel;

		/// <summary>
		/// Initializes a new instance of the <see cref="DebuggerIndentScope"/> class.
		/// </summary>
		public DebuggerIndentScope()
		{
			Interlocked.Increment(ref indentLevel);
		}

		/// <summary>
		/// Every scope must be disposed, typically through using, or the indent never shrinks. This
		/// is an explicit implementation, so Dispose is reachable only through IDisposable.
		/// </summary>
		void IDisposable.Dispose()
		{
			Interlocked.Decrement(ref indentLevel);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Gets the current number of scope levels.
		/// </summary>
		internal static int IndentLevel => indentLevel;
	}
}
