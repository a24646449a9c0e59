/*
 * Bindable list entry holding a media file path and automation id, plus a delete-hover flag that
 * raises change notification when toggled.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal class MediaFilePath : ViewModelBase
	{
		protected bool _isHoveringDelete;

		public string AutomationId { get; set; }

		public string FilePath { get; set; }

		public bool IsHoveringDelete
		{
			get { return _isHoveringDelete; }
			set { SetProperty(ref _isHoveringDelete, value, "IsHoveringDelete"); }
		}
	}
}
