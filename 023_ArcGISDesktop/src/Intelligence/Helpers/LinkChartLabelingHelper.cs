using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    /// <summary>
    /// The label fonts of the link chart entities selected in the contents (else of its selected relationships):
    /// read for the font boxes, and written to the most recently selected link chart.
    /// </summary>
    internal static class LinkChartLabelingHelper
    {
        /// <summary>
        /// One font per selected entity (else relationship), in selection order: its label font family and type,
        /// with the style name given.
        /// </summary>
        public static Task<FontInfos> QuerySelectedFonts(string fontStyleName)
        {
            var entities = LinkChartTOCHelper.GetSelectedEntities();
            var fonts = entities.Count != 0
                ? entities.Select(x => (x.LabelingInfo?.FontFamilyName, x.LabelingInfo?.FontType ?? default)).ToList()
                : LinkChartTOCHelper.GetSelectedRelationships().Select(x => (x.LabelingInfo?.FontFamilyName, x.LabelingInfo?.FontType ?? default)).ToList();

            var fontInfos = new FontInfos(fonts.Count);
            for (int i = 0; i < fonts.Count; i++)
            {
                fontInfos.fontNames[i] = fonts[i].Item1;
                fontInfos.fontStyles[i] = fontStyleName;
                fontInfos.fontTypes[i] = fonts[i].Item2;
            }
            return Task.FromResult(fontInfos);
        }

        /// <summary>
        /// Sets font i on the i-th selected entity (else relationship); the last font goes to the items past the
        /// end of the lists.
        /// </summary>
        public static async Task ApplyFontAsync(IList<string> fontNames, IList<string> fontStyles, IList<FontType> fontTypes)
        {
            if (LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChart is not IInternalLinkChart linkChart ||
                fontNames == null || fontStyles == null || fontTypes == null ||
                fontNames.Count == 0 || fontStyles.Count == 0 || fontTypes.Count == 0)
                return;

            var entities = LinkChartTOCHelper.GetSelectedEntities().ToArray();
            if (entities.Length != 0)
            {
                await linkChart.UpdateEntitiesAsync(entities, LinkChartEntityProperty.LabelingInfo_FontFamilyName, PerItem(fontNames, entities.Length));
                await linkChart.UpdateEntitiesAsync(entities, LinkChartEntityProperty.LabelingInfo_FontStyleName, PerItem(fontStyles, entities.Length));
                await linkChart.UpdateEntitiesAsync(entities, LinkChartEntityProperty.LabelingInfo_FontType, PerItem(fontTypes, entities.Length));
                return;
            }

            var relationships = LinkChartTOCHelper.GetSelectedRelationships().ToArray();
            if (relationships.Length != 0)
            {
                await linkChart.UpdateRelationshipsAsync(relationships, LinkChartRelationshipProperty.LabelingInfo_FontFamilyName, PerItem(fontNames, relationships.Length));
                await linkChart.UpdateRelationshipsAsync(relationships, LinkChartRelationshipProperty.LabelingInfo_FontStyleName, PerItem(fontStyles, relationships.Length));
                await linkChart.UpdateRelationshipsAsync(relationships, LinkChartRelationshipProperty.LabelingInfo_FontType, PerItem(fontTypes, relationships.Length));
            }
        }

        private static object[] PerItem<T>(IList<T> values, int count) =>
            Enumerable.Range(0, count).Select(i => (object)values[Math.Min(i, values.Count - 1)]).ToArray();
    }
}
