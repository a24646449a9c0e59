using System.Collections;

namespace ArcGIS.Desktop.Internal.MotionImagery.MetadataViewer
{
	/// <summary>
	/// The records nested under a record whose value is a set, a pack or an array, shown under it in
	/// the metadata selector's tree.
	/// </summary>
	internal partial class MetadataRecord
	{
		private MetadataRecords _children;

		public MetadataRecords Children => _children ??= new MetadataRecords();

		public bool CanHaveChildren => _children?.Count > 0;

		public IEnumerable GetChildren() => Children;
	}
}
