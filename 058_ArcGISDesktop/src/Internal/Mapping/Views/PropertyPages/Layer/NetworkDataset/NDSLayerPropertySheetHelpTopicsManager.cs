/*
 * Lazily builds a map from the network dataset travel-modes property page type to its relative
 * help topic URI, and hands that map to the shared HelpTopicsManager when contextual help is
 * requested for a type.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer.NetworkDataset
{
	public static class NDSLayerPropertySheetHelpTopicsManager
	{
		private static Dictionary<Type, Uri> _helpUrisByType;
		internal static Dictionary<Type, Uri> HelpUrisByType
		{
			get
			{
				// The map is built on first access only; each string topic id becomes a relative
				// Uri, so any added value must parse as one.
				return _helpUrisByType ?? (_helpUrisByType = new Dictionary<Type, string>
				{
					{ typeof(NDSLayerTravelModesPropertyPage), "120001117" }
				}.ToDictionary(p => p.Key, p => new Uri(p.Value, UriKind.Relative)));
			}
		}

		public static void ShowContextualHelp(Type contextualType, Boolean supportOverride)
		{
			HelpTopicsManager.ShowContextualHelp(contextualType, supportOverride, HelpUrisByType);
		}
	}
}
