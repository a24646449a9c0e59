using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace QuaneniaSoftware.Windows.Themes.Generation {

	/// <summary>
	/// Represents a color gradient containing two or more color stops.
	/// </summary>
	public interface IColorRamp : IEnumerable<IColorRampShade> {

		/// <summary>
		/// Gets the base shade.
		/// </summary>
		IColorRampShade Base { get; }

		/// <summary>
		/// Gets the darkest shade.
		/// </summary>
		IColorRampShade Darkest { get; }

		/// <summary>
		/// Gets the color family name.
		/// </summary>
		ColorFamilyName FamilyName { get; }

		/// <summary>
		/// Gets the unique color ramp name.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets the shade with the specified number.
		/// </summary>
		/// <para>Shades range from 0-100 with every shade having a unique number.</para>
		/// <param name="shadeNumber">The shade's number.</param>
		/// <returns>
		/// The shade with the specified number.
		/// </returns>
		IColorRampShade GetShade(int shadeNumber);

		/// <summary>
		/// Gets the shade using the specified shade name enum.
		/// </summary>
		/// <param name="shadeName">The shade's name.</param>
		/// <returns>
		/// The shade with the specified shade name enum.
		/// </returns>
		IColorRampShade this[ShadeName shadeName] { get; }
	}
}
