/*
 * Exception with a fixed message saying attachment creation must first be enabled on the feature
 * class or table.
 */
using System;

namespace ArcGIS.Core.Data.Exceptions
{
	[Serializable]
	public class GeodatabaseAttachmentNotEnabledException : GeodatabaseException
	{
		private const string ErrorMessage = "The feature class or table needs to have attachment creation enabled first.";

		public GeodatabaseAttachmentNotEnabledException()
			: base(ErrorMessage)
		{ }

		/// <summary>
		/// Appends the extra text after a " - " separator, so "x" gives the fixed message followed
		/// by " - x".
		/// </summary>
		public GeodatabaseAttachmentNotEnabledException(string auxErrorMessage)
			: base(ErrorMessage + " - " + auxErrorMessage)
		{ }
	}
}
