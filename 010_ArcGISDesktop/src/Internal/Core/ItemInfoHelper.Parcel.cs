using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core
{
	public partial class ItemInfoHelper
	{
		/// <summary>
		/// The parcel dataset's rules, read as the relationship class's rules are; null when there is no item or the read fails.
		/// </summary>
		public static Task<INativePropertySet?> GetParcelRulesPropertiesFromItemInfoAsync(ItemInfoValue? itemInfoValue)
		{
			if (!itemInfoValue.HasValue)
			{
				return Task.FromResult((INativePropertySet)null);
			}
			return QueuedTask.Run(delegate
			{
				try
				{
					ItemInfoValue itemInfoValue2 = itemInfoValue.Value;
					return ItemInfoService.GetParcelRulesPropertiesFromItemInfo(ref itemInfoValue2);
				}
				catch
				{
					return (INativePropertySet)null;
				}
			});
		}
	}
}
