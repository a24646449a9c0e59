namespace ArcGIS.Desktop.DataEngineering.Properties
{
    /// <summary>The part's resources that its code reads.</summary>
    internal static class Resources
    {
        /// <summary>
        /// The summary toolbox that CalculateStatsUsingTool writes to the temp folder: its Summary tool reads the
        /// table's fields and reports each one's count, minimum, maximum and mean as JSON in an OUTPUT message.
        /// </summary>
        internal static string ss => @"
import arcpy as ARCPY
class Toolbox(object):
    def __init__(self):
        self.label = ""Toolbox""
        self.alias = """"
        self.tools = [Summary]
class Summary(object):
    def __init__(self):
        self.label = ""Summary""
        self.canRunInBackground = False
    def getParameterInfo(self):
        param0 = ARCPY.Parameter(displayName=""Input Table"", name=""in_table"", datatype=""GPTableView"", parameterType=""Required"", direction=""Input"")
        param1 = ARCPY.Parameter(displayName=""Fields"", name=""fields"", datatype=""GPString"", parameterType=""Optional"", direction=""Input"")
        return [param0, param1]
    def execute(self, parameters, messages):
        import json
        stats = {}
        for field in [f.strip() for f in (parameters[1].valueAsText or """").replace("","", "";"").split("";"") if f.strip()]:
            values = [row[0] for row in ARCPY.da.SearchCursor(parameters[0].valueAsText, [field]) if row[0] is not None]
            numbers = [v for v in values if isinstance(v, (int, float))]
            stats[field] = {""count"": len(values)}
            if numbers:
                stats[field].update(min=min(numbers), max=max(numbers), mean=sum(numbers) / len(numbers))
        ARCPY.AddMessage(""OUTPUT"" + json.dumps(stats))
        return
";
    }
}
