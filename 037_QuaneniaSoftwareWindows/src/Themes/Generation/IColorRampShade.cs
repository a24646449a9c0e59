using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;

#pragma warning disable MA0048 // File name must match type name
namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Represents a single shade of a color ramp.
	/// </summary>
	public interface IColorRampShade {

		/// <summary>
		/// Gets the shade's brightness.
		/// </summary>
		double Brightness { get; }

		/// <summary>
		/// Gets the shade's color.
		/// </summary>
		Color Color { get; }

		/// <summary>
		/// Gets the shade's contrast name.
		/// </summary>
		string ContrastName { get; }

		/// <summary>
		/// Gets the shade's foregroundD color.
		/// </summary>
		Color ForegroundColor { get; }

		/// <summary>
		/// Gets the shade's foreground color based on the specified contrast percentage.
		/// </summary>
		/// <param name="contrastPercentage">The contrast percentage - 0.0-1.0.</param>
		/// <returns>
		/// The foreground color based on the specified contrast percentage.
		/// </returns>
		Color GetForegroundColor(double contrastPercentage);

		/// <summary>
		/// Gets whether the shade brightness is 50% or higher.
		/// </summary>
		bool IsLight { get; }

		/// <summary>
		/// Gets the shade's name.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets the shade's number.
		/// </summary>
		int Number { get; }

		/// <summary>
		/// Gets the parent ramp.
		/// </summary>
		IColorRamp Ramp { get; }
	}
}
#pragma warning restore MA0048
