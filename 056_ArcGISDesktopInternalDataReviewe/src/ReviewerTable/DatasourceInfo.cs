/*
 * Pairs a list of data source properties with the connection details used to reach the data
 * source.
 */
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	internal class DatasourceInfo
	{
		public DatasourceInfo(List<DatasourceProperty> _properties, ConnectionProperties _connectionProperties)
		{
			// A null list is rejected here; the ConnectionProperties struct is never null, so it
			// needs no check.
			if (_properties == null)
			{
				throw new ArgumentNullException("List<DatasourceProperty>");
			}						
			
			this.ConnectionProperties = _connectionProperties;
			// AsReadOnly wraps the caller's list instead of copying it, so later changes to that
			// list show through Properties.
			this.Properties = _properties.AsReadOnly();
		}
				
		public IReadOnlyList<DatasourceProperty> Properties
		{
			get;
			private set;
		}
		
		public ConnectionProperties ConnectionProperties
		{
			get;
			private set;
		}
	}
}
