/*
 * Code-behind for a WPF user control that loads its XAML layout and forwards the schema combo
 * box's opened event to the view model set as its DataContext, which fills the dropdown.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.DataGrid;

namespace ArcGIS.Desktop.Internal.Catalog
{
	internal partial class GeodatabaseConnectionView : UserControl
	{
		public GeodatabaseConnectionView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// If DataContext is null or another type, the cast yields null and the event is ignored.
		/// </summary>
		protected void SchemaListComboOpened(object sender, EventArgs e)
		{
			GeodatabaseConnectionViewModel cvm = DataContext as GeodatabaseConnectionViewModel;

			if (cvm != null) cvm.OnSchemaDropdownList();
		}
	}
}
