namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// Interface for classes that want to be invoked on the draw of the UI
    /// </summary>
    public interface IMappableItemEx
    {
        /// <summary>
        /// Backdoor method to come into this item when it gets added to the TOC
        /// </summary>
        /// <param name="map"></param>
        /// <param name="groupLayer"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        string[] OnAddToMapEx(Map map, ILayerContainerEdit groupLayer, int index);
        /// <summary>
        /// Backdoor method to come into this item when it gets added to the TOC
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        string[] OnAddToMapEx(Map map);
       
    }
}
