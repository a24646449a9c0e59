/*
 * Describes a named relationship from a data source to a target data source, with source and
 * target property name arrays and the names of the properties to return.
 */
namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	internal struct DatasourceRelationship
	{
		/// <summary>
		/// The arrays are stored as passed, so caller and struct share them; the private setters
		/// stop reassignment but not changes to their elements.
		/// </summary>
		public DatasourceRelationship(string name, string targetDatasourceName, string[] sourcePropertyNames, 
									string[] targetPropertyNames, string[] returnProperties) : this()
		{
			Name = name;
			TargetDatasource = targetDatasourceName;
			SourceProperties = sourcePropertyNames;
			TargetProperties = targetPropertyNames;
			ReturnProperties = returnProperties;
		}
				

		public string Name
		{
			get;
			private set;
		}

		public string TargetDatasource
		{
			get;
			private set;

		}

		public string[] SourceProperties
		{
			get;
			private set;
		}

		public string[] TargetProperties
		{
			get;
			private set;
		}

		public string[] ReturnProperties
		{
			get;
			private set;
		}
  } 
}
