/*
 * Maps each TIN surface type to a localized display label and each label back to its type,
 * exposing both directions as read-only dictionaries built once during static initialization. The
 * reverse map is derived from the forward one, so adding an entry to the forward table is enough
 * to keep both directions in step.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset.Analyst3DDatasetUtils
{
    #region Analyst3DDataset shared class definitions

    public static class GeneralUtils
    {
        /// <summary>
        /// Forward table of eleven surface types; every label here must be distinct, since the
        /// reverse map uses the labels as its keys.
        /// </summary>
        private static Dictionary<esriTinSurfaceType, string> _stToStringDict = new Dictionary<esriTinSurfaceType, string>()
        {
            { esriTinSurfaceType.esriTinMassPoint, LocalResources.LASPropertyPagesRes.MassPoints },
            { esriTinSurfaceType.esriTinHardLine, LocalResources.LASPropertyPagesRes.HardLine },
            { esriTinSurfaceType.esriTinSoftLine, LocalResources.LASPropertyPagesRes.SoftLine },
            { esriTinSurfaceType.esriTinHardClip, LocalResources.LASPropertyPagesRes.HardClip },
            { esriTinSurfaceType.esriTinSoftClip, LocalResources.LASPropertyPagesRes.SoftClip },
            { esriTinSurfaceType.esriTinHardErase, LocalResources.LASPropertyPagesRes.HardErase },
            { esriTinSurfaceType.esriTinSoftErase, LocalResources.LASPropertyPagesRes.SoftErase },
            { esriTinSurfaceType.esriTinHardReplace, LocalResources.LASPropertyPagesRes.HardReplace },
            { esriTinSurfaceType.esriTinSoftReplace, LocalResources.LASPropertyPagesRes.SoftReplace },
            { esriTinSurfaceType.esriTinHardValueFill, LocalResources.LASPropertyPagesRes.HardValFill },
            { esriTinSurfaceType.esriTinSoftValueFill, LocalResources.LASPropertyPagesRes.SoftValFill }
        };

        /// <summary>
        /// ReadOnlyDictionary wraps the dictionary rather than copying it, so callers see the same
        /// entries but cannot add or remove any.
        /// </summary>
        private static ReadOnlyDictionary<esriTinSurfaceType, string> _readOnlySurfaceTypeToStringDict = new ReadOnlyDictionary<esriTinSurfaceType, string>(_stToStringDict);
        public static ReadOnlyDictionary<esriTinSurfaceType, string> SurfaceTypeToStringDict { get { return _readOnlySurfaceTypeToStringDict; } }

        /// <summary>
        /// Static field initializers run in textual order, so this must stay below the forward
        /// table; ToDictionary throws on a duplicate label, which would make the type's
        /// initialization fail.
        /// </summary>
        private static Dictionary<string, esriTinSurfaceType> _strToSTDict = _stToStringDict.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);

        private static ReadOnlyDictionary<string, esriTinSurfaceType> _readOnlyStrToSTDict = new ReadOnlyDictionary<string, esriTinSurfaceType>(_strToSTDict);
        public static ReadOnlyDictionary<string, esriTinSurfaceType> StringToSurfaceTypeDict { get { return _readOnlyStrToSTDict; } }
    }
    #endregion
}
