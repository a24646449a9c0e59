using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Opens the help topic of a page or dialog from its sheet's map of types to relative topic URIs.
	/// </summary>
	public static class HelpTopicsManager
	{
		/// <summary>
		/// Shows the topic of the contextual type; with supportOverride a type without an entry takes the
		/// topic of the nearest base type that has one. A type without a topic opens none.
		/// </summary>
		public static void ShowContextualHelp(Type contextualType, bool supportOverride, IDictionary<Type, Uri> helpUrisByType)
		{
			for (Type type = contextualType; type != null && helpUrisByType != null; type = supportOverride ? type.BaseType : null)
			{
				if (helpUrisByType.TryGetValue(type, out Uri helpUri) && helpUri != null)
				{
					FrameworkApplication.ShowHelpTopic(helpUri.OriginalString);
					return;
				}
			}
		}
	}
}
