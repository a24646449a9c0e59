using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using static ArcGIS.Desktop.Internal.Core.SettingsHelper;
using System;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Methods related to the ArcGIS Pro Layout settings (under Geoprocessing)
	/// </summary>
	public class LayoutOptions
	{
		/// <summary>
		/// Created only within this assembly.
		/// </summary>
		internal LayoutOptions() { }

		#region Layout Options

		/// <summary>
		/// Gets or sets a boolean value that indicates whether the layout tool should remain active after having been used.
		/// </summary>
		/// <value>
		///   <c>true</c> if layout remain active after the tool is used; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>This option replicates the "Keep the last tool active after using it" setting in the "Layout " Options.</remarks>
		public bool KeepLastToolActive
		{
			get { return LayoutSettings.LastToolActive; }
			set
			{
				// Commits only when the value actually changes, avoiding needless writes.
				if (value != LayoutSettings.LastToolActive)
				{
					LayoutSettings.LastToolActive = value;
					LayoutSettings.Commit();
				}
			}
		}

		/// <summary>
		/// Gets or sets a boolean value that indicates whether users will be warned when updating layout with unassociated surrounds.
		/// </summary>
		/// <value>
		///   <c>true</c> if users are warned when updating layout with unassociated surrounds; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>This option replicates the "Warn about layout updates with unassociated surrounds" setting in the "Layout" Options.</remarks>
		public bool WarnAboutAssociatedSurrounds
		{
			get { return LayoutSettings.WarnAboutAssociatedSurrounds; }
			set
			{
				if (value != LayoutSettings.WarnAboutAssociatedSurrounds)
				{
					LayoutSettings.WarnAboutAssociatedSurrounds = value;
					LayoutSettings.Commit();
				}
			}
		}

		/// <summary>
		/// Gets or sets the default layout template path.
		/// </summary>
		/// <value>
		/// Path to the default layout file.
		/// </value>
		/// <remarks>This option replicates the "Default layout file" setting in the "Layout" Options.</remarks>
		public string LayoutTemplatePath
		{
			get { return LayoutSettings.LayoutTemplatePath; }
			// Null or empty is ignored, so the template path can never be cleared through this
			// property.
			set
			{
				// do not set empty values
				if (String.IsNullOrEmpty(value))
					return;

				if (value != LayoutSettings.LayoutTemplatePath)
				{
					LayoutSettings.LayoutTemplatePath = value;
					LayoutSettings.Commit();
				}
			}
		}

		/// <summary>
		/// Gets the default guide color. 
		/// </summary>
		public CIMColor DefaultGuideColor
		{
			get { return LayoutSettings.DefaultGuideColor; }
		}

		/// <summary>
		/// Gets (get only) the guide color setting for layouts in ArcGIS Pro. A return value of null indicates that the user has chosen the "Recommended" option. 
		/// </summary>
		/// <returns></returns>
		public CIMColor GetGuideColor()
		{
			Interop.ThrowOnWrongThread();

			// A null result means the Recommended option; a non-color object also yields null
			// because of the as cast.
			return XmlUtil.DeserializeCIMObject(LayoutSettings.GuideColorXml) as CIMColor;
		}

		/// <summary>
		/// Sets the guide color setting for layouts in ArcGIS Pro.
		///</summary>
		///<param name="color">Color to be used as guide color. If null is provided, the default color will be restored.</param>
		public void SetGuideColor(CIMColor color)
		{
			// Thread check first, then serialize, store and commit, so the guide color takes
			// effect immediately.
			Interop.ThrowOnWrongThread();

			// serialize a CIM color
			string colorAsSerialized = XmlUtil.SerializeCartoXObject(color);
			LayoutSettings.SetGuideColor(colorAsSerialized);

			// the expectation from the APIs perspective is that user code will call setter and then immediately commit so the user
			// sees the effect
			LayoutSettings.Commit();
		}
		#endregion Layout Options
	}
}
