using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core.Metadata
{
    /// <summary>
    /// Definitions of the possible values for current/desired metadata transformation.
    /// </summary>
    public enum MDTransformation
    {
         /// <summary>
         /// -1 means unknown; the other values count up from 0, starting at FGDC.
         /// </summary>
         Unknown = -1, 
         FGDC,
         Sync, // in this case, we will save the metadata both as the original format and in XML. If the original was FGDC, we save it as XML.
         Base,
         InPlace,
         ISO19115_2003,
         ISO19115_1,
        ISO19139,
        ISOCoreProfileOnly,
        Express,
        NativeFGDC,
        Document
    };
}
