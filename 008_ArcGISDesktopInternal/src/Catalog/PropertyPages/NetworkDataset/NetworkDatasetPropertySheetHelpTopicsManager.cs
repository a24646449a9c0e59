using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Maps the network dataset property sheet's pages and dialogs to their help topics.
	/// </summary>
	public static class NetworkDatasetPropertySheetHelpTopicsManager
	{
		private static Dictionary<Type, Uri> _helpUrisByType;

		/// <summary>
		/// No file gives the topics of these pages; a type without an entry opens no topic.
		/// </summary>
		internal static Dictionary<Type, Uri> HelpUrisByType => _helpUrisByType ??= new Dictionary<Type, Uri>();

		public static void ShowContextualHelp(Type contextualType, bool supportOverride)
		{
			HelpTopicsManager.ShowContextualHelp(contextualType, supportOverride, HelpUrisByType);
		}
	}
}
