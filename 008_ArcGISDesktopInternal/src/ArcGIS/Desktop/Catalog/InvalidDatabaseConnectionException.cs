/*
 * Defines an internal exception that only forwards its message to the base Exception.
 */
using System;

namespace ArcGIS.Desktop.Catalog
{
	internal class InvalidDatabaseConnectionException : Exception
	{
		public InvalidDatabaseConnectionException(string message)
			:base(message){}
	}
}
