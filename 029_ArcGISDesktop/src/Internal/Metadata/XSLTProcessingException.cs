/*
 * Exception that only passes its message on to the base Exception.
 */
using System;

namespace ArcGIS.Desktop.Internal.Metadata
{
	public class XSLTProcessingException : Exception
	{
		public XSLTProcessingException(string message) : base(message)
		{
		}
	}
}
