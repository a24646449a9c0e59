using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <summary>
	/// Represents a named color shade.
	/// </summary>
	public class NamedColorShade {

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="color">The named color.</param>
		/// <param name="name">The name or description of the color.</param>
		public NamedColorShade(Color color, string name) {
			// Plain data holder; the color and its name can be changed after construction.
			this.Color = color;
			this.Name = name;
		}

		/// <summary>
		/// Gets or sets the named color.
		/// </summary>
		public Color Color { get; set; }
		/// <summary>
		/// Gets or sets the name or description of the color.
		/// </summary>
		public string Name { get; set; }
	}
}
