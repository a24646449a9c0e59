/*
 * Row view models for a job's holds panel, where holds and job dependencies are shown in one grid.
 * The abstract base carries the raw values set through internal setters and supplies shared
 * columns: Status from IsActive, HeldOn from JobID, RowComment from the hold comments, and empty
 * labels. HoldItemViewModel takes its type from the hold type's name and picks the hold or release
 * comment, while DependencyItemViewModel shows a fixed dependency type, a formatted comment and
 * labels that depend on the dependency types. Only the hold rows report IsHold as true.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels
{
	internal abstract class HoldDependencyViewModel
	{
		internal HoldDependencyViewModel() { }
		/// <summary>
		/// Raw values filled in by the code that builds the rows; the public properties derive
		/// their display text from them.
		/// </summary>
		internal string InternalHoldComments { get; set; }
		internal string InternalReleaseComments { get; set; }
		internal string InternalDepOnValue { get; set; }
		internal DependencyType InternalDepOnType { get; set; }
		internal string InternalHeldOnValue { get; set; }
		internal DependencyType InternalHeldOnType { get; set; }

		public string HeldBy
		{
			get; internal set;
		}

		public string ReleasedBy
		{
			get; internal set;
		}
		public JobHoldType HoldType
		{
			get; internal set;
		}

		public int TypeID
		{
			get; internal set;
		}

		public virtual int ID
		{
			get; internal set;
		}

		public string JobID
		{
			get; internal set;
		}

		public virtual string Type
		{
			get; internal set;
		}

		public virtual string Status
		{
			get
			{
				if (IsActive)
				{
					return Resources.Active;
				}
				else
				{
					return Resources.Released;
				}
			}
		}

		public virtual string GridComment
		{
			get; internal set;
		}

		/// <summary>
		/// Always the hold comments, whereas a hold row's GridComment switches to the release
		/// comments once the hold is released.
		/// </summary>
		public virtual string RowComment
		{
			get
			{
				return InternalHoldComments;
			}
		}

		public virtual DateTime? HoldDate
		{
			get; internal set;
		}

		public virtual DateTime? ReleasedDate
		{
			get; internal set;
		}

		public virtual bool IsHold
		{
			get
			{
				return false;
			}
		}

		public virtual bool IsActive
		{
			get; internal set;
		}

		public virtual string DependsStatus
		{
			get; internal set;
		}

		public virtual string DependsOn
		{
			get; internal set;
		}

		public virtual string HeldStatus
		{
			get; internal set;
		}

		public virtual string HeldOn
		{
			get
			{
				return JobID;
			}
		}

		public virtual string HeldLabel
		{
			get
			{
				// Empty for every row type except dependencies, which override both labels.
				return "";
			}
		}

		public virtual string DependsLabel
		{
			get
			{
				return "";
			}
		}
	}

	internal class HoldItemViewModel : HoldDependencyViewModel
	{
		public HoldItemViewModel() : base() { }

		public override string Type
		{
			get
			{
				return this.HoldType.Name;
			}
		}
		public override string GridComment
		{
			get
			{
				// An active hold shows the comment given when it was placed; a released one shows
				// the release comment.
				if (IsActive)
				{
					return InternalHoldComments;
				}
				else
				{
					return InternalReleaseComments;
				}
			}
		}
		public override bool IsHold
		{
			get
			{
				return true;
			}
		}
	}

	internal class DependencyItemViewModel : HoldDependencyViewModel
	{
		public DependencyItemViewModel() : base() { }

		public override string Type
		{
			get
			{
				return Resources.Dependency;
			}
		}

		public override string GridComment
		{
			get
			{
				// Filled with the job's ID and the DependsOn value, in that order.
				return string.Format(Resources.DependencyComment, JobID, DependsOn);
			}
		}

		public override bool IsHold
		{
			get
			{
				return false;
			}
		}

		public override string HeldLabel
		{
			get
			{
				// Step and Status pick the word inserted into the HeldStatus resource; any other
				// dependency type gives an empty label.
				switch (InternalHeldOnType)
				{
					case DependencyType.DependencyTypeStep:
						return string.Format(Resources.HeldStatus, Resources.Step);
					case DependencyType.DependencyTypeStatus:
						return string.Format(Resources.HeldStatus, Resources.Status);
					default:
						return "";
				}
			}
		}

		public override string DependsLabel
		{
			get
			{
				// Same mapping as HeldLabel but keyed on the depended-on type and formatted with
				// DependStatus.
				switch (InternalDepOnType)
				{
					case DependencyType.DependencyTypeStep:
						return string.Format(Resources.DependStatus, Resources.Step);
					case DependencyType.DependencyTypeStatus:
						return string.Format(Resources.DependStatus, Resources.Status);
					default:
						return "";
				}
			}
		}
	}
}
