using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Represents a color scheme group.
	/// </summary>
	///
	/// <remarks> For more information, see <see cref="CircuitManager"/>.</remarks>
	/// <exception cref="System.Exception">System.Exception</exception>
	///
	/// <since>1.7</since>
	public class ColorSchemeGroup
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ColorSchemeGroup" /> class.
		/// </summary>
		///
		/// <param name="name">Name of the color scheme.</param>
		/// <param name="capacity">The group capacity.</param>
		/// <param name="level">The group level.</param>
		/// <param name="delimiter">Delimiter used in color codes.</param>
		/// <param name="colorCodes">The color code groups.</param>
		///
		/// <since>1.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ColorSchemeGroup(string name, IReadOnlyList<int> capacity, int level, string delimiter, IReadOnlyList<ColorCode> colorCodes)
		{
			// The properties are set once here and are read-only afterwards.
			Name = name;
			// Capacity is a list of values, not a single count.
			Capacity = capacity;
			Level = level;
			Delimiter = delimiter;
			ColorCodes = colorCodes;
		}

		/// <summary>
		/// Gets the name of the color scheme.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public string Name { get; }

		/// <summary>
		/// Gets the group capacity.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<int> Capacity { get; }

		/// <summary>
		/// Gets the group level.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public int Level { get; }

		/// <summary>
		/// Gets the delimiter used in color codes.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public string Delimiter { get; }

		/// <summary>
		/// Gets the color code groups.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<ColorCode> ColorCodes { get; }
	}
}
