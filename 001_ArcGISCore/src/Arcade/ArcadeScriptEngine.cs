using System.ComponentModel;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Arcade
{
    /// <summary>
    /// The Arcade ScriptEngine class
    /// </summary>
    public sealed class ArcadeScriptEngine : IArcadeScriptEngine
    {
        /// <summary>
        /// Created once in the static constructor; the private constructor keeps callers from
        /// making others.
        /// </summary>
        private static readonly ArcadeScriptEngine _instance;

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArcadeScriptEngine()
        {
        }

        static ArcadeScriptEngine()
        {
            _instance = new ArcadeScriptEngine();
        }

        /// <summary>
        /// Gets a singleton instance of the <see cref="ArcadeScriptEngine"/> class
        /// </summary>
        public static IArcadeScriptEngine Instance => _instance;


        /// <summary>
        /// Create an Arcade evaluator instance
        /// </summary>
        /// <param name="expressionInfo">The CIM expression to evaluate</param>
        /// <param name="profile">The Arcade profile</param>
        /// <returns>The arcade evaluator</returns>
        public ArcadeEvaluator CreateEvaluator(CIMExpressionInfo expressionInfo, ArcadeProfile profile)
        {
            return ArcadeEvaluator.Create(expressionInfo, profile);
        }

        /// <summary>
        /// Required version the Arcade expression needs to run
        /// </summary>
        public string GetRequiredVersion(CIMExpressionInfo expressionInfo, ArcadeProfile profile)
        {
            return ArcadeEvaluator.GetRequiredVersion(expressionInfo, profile);
        }

        /// <summary>
        /// The version of the Arcade scripting engine assemblies
        /// </summary>
        public string GetVersion()
        {
            return ArcadeEvaluator.GetVersion();
        }
    }
}
