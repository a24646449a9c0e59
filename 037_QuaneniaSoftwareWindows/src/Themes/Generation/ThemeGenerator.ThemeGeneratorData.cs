/*
 * Holds a theme definition and a target resource dictionary, exposes two flags computed from that
 * definition on every read, and keeps a cache that maps colors to brushes.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Media;
using SWC = System.Windows.Controls;
using SWCP = System.Windows.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Themes.Generation {
	/// <summary>
	/// Generates themes.
	/// </summary>
	internal partial class ThemeGenerator {

		private partial class ThemeGeneratorData {

			public ThemeDefinition Definition { get; set; }
			public ResourceDictionary ResourceDictionary { get; set; }
			/// <summary>
			/// True only when the definition is a dark theme that also requires darker borders.
			/// </summary>
			public bool UseInvertedBorders => Definition.IsDarkTheme && Definition.RequireDarkerBorders;

			/// <summary>
			/// Only the Blue and Black intents return true; every other intent returns false.
			/// </summary>
			public bool UseLowestShadeBackgrounds 
			{ 
				get
				{
					var intent = Definition.Intent;
					return intent == ThemeIntent.Blue ||
						intent == ThemeIntent.Black;
				}
			}

			/// <summary>
			/// Created once per instance and has no setter, so callers can add to the dictionary
			/// but cannot replace it.
			/// </summary>
			public IDictionary<Color, Brush> ColorToBrushCache { get; } = new Dictionary<Color, Brush>();
		}
	}
}
