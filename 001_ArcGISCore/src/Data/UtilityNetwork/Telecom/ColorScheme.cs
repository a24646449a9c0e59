using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Represents a color scheme.
	/// </summary>
	///
	/// <remarks> For more information, see <see cref="CircuitManager"/>.</remarks>
	/// <exception cref="System.Exception">System.Exception</exception>
	///
	/// <since>1.7</since>
	public class ColorScheme
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ColorScheme" /> class.
		/// </summary>
		///
		/// <param name="id">Unique identifier.</param>
		/// <param name="name">Name of the color scheme.</param>
		/// <param name="groups">Groups that make up this scheme.</param>
		/// <param name="groupDelimiter">Delimiter when generating color codes.</param>
		/// <param name="colorSet">Color Set used in scheme.</param>
		///
		/// <since>1.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ColorScheme(int id, string name, IReadOnlyList<ColorSchemeGroup> groups, string groupDelimiter, ColorSet colorSet)
		{
			// The groups list is stored as passed in.
			ID = id;
			Name = name;
			Groups = groups;
			// This delimiter is used between groups when codes are generated, and each group also
			// has its own delimiter.
			GroupDelimiter = groupDelimiter;
			ColorSet = colorSet;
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
		/// Gets the name of the color scheme.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public string Name { get; }

		/// <summary>
		/// Gets the groups that make up this scheme.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<ColorSchemeGroup> Groups { get; }

		/// <summary>
		/// Gets the delimiter when generating color codes.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public string GroupDelimiter { get; }

		/// <summary>
		/// Gets the color set.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ColorScheme"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public ColorSet ColorSet { get; }
	}
}
