/*
 * Pairs CIM LAS stretch types and stretch statistics sources with localized display names, as list
 * items for the stretch symbolizer view's resource dictionary. GetItems builds the lists, and
 * FindItem maps a CIM value back to an item by its position, so it depends on the order GetItems
 * adds them. Stretch-type lists are built new on each call, while stats items come from one shared
 * static collection.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using CIM = ArcGIS.Core.CIM;
using LocalRes = ArcGIS.Desktop.Internal.Analyst3D.LocalResources.SurfaceLayerRendererRes;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
	/// <summary>
	/// Interaction logic for LASStretchSymbolizerView.xaml
	/// </summary>
	internal partial class LASStretchSymbolizerView : ResourceDictionary
	{
		public LASStretchSymbolizerView()
		{
		}
	}

	internal class StretchTypeItem : ViewModelBase
	{
		public StretchTypeItem(CIM.LASStretchType stretchType, string name)
		{
			StretchType = stretchType;
			Name = name;
		}
		public CIM.LASStretchType StretchType { get; set; }
		public string Name { get; set; }

		public static ObservableCollection<StretchTypeItem> GetItems(bool bIncludeStdDevStretch)
		{
			ObservableCollection<StretchTypeItem> types = new ObservableCollection<StretchTypeItem>();
			types.Add(new StretchTypeItem(CIM.LASStretchType.None, LocalRes.LASStretchTypeNone));
			types.Add(new StretchTypeItem(CIM.LASStretchType.MinMax, LocalRes.LASStretchTypeMinMax));
			if (bIncludeStdDevStretch)
				types.Add(new StretchTypeItem(CIM.LASStretchType.StdDev, LocalRes.LASStretchTypeStdDev));
			return types;
		}


		/// <summary>
		/// Picks items by index, not by comparing StretchType. For example, StdDev looked up in a
		/// two-item list built without it returns li[0], the None item. The list must hold at least
		/// two items.
		/// </summary>
		public static StretchTypeItem FindItem(ObservableCollection<StretchTypeItem> types, CIM.LASStretchType type)
		{
			var li = types.ToList();
			switch (type)
			{
				case CIM.LASStretchType.None: return li[0];
				case CIM.LASStretchType.MinMax: return li[1];
				case CIM.LASStretchType.StdDev:
				default: if (li.Count > 2) return li[2]; return li[0];
			}
		}
	}
	internal class StretchStatsTypeItem : ViewModelBase
	{
		public StretchStatsTypeItem(CIM.LASStretchStatsType stretchType, string name)
		{
			StretchStatsType = stretchType;
			Name = name;
		}
		public CIM.LASStretchStatsType StretchStatsType { get; set; }
		public string Name { get; set; }

		public static StretchStatsTypeItem FindItem(ObservableCollection<StretchStatsTypeItem> types, CIM.LASStretchStatsType type)
		{
			var li = types.ToList();
			switch (type)
			{
				case CIM.LASStretchStatsType.Dataset: return li[0];
				case CIM.LASStretchStatsType.GlobalStatsValues: return li[1];
				// Any stats type other than Dataset maps to the global statistics item.
				default: return li[1];
			}
		}

		/// <summary>
		/// Shared by every caller and filled only on the first GetItems call, so all callers get
		/// this same collection.
		/// </summary>
		static ObservableCollection<StretchStatsTypeItem> _items = new ObservableCollection<StretchStatsTypeItem>();
		public static ObservableCollection<StretchStatsTypeItem> GetItems()
		{
			if (_items.Count == 0)
			{
				_items.Add(new StretchStatsTypeItem(CIM.LASStretchStatsType.Dataset, LocalRes.LASStretchValueSourceTypeDataset));
				_items.Add(new StretchStatsTypeItem(CIM.LASStretchStatsType.GlobalStatsValues, LocalRes.LASStretchValueSourceTypeGlobalStats));
			}
			return _items;
		}
	}
}
