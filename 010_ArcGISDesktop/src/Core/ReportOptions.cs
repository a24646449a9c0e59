using static ArcGIS.Desktop.Internal.Core.SettingsHelper;
using System;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Methods related to the ArcGIS Pro Report settings
	/// </summary>
	public class ReportOptions
	{
		/// <summary>
		/// Created only within this assembly.
		/// </summary>
		internal ReportOptions() { }

		#region Report Options

		/// <summary>
		/// Gets or sets the custom report template file path that is used when "Custom" radio button is checked in "Report" properties. Applicable only to grid and map series reports.
		/// </summary>
		/// <value>
		/// Path to the custom report template.
		/// </value>
		/// <remarks>This option replicates the "Custom" setting in the "Report" Options under Geoprocessing Options.</remarks>
		public string ReportCustomTemplatePath
		{
			get { return LayoutSettings.ReportCustomTemplatePath; }
			// Null or empty is ignored, so the custom template cannot be cleared here.
			set
			{
				// do not set empty values
				if (String.IsNullOrEmpty(value))
					return;

				if (value != LayoutSettings.ReportCustomTemplatePath)
				{
					LayoutSettings.ReportCustomTemplatePath = value;
					LayoutSettings.Commit();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [preview all pages]. Note setting PreviewAllPages to true will change NumberOfPreviewPages to 0. 
		/// </summary>
		/// <value>
		///   <c>true</c> if [preview all pages]; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>This option replicates the "Report Preview All Pages" setting in the "Report" Options.</remarks>
		public bool PreviewAllPages
		{
			// Zero preview pages means all pages.
			get { return NumberOfPreviewPages == 0; }
			set
			{
				// Setting false does nothing; to leave all-pages mode, set NumberOfPreviewPages to
				// a nonzero allowed value.
				if (value == true)
				{
					LayoutSettings.NumPreviewPages = 0;
					LayoutSettings.Commit();
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of pages to preview.
		/// </summary>
		/// <value>
		/// Number of pages to preview.
		/// </value>
		/// <remarks>This option replicates the "Number of Preview Pages" setting in the "Report" Options.</remarks>
		public int NumberOfPreviewPages
		{
			get { return LayoutSettings.NumPreviewPages; }
			set
			{
				// Values outside the allowed list are ignored without error.
				if (LayoutSettings.ValidListofOfNumPreviewPages.Contains(value) == false)
					return;

				if (value != LayoutSettings.NumPreviewPages)
				{
					LayoutSettings.NumPreviewPages = value;
					LayoutSettings.Commit();
				}
			}
		}


		#endregion Report Options
	}
}
