/*
 * Fixed strings for the client: URL schemes, skill names, resource path segments, the JSON media
 * type and the token header name. Each member is a get-only expression property except
 * ArcpyCodeGeneration.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient;

public static class Constants
{
    public static string Http => @"http";
    public static string Https => @"https";
    public static string SqlGeneration => @"sqlGeneration";
    public static string SqlWhereClauseGeneration => @"sqlWhereClauseGeneration";
    public static string GraphQueryGeneration => @"graphQueryGeneration";
    public static string DocChat => @"doc_chat";
    public static string DocAIAssistant => @"doc_ai_assistant";
    public static string SkillsResource => @"skills";
    public static string ChatResource => @"chat";
    public static string JsonMediaType => @"application/json";
    /// <summary>
    /// HttpClientProxy adds a content header with this name to carry the token.
    /// </summary>
    public static string TokenHeaderName => @"token";
    public static string DataQuality => @"data_quality";
    public static string APIResource => @"api";
    public static string PredictRules => @"predictRules";
    /// <summary>
    /// This member is a static field rather than a property. SkillName reads it on each access, so
    /// assigning to it changes every later ARCPY_CODE_GENERATION value.
    /// </summary>
    public static string ArcpyCodeGeneration = @"arcpy_code_generation";
    public static string ArcadeCodeGeneration => @"arcade_generation";
    public static string DataQualitySuggestRules => @"suggest-rules";
}
