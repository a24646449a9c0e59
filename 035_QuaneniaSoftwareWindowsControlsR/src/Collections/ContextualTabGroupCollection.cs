using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Collections {

	/// <summary>
	/// The contextual tab groups of a ribbon; they join the ribbon's logical tree.
	/// </summary>
	public class ContextualTabGroupCollection : LogicalChildrenCollection<ContextualTabGroup> {

		/// <summary>Initializes the collection of a ribbon.</summary>
		public ContextualTabGroupCollection(ILogicalParent owner) : base(owner, true) { }
	}
}
