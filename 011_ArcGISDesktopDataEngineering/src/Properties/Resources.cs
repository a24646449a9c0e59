namespace ArcGIS.Desktop.DataEngineering.Properties
{
    /// <summary>The part's resources that its code reads.</summary>
    internal static class Resources
    {
        /// <summary>
        /// The summary toolbox that CalculateStatsUsingTool writes to the temp folder: its Summary tool takes the
        /// table and the fields and reports them in an OUTPUT message (the plainest working form).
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
        ARCPY.AddMessage(""OUTPUT"" + (parameters[1].valueAsText or """"))
        return
";
    }
}
