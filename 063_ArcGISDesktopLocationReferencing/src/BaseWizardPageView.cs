/*
 * Gives every wizard page view a new instance of its VM type as DataContext when it is
 * constructed.
 */
using System;
using System.Windows.Controls;

namespace ArcGIS.Desktop.LocationReferencing
{
	internal abstract class BaseWizardPageView<VM> : UserControl where VM : BaseWizardPageVM
	{
		protected BaseWizardPageView()
		{
			this.DataContext = Activator.CreateInstance(typeof(VM));
		}
	}
}
