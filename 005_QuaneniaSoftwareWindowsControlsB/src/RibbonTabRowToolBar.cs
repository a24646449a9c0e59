namespace QuaneniaSoftware.Windows.Controls.Bars
{
	using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Windows.Controls;

	/// <summary>
	/// Represents a tool bar that displays tabs.
	/// </summary>
	[ToolboxItem(false)]
	public class RibbonTabRowToolBar : ItemsControl
	{
		// Members
		private object itemBeingGenerated = null;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonTabRowToolBar"/> class.
		/// </summary>
		public RibbonTabRowToolBar()
		{
			this.DefaultStyleKey = typeof(RibbonTabRowToolBar);
		}
		
		/// <inheritdoc />
		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			if (element != null)
			{
				// This undoes the bindings made in PrepareContainerForItemOverride so a recycled
				// or discarded container no longer tracks this toolbar's properties.
				BarsHelper.ClearCommonParentElementPropertyBindings(element);
			}
			
			base.ClearContainerForItemOverride(element, item);
		}

		/// <summary>
		/// Returns the element that is used to display an item in the <see cref="RibbonTabRowToolBar"/> control.
        /// </summary>
        /// <returns>Returns the element that is used to display an item in the <see cref="RibbonTabRowToolBar"/> control.</returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			// Immediately clear the saved item
			var tempItem = this.itemBeingGenerated;
			// The saved item is cleared before anything else so that a later container request
			// with no preceding IsItemItsOwnContainerOverride call never reuses a stale item.
			this.itemBeingGenerated = null;
			
			// Create the container
			var selector = BarControlService.GetItemContainerTemplateSelector(this);
			// When there is no selector, or the selector yields no container, this falls back to
			// the default ItemsControl container.
			return (selector != null ? BarsHelper.CreateItemsControlContainer(selector, this, tempItem) : null)
				?? base.GetContainerForItemOverride();
		}
		
		/// <inheritdoc />
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			bool result =  base.IsItemItsOwnContainerOverride(item);
		
			// Only items that need a generated container are remembered; WPF calls this check just
			// before GetContainerForItemOverride, which is the only place the item is available to
			// the selector.
			if (!result)
				this.itemBeingGenerated = item;
				
			return result;
		}
		
		/// <summary>
		/// Returns class-specific instances of the <see cref="AutomationPeer"/> class.
		/// </summary>
		/// <returns>An <see cref="AutomationPeer"/> object for the <see cref="RibbonTabRowToolBar"/>.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
		{
            return new RibbonTabRowToolBarAutomationPeer(this);
		}
		
		/// <inheritdoc />
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			if (element != null)
			{
				// Each container is bound to common properties of this toolbar before base
				// preparation, so it inherits them from the start.
				BarsHelper.BindToCommonPropertiesFromParentElement(element, this);
			}
			
			base.PrepareContainerForItemOverride(element, item);
		}
	}
}
