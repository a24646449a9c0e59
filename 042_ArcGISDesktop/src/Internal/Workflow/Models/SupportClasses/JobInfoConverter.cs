/*
 * Builds a Job model from a service JobInfoStruct and its current-step data, which can arrive as a
 * two-dimensional object array or as a ready list of tuples. The array overload first turns rows
 * into (step ID, step name, percent) tuples, then shares the list-based mapping. Scalar fields are
 * copied across, numeric codes are cast to enums, and OLE Automation date numbers become DateTime
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
	static class JobInfoConverter
	{
		internal static Job ToJob(this JobInfoStruct jobInfoStruct, object[,] currentStepInfo)
		{
			return ToJob(jobInfoStruct, ToCurrentStepList(currentStepInfo));
		}
		internal static Job ToJob(this JobInfoStruct jobInfoStruct, List<Tuple<string, string, double>> currentStepInfo)
		{
			var newJob = new Job();
			newJob.ID = jobInfoStruct.id.ToString();
			newJob.ID2 = jobInfoStruct.id2;
			newJob.ParentJobID = jobInfoStruct.parentJobID.ToString();
			newJob.ParentJobID2 = jobInfoStruct.parentJobID2;
			newJob.Name = jobInfoStruct.name;
			newJob.Description = jobInfoStruct.description;
			newJob.CreatedBy = jobInfoStruct.createdBy;
			newJob.OwnedBy = jobInfoStruct.ownedBy;
			// A null or empty step list is replaced by one blank step (null ID, null name, 0
			// percent). CurrentStepInfo then always has at least one entry to carry the job's
			// assignment.
			if ((currentStepInfo == null) || (currentStepInfo.Count == 0))
				currentStepInfo = new List<Tuple<string, string, double>> { new Tuple<string, string, double>(null, null, 0) };

            // Each step takes the same AssignedType and AssignedTo from the job, so two steps give
            // two entries with identical assignment.
            newJob.CurrentStepInfo = currentStepInfo.Select((s) =>
		    {
		        return new CurrentStep()
		        {
		            StepID = s.Item1,
		            StepName = s.Item2,
		            AssignedType = (JobAssignmentType) jobInfoStruct.assignedType,
		            AssignedTo = jobInfoStruct.assignedTo,
		            PercentComplete = s.Item3
		        };
		    }).ToList();

			newJob.JobTypeID = jobInfoStruct.jobTypeID;
			newJob.JobTypeName = jobInfoStruct.jobTypeName;
			newJob.Priority = jobInfoStruct.priority;
			newJob.Status = jobInfoStruct.status;
			newJob.PercentageComplete = jobInfoStruct.percentageComplete;
			newJob.DataWorkspaceID = jobInfoStruct.dataWorkspaceId;
			newJob.VersionExists = jobInfoStruct.versionExists;
			newJob.VersionName = jobInfoStruct.versionName;
			newJob.ParentVersionName = jobInfoStruct.parentVersion;
			newJob.IsAOIDefined = jobInfoStruct.aoiDefined;
			// CreatedDate is always converted, so a 0 here yields the OLE Automation epoch rather
			// than staying unset.
			newJob.CreatedDate = DateTime.FromOADate(jobInfoStruct.createdDate);
			// A 0 date means no value, and that property keeps its default. For example, startDate
			// 0 skips StartDate, while dueDate 45000.5 becomes noon on the matching day.
			if (jobInfoStruct.startDate != 0)
				newJob.StartDate = DateTime.FromOADate(jobInfoStruct.startDate);
			if (jobInfoStruct.startedDate != 0)
				newJob.StartedDate = DateTime.FromOADate(jobInfoStruct.startedDate);
			if (jobInfoStruct.dueDate != 0)
				newJob.DueDate = DateTime.FromOADate(jobInfoStruct.dueDate);
			if (jobInfoStruct.endDate != 0)
				newJob.EndDate = DateTime.FromOADate(jobInfoStruct.endDate);
			newJob.DaysActive = jobInfoStruct.pendingDays;
			newJob.Notes = jobInfoStruct.notes;
			newJob.Stage = (JobStage)jobInfoStruct.stage;			
			newJob.UnavailableBy = jobInfoStruct.unavailableBy;
			newJob.OnlineRepositoryUID = jobInfoStruct.onlineRepositoryUID;
			return newJob;
		}

		/// <summary>
		/// Columns 0, 1 and 2 of each row hold step ID, step name and percent, and each of these
		/// cells must be non-null because ToString is called on it. A null array returns null, not
		/// an empty list.
		/// </summary>
		internal static List<Tuple<string, string, double>> ToCurrentStepList(object[,] currentStepInfo)
		{
			List<Tuple<string, string, double>> CSI = new List<Tuple<string, string, double>>();
			if (currentStepInfo != null)
			{
				for (var i = 0; i < currentStepInfo.GetLength(0); i++)
				{
					double tempPercentValue = 0;
					// A percent that fails to parse under the current culture leaves 0, because
					// TryParse sets its out value to 0 on failure.
					Double.TryParse(currentStepInfo[i, 2].ToString(), out tempPercentValue);
					CSI.Add(Tuple.Create(currentStepInfo[i, 0].ToString(), currentStepInfo[i, 1].ToString(), tempPercentValue));
				}
				return CSI;
			}
			return null;
		}
	}
}
