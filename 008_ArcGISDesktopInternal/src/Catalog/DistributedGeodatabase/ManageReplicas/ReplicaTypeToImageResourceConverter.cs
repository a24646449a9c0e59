/*
 * Maps a replica design type value to an image from the application's resources for WPF binding,
 * looking each image up once and caching it in a field. The three image fields each hold one icon
 * group, and every resource key joins a group name with the icon size. Null input or a type
 * outside the handled cases gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas
{
	public class ReplicaTypeToImageResourceConverter : IValueConverter
	{
		System.Windows.Media.ImageSource ReplicaCheckinCheckout;
		System.Windows.Media.ImageSource ReplicaOneWay;
		System.Windows.Media.ImageSource ReplicaTwoWay;
		/// <summary>
		/// Appended to each resource key, so 24 yields keys such as "TwoWayReplica24".
		/// </summary>
		private int _replicaTypeIconSize = 24;

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null)
			{
				switch ((ESRI.ArcGIS.ItemIndex.EdGDBDesProps.DesignType)value)
				{
					case ESRI.ArcGIS.ItemIndex.EdGDBDesProps.DesignType.CheckInCheckOut:
						// A cached image is returned directly; if the earlier lookup found
						// nothing, the field is still null and the lookup runs again on the next
						// call.
						if (ReplicaCheckinCheckout != null) return ReplicaCheckinCheckout;

						ReplicaCheckinCheckout = Application.Current.Resources[$"CheckInCheckOutReplica{_replicaTypeIconSize}"] as System.Windows.Media.ImageSource;
						return ReplicaCheckinCheckout;
					// Both one-way directions and BothToReplica share the one-way image.
					case ESRI.ArcGIS.ItemIndex.EdGDBDesProps.DesignType.LeftToRightOneWay:
					case ESRI.ArcGIS.ItemIndex.EdGDBDesProps.DesignType.RightToLeftOneWay:
					case ESRI.ArcGIS.ItemIndex.EdGDBDesProps.DesignType.BothToReplica:
						if (ReplicaOneWay != null) return ReplicaOneWay;

						ReplicaOneWay = Application.Current.Resources[$"OneWayReplica{_replicaTypeIconSize}"] as System.Windows.Media.ImageSource;
						return ReplicaOneWay;
					case ESRI.ArcGIS.ItemIndex.EdGDBDesProps.DesignType.TwoWay:
						if (ReplicaTwoWay != null) return ReplicaTwoWay;

						ReplicaTwoWay = Application.Current.Resources[$"TwoWayReplica{_replicaTypeIconSize}"] as System.Windows.Media.ImageSource;
						return ReplicaTwoWay;
				}
			}
			// Reached for null input or a design type that no case matches.
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
