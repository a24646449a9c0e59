using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Presentations
{
	/// <summary>
	/// OperationStackCleaner stashes the undo operations of the provided manager and can later
	/// remove the undo operations that were added since.  It is keeping all Presentation operations.
	/// </summary>
	class OperationStackCleaner
	{
		/// <summary>
		/// Manager on which undo stack is operated
		/// </summary>
		public OperationManager Manager { get; private set; }

		/// <summary>
		/// Stashed undo operations.
		/// </summary>
		public List<Operation> StashedUndoOperations { get; private set; }= new List<Operation>();


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="manager">Operation manager whose undo stack is operated on.</param>
		public OperationStackCleaner(OperationManager manager)
		{
			this.Manager = manager;
		}

		/// <summary>
		/// Collect existing undo operations.
		/// </summary>
		/// <returns>Copy of the collected undo operations</returns>
		public List<Operation> PushUndoOperations()
        {
			// Replaces any earlier snapshot with the manager's current undo list.
			this.StashedUndoOperations = Manager.FindUndoOperations(op => op != null);
			return StashedUndoOperations.ToList();
		}

		/// <summary>
		/// Remove all current undo operations that were not stashed, keeping Presentation operations.
		/// </summary>
		/// <returns>list of stashed operations, or null if nothing was stashed.</returns>
		public List<Operation> PopUndoOperations()
		{
			var existingUndoOperations = Manager.FindUndoOperations(op => op != null);
			// With no snapshot every non-presentation undo step is removed, not just the newer
			// ones.
			if (StashedUndoOperations == null || StashedUndoOperations.Count == 0)
			{
				// If there was no undo stack then remove the undo stack.
				foreach (var op in existingUndoOperations)
				{
					// Keep Presentation operations.
					if (!(op is PresentationOperation))
						Manager.RemoveUndoOperation(op);
				}
				return null;
			}

			// Filter out the operations in the saved list
			var stashOperations = StashedUndoOperations.ToHashSet();
			// Steps from the snapshot and presentation steps stay; everything else on the undo
			// stack is removed.
			foreach (var op in existingUndoOperations)
			{
				// Ignore stashed operations but keep Presentation operations.
				if (!stashOperations.Contains(op) && !(op is PresentationOperation))
					Manager.RemoveUndoOperation(op);
			}

			// The snapshot is copied, then cleared, so a second pop without a new push takes the
			// no-snapshot branch.
			var undoElements = StashedUndoOperations.ToList();
			StashedUndoOperations.Clear();
			return undoElements;
		}

	}

}
