using System;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Assistant
{
    /// <summary>
    /// A skill that the AI agent can learn to call. Implement this on any class
    /// </summary>
    public interface IAISkills
    {
        /// <summary>
        /// Return the context the AI agent should know before calls any of the functions on this class
        /// </summary>
        /// <returns></returns>
        public string GetFunctionContext(string functionName) => null;
        /// <summary>
        /// Both overloads default to null, so implementers only override the ones they supply
        /// context for.
        /// </summary>
        public string GetFunctionContext(string[] functionNames) => null;
    }
    /// <summary>
    ///  Only methods marked with this attirubte are able to be used by the AI Agent
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Method, AllowMultiple = false)]
    public sealed class SkillFunctionAttribute : Attribute
    {
        /// <summary>
        /// Without a name argument, Name stays null.
        /// </summary>
        public SkillFunctionAttribute() { }
        /// <summary>
        /// AllowMultiple is false, so each method carries at most one name.
        /// </summary>
        public SkillFunctionAttribute(string name) { this.Name = name; }
        public string Name { get; }
    }
}
