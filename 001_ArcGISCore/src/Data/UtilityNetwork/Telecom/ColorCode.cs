using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Color code.
	/// </summary>
	///
	/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
	/// <exception cref="System.Exception">System.Exception</exception>
	///
	/// <since>1.7</since>
	public class ColorCode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ColorCode" /> class.
		/// </summary>
		///
		/// <param name="id">Color code unique identifier.</param>
		/// <param name="name">Color code name.</param>
		/// <param name="label">Color code label.</param>
		/// <param name="hexCodes">Color code in HEX format.</param>
		///
		/// <since>1.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ColorCode(int id, string name, string label, IReadOnlyList<string> hexCodes)
		{
			// The hex list is kept as given, not copied.
			ID = id;
			Name = name;
			Label = label;
			// A code may carry more than one hex value, which is why this is a list.
			HexCodes = hexCodes;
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
		/// Gets the label.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public string Label { get; }

		/// <summary>
		/// Gets the hex codes.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<string> HexCodes { get; }
	}
}
