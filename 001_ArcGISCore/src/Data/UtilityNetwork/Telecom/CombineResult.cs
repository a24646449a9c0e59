using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Represents the result of the <see cref="Subcircuit.Combine"/>.
	/// </summary>
	///
	/// <since>1.7</since>
	public class CombineResult
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CombineResult" /> class.
		/// </summary>
		///
		/// <param name="combinedElement">Combined element.</param>
		/// <param name="deletedGlobalIDs">Delete global identifiers.</param>
		///
		/// <remarks> For more information, see <see cref="TelecomElement"/>.</remarks>
		/// <exception cref="Exception">Exception</exception>
		///
		/// <since>1.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CombineResult(TelecomElement combinedElement, IReadOnlyList<Guid> deletedGlobalIDs)
		{
			// The deleted IDs are the global IDs removed by the combine.
			CombinedElement = combinedElement;
			DeletedGlobalIDs = deletedGlobalIDs;
		}

		/// <summary>
		/// Gets the combined element.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="TelecomElement"/>.</remarks>
		/// <exception cref="Exception">Exception</exception>
		///
		/// <since>1.7</since>
		public TelecomElement CombinedElement { get; }

		/// <summary>
		/// Gets the deletedGlobalIDs.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="TelecomElement"/>.</remarks>
		/// <exception cref="Exception">Exception</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<Guid> DeletedGlobalIDs { get; }
	}
}
