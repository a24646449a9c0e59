#pragma warning disable 0419, 1587
namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	using System.Windows;
	using System.Windows.Media;
	
	/// <summary>
	/// Represents colors used in the <see cref="ContextualTabGroup"/> control.
	/// </summary>
	/// <remarks>The colors can always be set manually if you don't want to use the predefined colors.</remarks>
	public static class ContextualTabGroupColors {

		/// <summary>
		/// Gets the cyan color.
		/// </summary>
		/// <value>The cyan color.</value>
		public static Color Cyan {
			// Each getter builds a fresh opaque Color (alpha 255), so a Color read from here has
			// no tie to these properties.
			get {return Color.FromRgb(114, 169, 184);}
		}

		/// <summary>
		/// Gets the green color.
		/// </summary>
		/// <value>The green color.</value>
		public static Color Green {
			get {return Color.FromRgb(38, 176, 35);}
		}
	
		/// <summary>
		/// Gets the orange color.
		/// </summary>
		/// <value>The orange color.</value>
		public static Color Orange {
			get {return Color.FromRgb(255, 157, 0);}
		}

		/// <summary>
		/// Gets the pink color.
		/// </summary>
		/// <value>The pink color.</value>
		public static Color Pink {
			get {return Color.FromRgb(201, 0, 119);}
		}

		/// <summary>
		/// Gets the purple color.
		/// </summary>
		/// <value>The purple color.</value>
		public static Color Purple {
			get {return Color.FromRgb(127, 51, 215);}
		}

		/// <summary>
		/// Gets the red color.
		/// </summary>
		/// <value>The red color.</value>
		public static Color Red {
			// Red is the default value of ContextualTabGroup.Color.
			get {return Color.FromRgb(245, 81, 69);}
		}
		
		/// <summary>
		/// Gets the yellow color.
		/// </summary>
		/// <value>The yellow color.</value>
		public static Color Yellow {
			get {return Color.FromRgb(252, 233, 20);}
		}
		
	}
}
