using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Input {

	/// <summary>
	/// The commands the ribbon handles itself: Quick Access Toolbar customization, minimization and the application menu.
	/// </summary>
	public static class RibbonCommands {

		/// <summary>Adds the control given as parameter to the Quick Access Toolbar.</summary>
		public static readonly RibbonCommand AddToQuickAccessToolBar = new RibbonCommand("Add to Quick Access Toolbar", nameof(AddToQuickAccessToolBar), typeof(RibbonCommands));

		/// <summary>Applies the gallery filter given as parameter.</summary>
		public static readonly RibbonCommand ApplyFilter = new RibbonCommand("Apply Filter", nameof(ApplyFilter), typeof(RibbonCommands));

		/// <summary>Copies the id of the command of the control given as parameter.</summary>
		public static readonly RibbonCommand CopyCommandID = new RibbonCommand("Copy Command ID", nameof(CopyCommandID), typeof(RibbonCommands));

		/// <summary>Opens the customization of the Quick Access Toolbar.</summary>
		public static readonly RibbonCommand CustomizeQuickAccessToolBar = new RibbonCommand("Customize Quick Access Toolbar", nameof(CustomizeQuickAccessToolBar), typeof(RibbonCommands));

		/// <summary>Opens the customization of the ribbon.</summary>
		public static readonly RibbonCommand CustomizeRibbon = new RibbonCommand("Customize the Ribbon", nameof(CustomizeRibbon), typeof(RibbonCommands));

		/// <summary>Removes the control given as parameter from the Quick Access Toolbar.</summary>
		public static readonly RibbonCommand RemoveFromQuickAccessToolBar = new RibbonCommand("Remove from Quick Access Toolbar", nameof(RemoveFromQuickAccessToolBar), typeof(RibbonCommands));

		/// <summary>Opens or closes the application menu.</summary>
		public static readonly RibbonCommand ToggleApplicationMenu = new RibbonCommand("Application Menu", nameof(ToggleApplicationMenu), typeof(RibbonCommands));

		/// <summary>Minimizes the ribbon, or expands it again.</summary>
		public static readonly RibbonCommand ToggleMinimization = new RibbonCommand("Minimize the Ribbon", nameof(ToggleMinimization), typeof(RibbonCommands), new KeyGesture(Key.F1, ModifierKeys.Control));

		/// <summary>Pins the item given as parameter, or unpins it.</summary>
		public static readonly RibbonCommand TogglePin = new RibbonCommand("Pin", nameof(TogglePin), typeof(RibbonCommands));

		/// <summary>Moves the Quick Access Toolbar above or below the ribbon.</summary>
		public static readonly RibbonCommand ToggleQuickAccessToolBarLocation = new RibbonCommand("Move Quick Access Toolbar", nameof(ToggleQuickAccessToolBarLocation), typeof(RibbonCommands));
	}
}
