using System;

namespace ArcGIS.Core.Arcade
{
	/// <summary>
	/// Exception indicating that an invalid profile variable was supplied to an Arcade evaluation.
	/// </summary>
	[Serializable]
	public sealed class InvalidProfileVariableException : Exception
	{
		#region Private members
		private string _variableName;
		#endregion

		#region Constructors
		public InvalidProfileVariableException(string variableName)
		{
			_variableName = variableName;
		}
		#endregion

		#region Exception Overrides
		public override string Message
		{
			get { return "Invalid profile variable " + _variableName; }
		}
		#endregion
	}

	/// <summary>
	/// Exception indicating the Arcade expression failed to parse.
	/// </summary>
	[Serializable]
	public sealed class ParsingException : Exception
	{
		#region Private members
		private string _errorMessage;
		private int _lineNumber;
		#endregion

		#region Constructors
		public ParsingException(string errorMessage, int lineNumber)
		{
			_errorMessage = errorMessage;
			_lineNumber = lineNumber;
		}
		#endregion

		#region Exception Overrides
		public override string Message
		{
			// Example: line 3 with error "x" reads "Script failed to parse on line 3 with error
			// x".
			get { return @"Script failed to parse on line " + _lineNumber + @" with error " + _errorMessage; }
		}
		#endregion
	}

	/// <summary>
	/// Exception indicating the Arcade expression evaluation failed.
	/// </summary>
	[Serializable]
	public sealed class EvaluationException : Exception
	{
		#region Private members
		private string _errorMessage;
		private int _lineNumber;
		#endregion

		#region Constructors
		public EvaluationException(string errorMessage, int lineNumber)
		{
			_errorMessage = errorMessage;
			_lineNumber = lineNumber;
		}
		#endregion

		#region Exception Overrides
		public override string Message
		{
			// Example: line 7 with error "y" reads "Script failed to run on line 7 with error y".
			get { return @"Script failed to run on line " + _lineNumber + @" with error " + _errorMessage; }
		}
		#endregion
	}

	/// <summary>
	/// Exception indicating that a requested result type is invalid.
	/// </summary>
	[Serializable]
	public sealed class InvalidResultTypeException : Exception
	{
		#region Constructors
		public InvalidResultTypeException()
		{
		}
		#endregion

		#region Exception Overrides
		public override string Message
		{
			get { return "Invalid result type"; }
		}
		#endregion
	}

	/// <summary>
	/// Exception indicating that the requested operation failed.
	/// </summary>
	[Serializable]
	public sealed class ArcadeOperationFailedException : Exception
	{
		public ArcadeOperationFailedException()
            : base(@"Operation failed")
		{
		}

		public ArcadeOperationFailedException(Exception innerException)
            : base(@"Operation failed", innerException)
		{
		}
	}
}
