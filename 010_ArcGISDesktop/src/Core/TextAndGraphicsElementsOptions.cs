using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Reads and writes the default font and the default point, line, polygon and text symbols used
	/// for new layout text and graphics. Instances are created only inside this assembly.
	/// </summary>
	public class TextAndGraphicsElementsOptions
	{
		internal TextAndGraphicsElementsOptions()
		{
		}

		/// <summary>
		/// Get available font information
		/// </summary>
		/// <returns>
		/// A collection font information.
		/// </returns>
		public IReadOnlyList<(string family, List<string> styles)> GetAvailableFonts()
		{
			// No thread check here, unlike the other members; each family is copied into a tuple
			// of its name and its style list.
			var availableFonts = SettingsHelper.MappingSettings.GetAllAvailableFontInfo();
			var availableFontsInfo = new List<(string, List<string>)>();
			foreach (FontFamilyInfo availableFont in availableFonts)
			{
				(string, List<string>) fontInfo = new(availableFont.FamilyName, availableFont.FontStyles);
				availableFontsInfo.Add(fontInfo);
			}
			return availableFontsInfo;
		}

		/// <summary>
		/// Get the default font family name and style name 
		/// </summary>
		/// <returns>
		/// the default font family name and style name 
		/// </returns>
		public (string fontFamily, string fontStyle) GetDefaultFont()
		{
			// Throws when called off the thread the settings interop expects; every getter and
			// setter below that touches a symbol or font does the same.
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			var result = SettingsHelper.MappingSettings.QueryDefaultFont();
			return (result.Item1, result.Item2);
		}

		/// <summary>
		/// Set the default font 
		/// </summary>
		/// <param name="familyName">
		/// Font family name, available font family names can be queried by GetAvailableFonts()
		/// </param>
		public void SetDefaultFont(string familyName)
		{
			// An empty style name lets the overload fall back to the family's first style.
			SetDefaultFont(familyName, "");
		}

		/// <summary>
		/// Set the default font 
		/// </summary>
		/// <param name="familyName">
		/// Font family name, available font family names can be queried by GetAvailableFonts()
		/// </param>
		/// <param name="styleName">
		/// The style name. If it is not specified or the specified style name does not exist, the first
		/// style name will be used.
		/// </param>
		public void SetDefaultFont(string familyName, string styleName)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			// The family is looked up first so an unknown name fails with an ArgumentException
			// instead of being stored.
			var fontFamilyInfo = SettingsHelper.MappingSettings.QueryFontInfo(familyName);
			if (fontFamilyInfo == null)
			{
				throw new ArgumentException("font '" + familyName + "' not found");
			}
			SettingsHelper.MappingSettings.SetDefaultFont(fontFamilyInfo, styleName);
		}

		/// <summary>
		/// Get the default point symbol
		/// </summary>
		/// <returns>
		/// default point symbol
		/// </returns>
		public CIMPointSymbol GetDefaultPointSymbol()
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			// The stored XML holds a symbol reference, not the bare symbol; the inner symbol is
			// unwrapped and cast, so a stored symbol of another kind comes back as null.
			return (ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(SettingsHelper.LayoutSettings.DefaultPointSymbolXml) as CIMSymbolReference).Symbol as CIMPointSymbol;
		}

		/// <summary>
		/// Set the default point symbol
		/// </summary>
		/// <param name="pointSymbol">
		/// point symbol
		/// </param>
		public void SetDefaultPointSymbol(CIMPointSymbol pointSymbol)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			// The symbol is wrapped in a reference so the getter's unwrapping finds it again; the
			// same wrapping is used for line, polygon and text.
			var symbolRef = new CIMSymbolReference
			{
				Symbol = (CIMSymbol)pointSymbol
			};
			SettingsHelper.LayoutSettings.DefaultPointSymbolXml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(symbolRef);
		}

		/// <summary>
		/// Get the default line symbol
		/// </summary>
		/// <returns>
		/// default line symbol
		/// </returns>
		public CIMLineSymbol GetDefaultLineSymbol()
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			return (ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(SettingsHelper.LayoutSettings.DefaultLineSymbolXml) as CIMSymbolReference).Symbol as CIMLineSymbol;
		}

		/// <summary>
		/// Set the default line symbol
		/// </summary>
		/// <param name="lineSymbol">
		/// line symbol
		/// </param>
		public void SetDefaultLineSymbol(CIMLineSymbol lineSymbol)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			var symbolRef = new CIMSymbolReference
			{
				Symbol = (CIMSymbol)lineSymbol
			};
			SettingsHelper.LayoutSettings.DefaultLineSymbolXml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(symbolRef);
		}

		/// <summary>
		/// Get the default polygon symbol
		/// </summary>
		/// <returns>
		/// default polygon symbol
		/// </returns>
		public CIMPolygonSymbol GetDefaultPolygonSymbol()
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			return (ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(SettingsHelper.LayoutSettings.DefaultPolygonSymbolXml) as CIMSymbolReference).Symbol as CIMPolygonSymbol;
		}

		/// <summary>
		/// Set the default polygon symbol
		/// </summary>
		/// <param name="polygonSymbol">
		/// polygon symbol
		/// </param>
		public void SetDefaultPolygonSymbol(CIMPolygonSymbol polygonSymbol)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			var symbolRef = new CIMSymbolReference
			{
				Symbol = (CIMSymbol)polygonSymbol
			};
			SettingsHelper.LayoutSettings.DefaultPolygonSymbolXml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(symbolRef);
		}

		/// <summary>
		/// Get the default text symbol
		/// </summary>
		/// <returns>
		/// default text symbol
		/// </returns>
		public CIMTextSymbol GetDefaultTextSymbol()
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			return (ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(SettingsHelper.LayoutSettings.DefaultTextSymbolXml) as CIMSymbolReference).Symbol as CIMTextSymbol;
		}

		/// <summary>
		/// Set the default text symbol
		/// </summary>
		/// <param name="textSymbol">
		/// text symbol
		/// </param>
		public void SetDefaultTextSymbol(CIMTextSymbol textSymbol)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			var symbolRef = new CIMSymbolReference
			{
				Symbol = (CIMSymbol)textSymbol
			};
			SettingsHelper.LayoutSettings.DefaultTextSymbolXml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(symbolRef);
		}
	}
}
