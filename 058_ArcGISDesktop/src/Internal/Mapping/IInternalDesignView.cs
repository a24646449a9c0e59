using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
	// IInternalDesignView
	/// <summary>
	/// Allow access to internal callable code from UI or c#
	/// </summary>
	public interface IInternalDesignView
	{
		/// <summary>
		/// The selected fields are optional; when null, none are passed.
		/// </summary>
		Task<Pane> OpenFieldsViewFromMapMemberAsync(MapMember mapMember, string[] seletedFields = null);
	}
}
