/*
 * Defines four exception types that add nothing to Exception beyond a message-only constructor, so
 * callers can catch each kind of failure separately by type.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	using System;
	using Desktop.Core;
	using ESRI.ArcGIS.ItemIndex;

	public class InvalidMetadataException : Exception
	{
		public InvalidMetadataException(string message)
		  : base(message)
		{ }
	}

	public class InvalidMoveException : Exception
	{
		public InvalidMoveException(string message)
			: base(message)
		{ }
	}

	public class AccessNetworkDatasetSchemaException : Exception
	{
		public AccessNetworkDatasetSchemaException(string message)
			: base(message)
		{ }
	}

	public class UpdateNetworkDatasetSchemaException : Exception
	{
		public UpdateNetworkDatasetSchemaException(string message)
			: base(message)
		{ }
	}
}
