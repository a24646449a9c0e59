/*
 * Typed skill identifiers backed by the strings in Constants; the private constructor limits
 * values to the listed properties. Each property access builds a new instance and no equality is
 * defined, so compare Value or ToString() results rather than references. For example,
 * SQL_GENERATION.Value is "sqlGeneration".
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient;

public sealed class SkillName
{
    public static SkillName SQL_GENERATION => new SkillName(Constants.SqlGeneration);

    public static SkillName SQL_WHERE_CLAUSE_GENERATION => new SkillName(Constants.SqlWhereClauseGeneration);

    public static SkillName GRAPH_QUERY_GENERATION => new SkillName(Constants.GraphQueryGeneration);

    public static SkillName DOC_CHAT => new SkillName(Constants.DocChat);
    
    public static SkillName DOC_AI_ASSISTANT => new SkillName(Constants.DocAIAssistant);
    
    public static SkillName DATA_QUALITY => new SkillName(Constants.DataQuality);

    public static SkillName ARCPY_CODE_GENERATION => new SkillName(Constants.ArcpyCodeGeneration);

    public static SkillName ARCADE_CODE_GENERATION => new SkillName(Constants.ArcadeCodeGeneration);

    public string Value { get; private set; }

    private SkillName(string value)
    {
        Value = value;
    }

    public override string ToString() => Value;
}
