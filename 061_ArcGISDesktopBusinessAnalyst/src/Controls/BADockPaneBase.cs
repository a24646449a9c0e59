/*
 * Base dock pane whose content is a control supplied by the subclass, bound to a view model that
 * the subclass also supplies.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.BusinessAnalyst.Controls
{ 
	internal abstract class BADockPaneBase<TView, TViewModel> : ArcGIS.Desktop.Framework.Contracts.DockPane
		where TView : Control
		where TViewModel : PropertyChangedBase
	{
		#region Properties

		public abstract TView View { get; }

		public abstract TViewModel ViewModel { get; }

		#endregion


		#region DockPane implementation

		protected override void OnActivate(bool isActive)
		{
			base.OnActivate(isActive);
		}

		protected override Control OnCreateContent()
		{
			// With no view, the framework's default content is used and the view model is never
			// bound; otherwise the view model becomes the view's data context.
			if (View == null)
				return base.OnCreateContent();

			View.DataContext = ViewModel;

			return View;
		}
		#endregion
	}
}
