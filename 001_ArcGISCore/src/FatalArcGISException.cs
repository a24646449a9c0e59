/*
 * Defines an exception for unrecoverable failures; the parameterless and inner-exception
 * constructors supply a fixed message saying execution should end, the others take the caller's
 * message, and the protected one restores it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace ArcGIS.Core
{
	[Serializable]
	public class FatalArcGISException : Exception
	{
		const string _exceptionMessage = "An unexpected fatal exception occurred within this application. Execution should be terminated.";

		public FatalArcGISException()
			: base(_exceptionMessage)
		{
		}

		public FatalArcGISException(Exception innerException)
			: base(_exceptionMessage, innerException)
		{
		}

		public FatalArcGISException(string message)
			: base(message)
		{
		}

		public FatalArcGISException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected FatalArcGISException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
