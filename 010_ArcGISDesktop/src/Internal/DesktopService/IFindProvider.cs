/*
 * Declares a managed interface, not a COM import, so implementations need not keep member order.
 * It has mostly read-write flags and strings, an int collection index, three get-only checks,
 * Clone, conversion to a CIMLocator and a field-name test.
 */
using ArcGIS.Core.CIM;
namespace ArcGIS.Desktop.Internal.DesktopService
{
    public interface IFindProvider
    {
        bool IsValid { get; set; }

        bool IsAvailable { get; set; }

        bool SupportSuggestions { get; set; }

        bool AllowBatch { get; set; }

        bool Placefinding { get; set; }

        bool Reversegeocode { get; set; }

        string ErrorDescription { get; set; }

        string Name { get; set; }

        string Path { get; set; }

        MapFindProviderType ProviderType { get; set; }

        string ProviderTypeString { get; set; }

        bool ProvidesCandidates { get; set; }

        bool ProvidesSuggestions { get; set; }

        bool IsAGOL { get; set; }

        int IndexInCollection { get; set; }

        IFindProvider Clone();
        CIMLocator ToCimLocator();
        /// <summary>
        /// These three are get-only, so callers cannot assign them through this interface.
        /// </summary>
        bool IsLayerType { get; }
        bool IsTableType { get; }
        bool IsValidEx { get; }
        bool IsProcessed { get; set; }
        string FTSIndexedFields { get; set; }
        bool HasFTSIndex(string fieldName);
    }


}
