using QuaneniaSoftware.Windows.Controls.Bars;
using ArcGIS.Desktop.Framework.Representations;
using System.Windows.Automation;

namespace ArcGIS.Desktop.Framework
{
	/// <summary>
	/// Both constructors turn off cloning into the Quick Access Toolbar, whose default is on.
	/// </summary>
	internal class ProRibbonGroup : QuaneniaSoftware.Windows.Controls.Bars.RibbonGroup
	{
		public ProRibbonGroup()
		{
			// Default to true
			// See the CanCloneToRibbonQuickAccessToolBarProperty property help
			this.SetValue(BarControlService.CanCloneToRibbonQuickAccessToolBarProperty, false);
		}

		public ProRibbonGroup(GroupRepresentation representation)
		{
			// representation must not be null, since its ID is read below. A null or empty ID
			// leaves the automation id unset.
			this.Representation = representation;
			this.ChildOverflowTarget = RibbonGroupChildOverflowTarget.None;

			//Fix for TFS 119302: Cannot set automation property, which make automation make "Missing control ID."
			//https://learn.microsoft.com/en-us/dotnet/api/system.windows.automation.automationproperties.automationidproperty?view=windowsdesktop-8.0
			//use AutomationProperties.SetAutomationId instead of DependencyObject.SetValue.
			if (!string.IsNullOrEmpty(representation.ID))
                AutomationProperties.SetAutomationId(this, representation.ID);

			// Default to true
			// See the CanCloneToRibbonQuickAccessToolBarProperty property help
			this.SetValue(BarControlService.CanCloneToRibbonQuickAccessToolBarProperty, false);
		}

		internal GroupRepresentation Representation { get; set;}

		/// <summary>
		/// Gets or sets a flag for group delayed loading
		/// </summary>
		internal bool IsDelayLoaded { get; set; } = false;
	}
}
