/*
 * Describes one data source field by its name, its .NET type and whether it can be edited; only
 * IsEditable has an internal setter.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using System;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	internal struct DatasourceProperty
	{
		public DatasourceProperty(string name, Type type, bool blnEditable) : this()
		{
			Name = name;
			DataType = type;
			IsEditable = blnEditable;
		}
				
		public string Name
		{
			get;
			private set;
		}
		
		public Type DataType
		{
			get;
			private set;
		}

		public bool IsEditable
		{		
			get;			
			internal set;
		}
	}
}
