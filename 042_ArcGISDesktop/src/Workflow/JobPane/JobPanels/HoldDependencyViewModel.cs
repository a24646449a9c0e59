/*
 * Row models for one grid that lists a job's holds and dependencies side by side. The abstract
 * base stores raw values that are set internally, such as comments, dependency targets and types,
 * users and dates, and exposes the display properties that the grid reads. Each subclass overrides
 * only the display members it needs. Hold rows take their type name from HoldType and choose
 * between the hold comment and the release comment by IsActive. Dependency rows use a fixed
 * resource label, build their comment from a format string, and turn the dependency types into
 * label text.
 */
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;

namespace ArcGIS.Desktop.Workflow.JobPane.JobPanels
{
	/// <summary>
	/// Base defaults: IsHold is false, HeldOn returns JobID, and both labels are empty unless a
	/// subclass overrides them.
	/// </summary>
	abstract class HoldDependencyViewModel
	{
		internal HoldDependencyViewModel()
		{ }

		/// <summary>
		/// The Internal* values are raw inputs that the subclasses turn into display text.
		/// </summary>
		internal string InternalHoldComments { get; set; }
		internal string InternalReleaseComments { get; set; }
		internal string InternalDepOnValue { get; set; }
		internal DependencyType InternalDepOnType { get; set; }
		internal string InternalHeldOnValue { get; set; }
		internal DependencyType InternalHeldOnType { get; set; }

		public string HeldBy { get; internal set; }
		public string ReleasedBy { get; internal set; }

		public JobHoldType HoldType { get; internal set; }

		public int TypeID { get; internal set; }

		public virtual int ID { get; internal set; }

		public string JobID { get; internal set; }

		public virtual string Type { get; internal set; }

		/// <summary>
		/// When IsActive is true this shows the Active resource; otherwise it shows Released. Both
		/// row kinds use this.
		/// </summary>
		public virtual string Status => IsActive ? Internal.Workflow.Properties.Resources.Active : Internal.Workflow.Properties.Resources.Released;

		public virtual string GridComment { get; internal set; }
		
		/// <summary>
		/// This always returns the hold comment, whatever the row's state, unlike the hold row's
		/// GridComment.
		/// </summary>
		public virtual string RowComment => InternalHoldComments;

		public virtual DateTime? HoldDate { get; internal set; }

		public virtual DateTime? ReleasedDate { get; internal set; }

		public virtual bool IsHold => false;

		public virtual bool IsActive { get; internal set; }

		public virtual string DependsStatus { get; internal set; }

		public virtual string DependsOn { get; internal set; }

		public virtual string HeldStatus { get; internal set; }

		public virtual string HeldOn => JobID;

		public virtual string HeldLabel => "";

		public virtual string DependsLabel => "";
	}

	internal class HoldItemViewModel : HoldDependencyViewModel
	{
		public HoldItemViewModel()
		{ }

		public override string Type => HoldType.Name;

		/// <summary>
		/// An active hold shows the comment entered when it was placed. A released hold shows the
		/// release comment instead.
		/// </summary>
		public override string GridComment => IsActive ? InternalHoldComments : InternalReleaseComments;

		public override bool IsHold => true;
	}

	internal class DependencyItemViewModel : HoldDependencyViewModel
	{
		public DependencyItemViewModel()
		{ }

		public override string Type => Internal.Workflow.Properties.Resources.Dependency;

		/// <summary>
		/// JobID is passed as the first format argument and DependsOn as the second.
		/// </summary>
		public override string GridComment => string.Format(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.DependencyComment, JobID, DependsOn);
		public override bool IsHold => false;

		public override string HeldLabel
		{
			get
			{
				// Only the step and status dependency types produce a label. Any other
				// DependencyType falls through to an empty string.
				switch (InternalHeldOnType)
				{
					case DependencyType.DependencyTypeStep:
						return string.Format(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.HeldStatus, ArcGIS.Desktop.Internal.Workflow.Properties.Resources.Step);
					case DependencyType.DependencyTypeStatus:
						return string.Format(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.HeldStatus, ArcGIS.Desktop.Internal.Workflow.Properties.Resources.Status);
				}

				return "";
			}
		}

		public override string DependsLabel
		{
			get
			{
				// This uses the same rule as HeldLabel but reads the depends-on type and the
				// DependStatus format.
				switch (InternalDepOnType)
				{
					case DependencyType.DependencyTypeStep:
						return string.Format(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.DependStatus, ArcGIS.Desktop.Internal.Workflow.Properties.Resources.Step);
					case DependencyType.DependencyTypeStatus:
						return string.Format(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.DependStatus, ArcGIS.Desktop.Internal.Workflow.Properties.Resources.Status);
				}

				return "";
			}
		}
	}
}
