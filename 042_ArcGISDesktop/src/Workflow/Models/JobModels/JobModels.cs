/*
 * Declares job model enums and two small interfaces. IWorkflowXMLParser turns a workflow XML
 * string into a JobWorkflow. IMLTLoader loads object/label pairs for selected values, in both
 * async and sync forms.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
	#region Enums
	public enum JobAssignmentType
	{
		None = -1,
		Unassigned,
		AssignedToUser,
		AssignedToGroup,
	}

	/// <summary>
	/// Created starts at 1, so the following members run from 2 to 5. No member has 0, which is the
	/// value of default(JobStage).
	/// </summary>
	public enum JobStage
	{
		None = -1,
		Created = 1,
		ReadyToWork,
		Working,
		DoneWorking,
		Closed
	}

	internal enum StepExecutionType
	{
		Executable = 1,
		Function = 2,
		Procedural = 3,
		URL = 4,
		Question = 5,
		File = 6,
	}

	internal enum StepDescriptionType
	{
		NotSupported = 0,
		None,
		EmbeddedHTML,
		Link
	}

	/// <summary>
	/// Log shares InDB's value of 2, so a switch can hold only one of those two case labels, and
	/// ToString on 2 may return either name.
	/// </summary>
	public enum JobAttachmentType
	{
		Link = 1,
		InDB = 2,
		/// <summary>A tool's log file: stored in the repository, as the step deletes the file once attached (the other name of InDB).</summary>
		Log = InDB,
		Url = 3
	}

	public enum StepDecisionDisplayType
	{
		Button = 0,
		Dropdown = 1
	}

	internal enum ExtendedPropertiesDisplayType : int
	{
		Default = 0,
		Text = 1,
		Date = 2,
		Domain = 4,
		File = 5,
		GeoFile = 6,
		Folder = 7,
		List = 8,
		TableList = 9,
		MultiLevelTableList = 10
	}

	internal enum DependencyType
	{
		NotSupported = 0,
		DependencyTypeStep = 1,
		DependencyTypeStage = 2,
		DependencyTypeStatus = 3,
	}

	#endregion

	internal interface IWorkflowXMLParser
	{
		JobWorkflow ParseWorkflowXML(string workflowXML);
	}

	internal interface IMLTLoader
	{
		public Task<List<KeyValuePair<object, string>>> GetItemsAsync(List<string> selectedValues);
		public List<KeyValuePair<object, string>> GetItems(List<string> selectedValues);
		List<string> GetValuesFromStoredValue(string storedValue);
	}
}
