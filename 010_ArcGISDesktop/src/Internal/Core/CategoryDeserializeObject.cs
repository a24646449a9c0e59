/*
 * Plain data holders: each category node carries a title, display name and description and may
 * nest child categories, forming a tree. A schema object wraps the top-level list, and the portal
 * info pairs that schema with a version and group IDs.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core
{

	public class CategoryDeserializeObject
	{
		public string Title { get; set; }

		public string DisplayName { get; set; }

		public string Description { get; set; }

		public List<CategoryDeserializeObject> Categories { get; set; }
	}

	public class CategorySchemaDeserializeObject
	{
		public List<CategoryDeserializeObject> CategorySchema { get; set; }
	}

	public class PortalSelfInfo
	{
		public System.Version version;
		public CategorySchemaDeserializeObject categorySchema;
		/// <summary>
		/// Starts as an empty string, not null, so it has a value even when nothing sets it.
		/// </summary>
		public string livingAtlasGroupIDs = string.Empty;
	}
}
