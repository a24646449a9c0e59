/*
 * Single async member reports whether the output holds any features.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Product.Model;

internal interface IFgdbFeatureClassOutput
{
    #region Methods

    Task<bool> HasFeaturesAsync();

    #endregion Methods
}
