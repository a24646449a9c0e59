/*
 * Defines the choice lists for knowledge graph analytics: community detection algorithms, how
 * centrality scores are scaled, whether centrality uses documents, and where a command was started
 * from. The enums marked with LocalizedEnumTypeConverter give each member a LocalizedCaption token
 * for that converter to use.
 */
using System.ComponentModel;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{

    [TypeConverter(typeof(LocalizedEnumTypeConverter))]
    public enum CommunityDetectionAlgorithm
    {
        [LocalizedCaption(Token = "Lch_CommunityDetection_Louvain")]
        Louvain,

        [LocalizedCaption(Token = "Lch_CommunityDetection_GirvanNewman")]
        GirvanNewman,

        [LocalizedCaption(Token = "Lch_CommunityDetection_Biconnected")]
        Biconnected,

        [LocalizedCaption(Token = "Lch_CommunityDetection_WeaklyConnected")]
        WeaklyConnected,

        [LocalizedCaption(Token = "Lch_CommunityDetection_StronglyConnected")]
        StronglyConnected,

        /// <summary>
        /// Takes the implicit value 5; members 0 to 4 match CommunityDetectionAlgo, which has no
        /// label propagation entry.
        /// </summary>
        [LocalizedCaption(Token = "Lch_CommunityDetection_LabelPropagation")]
        LabelPropagation
    }

    [TypeConverter(typeof(LocalizedEnumTypeConverter))]
    public enum CentralityScores
    {
        [LocalizedCaption(Token = "Lch_CentralityScores_Raw")]
        Raw,

        [LocalizedCaption(Token = "Lch_CentralityScores_NormalizeGlobally")]
        NormalizeGlobally,

        [LocalizedCaption(Token = "Lch_CentralityScores_NormalizeByComponent")]
        NormalizeByComponent,
    }

    public enum CentralityWithDocuments
    {
        Yes = 0,
        /// <summary>The analyses' names: documents used as asked (Yes), or, when not asked, only where they are global (No).</summary>
        AlwaysUseDocuments = Yes,
        /// <summary>
        /// Refers to No, which is declared below; C# allows this forward reference, so this member
        /// equals 1 and AlwaysUseDocuments equals 0.
        /// </summary>
        WhenAreGlobalDocuments = No,
        No = 1
    }

    public enum ClickedFrom
    {
        Ribbon = 0,
        ContextMenu = 1
    }
    
}
