/*
 * Defines the policy for closed paths, whose members carry localized captions, and the kinds of
 * data model filter.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    [TypeConverter(typeof(LocalizedEnumTypeConverter))]
    public enum ClosedPathPolicy
    {
        [LocalizedCaption(Token = "Ffp_ForbidClosedPathsCaption")]
        Forbid,

        [LocalizedCaption(Token = "Ffp_AllowClosedPathsCaption")]
        Allow,

        [LocalizedCaption(Token = "Ffp_EnforceClosedPathsCaption")]
        Enforce
    }
    public enum DataModelFilterType
    {
        Types,
        /// <summary>
        /// Aliases Types, so both are 0; Properties then takes 1 and FieldTypes takes 2.
        /// </summary>
        FullTexts = Types,
        Properties,
        FieldTypes
    }
}
