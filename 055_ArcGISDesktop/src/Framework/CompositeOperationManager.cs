namespace ArcGIS.Desktop.Framework
{
	/// <summary>
	/// An operation manager that one kind of edit owns: the panes that show those edits hand it out
	/// as their own, so the edits are undone there apart from the other undo categories.
	/// </summary>
	public class CompositeOperationManager : OperationManager
	{
		private readonly string _category;

		/// <param name="category">The category of the operations the manager keeps.</param>
		public CompositeOperationManager(string category)
		{
			_category = category;
		}

		/// <summary>Drops every undo and redo operation of the manager's category.</summary>
		public void ClearOperationManagers()
		{
			ClearUndoCategory(_category);
			ClearRedoCategory(_category);
		}
	}
}
