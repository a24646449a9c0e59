/*
 * Represents one selectable map product specification for a meter reference element, giving it a
 * thumbnail, a caption, a tooltip and a licensing check. The constructor picks the US National
 * Grid icon for USTOPO and the generic meter reference icon for every other type, then sets a
 * caption for each known type. Equality compares only the specification type, and IsLicensed
 * accepts either the general topographic license or the license specific to the type.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class MeterReferenceTypeItem : IEquatable<MeterReferenceTypeItem>
	{
		private ImageSource _thumbnail;

		internal MeterReferenceTypeItem(MapProductSpecType type)
		{
			ProductSpecification = type;

			// On a newly built instance this is always null, so a thumbnail is always assigned
			// here.
			if (Thumbnail == null)
			{
				if (ProductSpecification == MapProductSpecType.USTOPO)
					Thumbnail = Application.Current.Resources["USNationalGridReference16"] as ImageSource;
				else
					Thumbnail = Application.Current.Resources["MeterReference16"] as ImageSource;
			}

			// Types not listed below leave Caption null.
			switch (type)
			{
				case MapProductSpecType.TLM:
					Caption = Properties.Resources.TopographicMaps;
					break;
				case MapProductSpecType.ICM:
					Caption = Properties.Resources.ImageCityMaps;
					break;
				case MapProductSpecType.JointOperationGraphics:
					Caption = Properties.Resources.JointOperationGraphics;
					break;
				case MapProductSpecType.USTOPO:
					Caption = Topographic.LocalResources.TopographicRes.USTopographicMaps;
					break;
			}
		}

		public bool Equals(MeterReferenceTypeItem other)
		{
			// Two items are equal when they share a specification type, whatever their captions or
			// thumbnails.
			if (ProductSpecification == other.ProductSpecification)
				return true;
			return false;
		}

		internal MapProductSpecType ProductSpecification { get; set; }

		public string Caption { get; set; }

		public ImageSource Thumbnail
		{
			get { return _thumbnail; }
			// The setter stores the image returned by Util.GetConcurrentReadOnlyImage, not the
			// value it is given.
			private set { _thumbnail = Util.GetConcurrentReadOnlyImage(value); }
		}

		public bool IsLicensed
		{
			get
			{
				// The general topographic license covers every type; without it, USTOPO needs the
				// US license and all other types need the military license.
				if (LicenseUtil.IsLicensed(LicenseCode.TopographicMapping))
					return true;
				else if (ProductSpecification == MapProductSpecType.USTOPO)
					return LicenseUtil.IsLicensed(LicenseCode.USTopographicMapping);
				else
					return LicenseUtil.IsLicensed(LicenseCode.MilitaryTopographicMapping);
			}
		}

		public string ToolTip
		{
			get
			{
				switch (ProductSpecification)
				{
					case MapProductSpecType.TLM:
						return Properties.Resources.TopographicMaps;
					case MapProductSpecType.ICM:
						return Properties.Resources.ImageCityMaps;
					case MapProductSpecType.JointOperationGraphics:
						return Properties.Resources.JointOperationGraphics;
					case MapProductSpecType.USTOPO:
						return Topographic.LocalResources.TopographicRes.USTopographicMaps;
				}
				// Unlisted types get an empty tooltip, while their Caption stays null.
				return string.Empty;
			}
		}
	}
}
