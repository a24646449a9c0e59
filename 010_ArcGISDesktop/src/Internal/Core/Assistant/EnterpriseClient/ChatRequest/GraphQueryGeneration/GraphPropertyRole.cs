/*
 * Numbers the roles a graph property can play, from Regular at 1 through the document, provenance
 * and editor-tracking fields at 20. Every value is explicit and none is 0, so
 * default(GraphPropertyRole) matches no member.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

public enum GraphPropertyRole
{
	Regular = 1,
	Document_Name = 2,
	Document_Title = 3,
	Document_Url = 4,
	Document_Text = 5,
	Document_Keywords = 6,
	Document_ContentType = 7,
	Document_Metadata = 8,
	Document_FileExtension = 9,
	Provenance_InstanceId = 10,
	Provenance_SourceType = 11,
	Provenance_SourceName = 12,
	Provenance_Source = 13,
	Provenance_Comment = 14,
	Provenance_TypeName = 15,
	Provenance_PropertyName = 16,
	EditorTracking_Creator = 17,
	EditorTracking_CreateDate = 18,
	EditorTracking_Editor = 19,
	EditorTracking_EditDate = 20
}
