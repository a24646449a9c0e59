/*
 * Holds a connection string, data source name and data source version in a value type whose
 * properties only its constructor sets.
 */
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	internal struct ConnectionProperties
	{
		/// <summary>
		/// Chaining to this() assigns every auto-property backing field first, so the setters may
		/// run inside the struct constructor.
		/// </summary>
		public ConnectionProperties(string _connectionString, string _datasourceName, string _datasourceVersion)
			: this()
		{
			DatasourceName = _datasourceName;
			ConnectionString = _connectionString;
			DatasourceVersion = _datasourceVersion;
		}
				
		public string DatasourceName
		{
			get;
			private set;
		}

		public string ConnectionString
		{
			get;
			private set;
		}

		public string DatasourceVersion
		{
			get;
			private set;
		}
	}
}
