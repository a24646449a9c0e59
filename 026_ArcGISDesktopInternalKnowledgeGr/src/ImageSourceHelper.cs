/*
 * Caches symbol images by type name and then by pixel size, with every dictionary access in these
 * methods taken under a single lock object. PopulateImageSourceAndStore renders images at 16
 * and/or 32 pixels from symbol reference XML and stores them through SetImageSource.
 * TryGetImageSource reads them back, and RemoveImageSource drops every size cached for a type.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class ImageSourceHelper
	{
		/// <summary>
		/// The outer key is the type name and the inner key is the pixel size; a null value records
		/// that the type has no symbol at that size.
		/// </summary>
		internal Dictionary<string, Dictionary<int, ImageSource>> InvestigationImageSources { get; set; } = new Dictionary<string, Dictionary<int, ImageSource>>();
		private object _lockObject = new object();

		public bool TryGetImageSource(string typeName, int size, out ImageSource imageSource)
		{
			lock (_lockObject)
			{
				if (InvestigationImageSources.TryGetValue(typeName, out Dictionary<int, ImageSource> sizeDict))
				{
					if (sizeDict.TryGetValue(size, out imageSource))
					{
						// A stored null counts as a miss, so the caller gets false even though an
						// entry exists for that size.
						return imageSource != null;
					}
				}
				imageSource = null;
				return false;
			}
		}

		public void SetImageSource(string typeName, int size, ImageSource imageSource)
		{
			lock (_lockObject)
			{
				if (!InvestigationImageSources.TryGetValue(typeName, out Dictionary<int, ImageSource> sizeDict))
				{
					sizeDict = new Dictionary<int, ImageSource>();
					InvestigationImageSources[typeName] = sizeDict;
				}
				sizeDict[size] = imageSource;
			}
		}

		/// <summary>
		/// Rendering runs outside the lock and only each store is locked. An empty or null XML
		/// stores null for each requested size instead of leaving the size absent, so later lookups
		/// find the entry but still return false.
		/// </summary>
		public void PopulateImageSourceAndStore(string typeName, string symbolReferenceXml, bool size16 = true, bool size32 = true)
		{
			if (string.IsNullOrEmpty(typeName))
			{
				return;
			}

			if (size16)
			{
				if (string.IsNullOrEmpty(symbolReferenceXml))
				{
					SetImageSource(typeName, 16, null);
				}
				else
				{
					var symbolImage16 = Utilities.GetSymbolImageSourceFromSymbolReferenceXmlForSymbolPicker(symbolReferenceXml, 16, 16);
					SetImageSource(typeName, 16, symbolImage16);
				}
			}

			if (size32)
			{
				if (string.IsNullOrEmpty(symbolReferenceXml))
				{
					SetImageSource(typeName, 32, null);
				}
				else
				{
					var symbolImage32 = Utilities.GetSymbolImageSourceFromSymbolReferenceXmlForSymbolPicker(symbolReferenceXml, 32, 32);
					SetImageSource(typeName, 32, symbolImage32);
				}
			}
		}


		/// <summary>
		/// All sizes for the type go at once; a null or empty name is ignored.
		/// </summary>
		internal void RemoveImageSource(string typeName)
		{
			if (string.IsNullOrEmpty(typeName))
			{
				return;
			}

			lock (_lockObject)
			{
				if (InvestigationImageSources.ContainsKey(typeName))
				{
					InvestigationImageSources.Remove(typeName);
				}
			}
		}
	}
}
