using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Represents the result of the <see cref="Subcircuit.Divide(string,string,string[],bool,bool)"/>.
	/// </summary>
	///
	/// <since>1.7</since>
	public class DivideResult
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DivideResult" /> class.
		/// </summary>
		///
		/// <param name="dividedElements">divided elements.</param>
		/// <param name="connectedEdges">Connected elements.</param>
		///
		/// <remarks> For more information, see <see cref="TelecomElement"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DivideResult(IReadOnlyList<TelecomElement> dividedElements, IReadOnlyList<TelecomElement> connectedEdges)
		{
			// Both lists are stored as passed in and exposed read-only.
			DividedElements = dividedElements;
			ConnectedEdges = connectedEdges;
		}

		/// <summary>
		/// Gets the list of divided elements.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="TelecomElement"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<TelecomElement> DividedElements { get; }

		/// <summary>
		/// Gets the list of Connected elements.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="TelecomElement"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<TelecomElement> ConnectedEdges { get; }
	}
}
