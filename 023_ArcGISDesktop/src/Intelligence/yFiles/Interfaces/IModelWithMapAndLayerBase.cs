using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.yFiles.Interfaces
{
    /// <summary>
    /// A model that refers to a map and to one layer or table of it by URI. GetMapMember stays on
    /// the class (the Json serializer cannot take a property and a method of one name).
    /// </summary>
    internal interface IModelWithMapAndLayerBase : IModelWithMapBase
    {
        string LayerUri { get; }

        Task<MapMember> GetMapMemberAsync();
    }
}
