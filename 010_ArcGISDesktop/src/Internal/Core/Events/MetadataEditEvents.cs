/*
 * Actions for metadata-edit and project-view layout events, each numbered from 0 in listed order.
 */
using ArcGIS.Desktop.Framework.Events;

namespace ArcGIS.Desktop.Internal.Core.Events
{
	public enum MetadataEditEventAction 
	{
		Edit, CancelEdit, Print, Save, Select, Close, Reload, UpdateActiveTab,
		Update, Edited, Imported, Saved, Add
	};

	public enum ProjectViewLayoutAction
	{
		OpenDetails, CloseDetails, Navigate, SelectDescriptionView
	};
}
