/*
 * Supplies per-theme color overrides for the script editor's syntax classifications.
 * QueryOverrideColors builds a fresh dictionary keyed by eight classification names and fills it
 * from either the Dark or the HighContrast field set. The color fields are static initializers
 * that are set before first use, and each call copies their struct values into a new dictionary,
 * so a caller may edit the result without affecting later calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public static partial class ScriptEvaluatorBuilderUtility
	{
		internal static class SyntaxClassificationColorOverrides
		{
			/// <summary>
			/// The empty dictionary created first is what every theme other than Dark and
			/// HighContrast gets back. The two cases replace it with a populated one, so the result
			/// is never null.
			/// </summary>
			internal static Dictionary<string, Color> QueryOverrideColors(ApplicationTheme theme)
			{
				var result = new Dictionary<string, Color>();
				switch (theme)
				{
					case ApplicationTheme.Dark: 
						{
							result = new Dictionary<string, Color>()
							{
							  { "Comment", _commentColorDark },
							  { "Constant", _constantColorDark },
							  { "Function", _functionColorDark },
							  { "Keyword", _keywordColorDark },
							  { "Parenthesis", _parenthesisColorDark },
							  { "PreprocessorKeyword", _preprocessorKeywordColorDark },
							  { "PythonSystemIdentifier", _pythonSystemIdentifierColorDark },
							  { "String", _stringColorDark }
							};
						}
						break;
					case ApplicationTheme.HighContrast:
						{
							result = new Dictionary<string, Color>()
							{
							  { "Comment", _commentColorHC },
							  { "Constant", _constantColorHC },
							  { "Function", _functionColorHC },
							  { "Keyword", _keywordColorHC },
							  { "Parenthesis", _parenthesisColorHC },
							  { "PreprocessorKeyword", _preprocessorKeywordColorHC },
							  { "PythonSystemIdentifier", _pythonSystemIdentifierColorHC },
							  { "String", _stringColorHC }
							};
						}
						break;
				}
				return result;
			}

			/// <summary>
			/// Every color is built with alpha 0xFF, so each override is fully opaque. In this set
			/// Keyword and PreprocessorKeyword share one value, as do Parenthesis and
			/// PythonSystemIdentifier.
			/// </summary>
			private static Color _commentColorDark = Color.FromArgb(0xFF, 0x00, 0xa2, 0x98);
			private static Color _constantColorDark = Color.FromArgb(0xFF, 0xff, 0xff, 0x00);
			private static Color _functionColorDark = Color.FromArgb(0xFF, 0xdd, 0xbb, 0x00);
			private static Color _keywordColorDark = Color.FromArgb(0xFF, 0x6c, 0x71, 0xc4);
			private static Color _parenthesisColorDark = Color.FromArgb(0xFF, 0x00, 0x88, 0xd1);
			private static Color _preprocessorKeywordColorDark = Color.FromArgb(0xFF, 0x6c, 0x71, 0xc4);
			private static Color _pythonSystemIdentifierColorDark = Color.FromArgb(0xFF, 0x00, 0x88, 0xd1);
			private static Color _stringColorDark = Color.FromArgb(0xFF, 0xe4, 0x2e, 0x30);

			/// <summary>
			/// The high-contrast set reuses the dark values for Comment, Keyword,
			/// PreprocessorKeyword, PythonSystemIdentifier and String, and differs only for
			/// Constant, Function and Parenthesis.
			/// </summary>
			private static Color _commentColorHC = Color.FromArgb(0xFF, 0x00, 0xa2, 0x98);
			private static Color _constantColorHC = Color.FromArgb(0xFF, 0x59, 0x8e, 0x4C);
			private static Color _functionColorHC = Color.FromArgb(0xFF, 0x83, 0x9b, 0x0c);
			private static Color _keywordColorHC = Color.FromArgb(0xFF, 0x6c, 0x71, 0xc4);
			private static Color _parenthesisColorHC = Color.FromArgb(0xFF, 0xfe, 0xff, 0x1c);
			private static Color _preprocessorKeywordColorHC = Color.FromArgb(0xFF, 0x6c, 0x71, 0xc4);
			private static Color _pythonSystemIdentifierColorHC = Color.FromArgb(0xFF, 0x00, 0x88, 0xd1);
			private static Color _stringColorHC = Color.FromArgb(0xFF, 0xe4, 0x2e, 0x30);

		}
	}
}
