using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
	/// <summary>
	/// Represents a tab-like element that is contained within a <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Controls.ApplicationMenu"/>.
	/// </summary>
	public class BackstageTab : TabItem, IKeyTipTarget
	{
		#region Public Dependency Properties

		/// <summary>
		/// Identifies the <see cref="KeyTipAccessText"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty KeyTipAccessTextProperty;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes static members of the <see cref="BackstageTab"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static BackstageTab()
		{
			// Register dependency properties
			KeyTipAccessTextProperty = KeyTipService.KeyTipAccessTextProperty.AddOwner(typeof(BackstageTab));

			// Override metadata
			DefaultStyleKeyProperty.OverrideMetadata(typeof(BackstageTab), new FrameworkPropertyMetadata(typeof(BackstageTab)));
			// Continue lets arrow-key navigation move past this tab into the neighbouring elements
			// instead of stopping or cycling within it.
			KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(BackstageTab), new FrameworkPropertyMetadata(KeyboardNavigationMode.Continue));
			// Every instance places its KeyTip through the callback below instead of at the
			// default location.
			KeyTipService.CustomKeyTipPlacementCallbackProperty.OverrideMetadata(typeof(BackstageTab), new FrameworkPropertyMetadata(new CustomKeyTipPlacementCallback(CustomKeyTipPlacementCallback)));
			// Making each tab its own KeyTip scope means the KeyTips of its content are shown only
			// after this tab has been accessed.
			KeyTipService.IsKeyTipScopeProperty.OverrideMetadata(typeof(BackstageTab), new FrameworkPropertyMetadata(true));
		}

		/// <summary>
		/// Called when the user requests access via the KeyTip system.
		/// </summary>
		/// <param name="keyTipAccessText">The KeyTip text the user requested.</param>
		/// <returns>
		/// <b>true</b> to indicate the control responded to the request; otherwise, <b>false</b>.
		/// </returns>
		bool IKeyTipTarget.NotifyKeyTipAccessed(string keyTipAccessText)
		{
			// Explicit interface members cannot be overridden, so this forwards to the virtual
			// method that subclasses can override.
			return this.OnKeyTipAccessed(keyTipAccessText);
		}

		/// <summary>
		/// The key tip size, the owner and the default location are ignored; the tip is always
		/// drawn at a fixed offset of 8 across and 1 up from the tab.
		/// </summary>
		private static System.Windows.Point CustomKeyTipPlacementCallback(System.Windows.Size keyTipSize, UIElement ownerElement, System.Windows.Point defaultLocation)
		{
			return new System.Windows.Point(8, -1);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the text displayed by the UI to access the control with the keyboard.
		/// This is a dependency property.
		/// </summary>
		[Localizability(LocalizationCategory.Text)]
		public string KeyTipAccessText
		{
			get { return (string)this.GetValue(KeyTipAccessTextProperty); }
			set { this.SetValue(KeyTipAccessTextProperty, value); }
		}

		#endregion

		#region Protected Event Handlers and Overridden Methods

		/// <summary>
		/// Returns a <see cref="System.Windows.Automation.Peers.AutomationPeer"/> for use by the automation infrastructure.
		/// </summary>
		/// <returns>
		/// The <see cref="System.Windows.Automation.Peers.AutomationPeer"/> object for this <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Controls.BackstageTab"/>.
		/// </returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new BackstageTabAutomationPeer(this);
		}

		/// <summary>
		/// Called when the user requests access via the KeyTip system.
		/// </summary>
		/// <param name="keyTipAccessText">The KeyTip text the user requested.</param>
		/// <returns>
		/// <b>true</b> to indicate the control responded to the request; otherwise, <b>false</b>.
		/// </returns>
		protected virtual bool OnKeyTipAccessed(string keyTipAccessText)
		{
			// Returning false after taking focus reports that the request was not consumed, so the
			// KeyTip system keeps handling it after the tab is focused.
			this.Focus();
			return false;
		}
		#endregion
	}
}
