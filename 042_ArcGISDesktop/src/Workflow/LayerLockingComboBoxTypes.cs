/*
 * Two combo box item types that carry a workflow value alongside their display text. One stores a
 * step percentage and shows it as localized percentage text. The other stores a job assignment
 * type and assignee, and picks a user or group icon from the application resources.
 */
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Workflow
{
	internal class StepPercentComboBoxItem : ComboBoxItem
	{
		public int StepPercent { get; private set; }

		public StepPercentComboBoxItem(int stepPercent)
		{
			StepPercent = stepPercent;
			Text = Internal.Workflow.Utilities.PercentageUtilities.GetLocalizedPercentage(stepPercent);
		}
	}

	internal class AssignmentComboBoxItem : ComboBoxItem
	{
		public Models.JobModels.JobAssignmentType AssignmentType { get; private set; }
		public string AssignedTo { get; private set; }

		public AssignmentComboBoxItem(string name, ArcGIS.Desktop.Workflow.Models.JobModels.JobAssignmentType assignmentType, string assignedTo) : base(name)
		{
			// Only user and group assignments get an icon; None, Unassigned and any other value
			// leave Icon as the base class set it.
			switch (assignmentType)
			{
				case Models.JobModels.JobAssignmentType.AssignedToUser:
					Icon = Application.Current.Resources["User16"];
					break;
				case Models.JobModels.JobAssignmentType.AssignedToGroup:
					Icon = Application.Current.Resources["Group_16"];
					break;
				case Models.JobModels.JobAssignmentType.None:
				case Models.JobModels.JobAssignmentType.Unassigned:
					break;
				default:
					break;
			}

			AssignmentType = assignmentType;
			AssignedTo = assignedTo;
		}
	}
}
