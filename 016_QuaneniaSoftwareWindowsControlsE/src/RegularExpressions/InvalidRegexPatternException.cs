using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	/// <summary>
	/// The exception that is thrown when a <see cref="System.Text.RegularExpressions.Regex"/> experiences an error while attempting to parse an invalid regular expression.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Design", "CA1064:ExceptionsShouldBePublic")]
	internal class InvalidRegexPatternException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidRegexPatternException"/> class.
		/// </summary>
		public InvalidRegexPatternException()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidRegexPatternException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public InvalidRegexPatternException(string message) : base(message)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidRegexPatternException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		public InvalidRegexPatternException(string message, Exception innerException) : base(message, innerException)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidRegexPatternException"/> class with serialized data.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param>
		protected InvalidRegexPatternException(SerializationInfo info, StreamingContext context) : base(info, context)
		{ }
	}
}
