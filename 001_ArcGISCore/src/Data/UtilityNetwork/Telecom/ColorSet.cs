using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Color Set.
	/// </summary>
	///
	/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
	/// <exception cref="System.Exception">System.Exception</exception>
	///
	/// <since>1.7</since>
	public class ColorSet
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ColorSet" /> class.
		/// </summary>
		///
		/// <param name="id">Color Set unique identifier.</param>
		/// <param name="name">Color Set name.</param>
		/// <param name="colorCodes">Color codes that make up the color set.</param>
		///
		/// <since>1.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ColorSet(int id, string name, IReadOnlyList<ColorCode> colorCodes)
		{
			// The color codes are held by reference, not copied.
			ID = id;
			Name = name;
			ColorCodes = colorCodes;
		}

		/// <summary>
		/// Gets the unique identifier.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public int ID { get; }

		/// <summary>
		/// Gets the name.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public string Name { get; }

		/// <summary>
		/// Gets the color codes that make up the color set.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<ColorCode> ColorCodes { get; }
	}
}
