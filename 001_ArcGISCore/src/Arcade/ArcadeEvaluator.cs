using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Arcade
{
	/// <summary>
	/// Arcade evaluator.
	/// </summary>
	public sealed class ArcadeEvaluator : CoreObjectsBase
	{
		#region Private members
		private ExpressionReturnType _returnType;
		#endregion

		#region Constructors

		private ArcadeEvaluator(IntPtr handle)
		{
		   Attach(handle);
		}
		#endregion

		#region CoreObjectsBase Overrides
		protected override Guid GetCLSID()
		{
			return Guid.Empty;
		}
		#endregion

		#region Internal members
		/// <summary>
		/// Builds an evaluator that owns a native script engine handle. Parse failures surface as
		/// ParsingException with the engine's line number; the CIM is serialized first so the
		/// engine parses the same form stored in the map.
		/// </summary>
		internal static ArcadeEvaluator Create(CIMExpressionInfo expressionInfo, ArcadeProfile profile)
		{
			if (expressionInfo == null)
				throw new ArgumentNullException(@"expressionInfo");
			ValidateThread();
			string expressionAsCIM = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(expressionInfo);
			IntPtr handle = Internal.Interop.Arcade.CreateScriptEngineHandle();
			// The handle is attached before Init so GetError can read the engine's parse error
			// through ValidateCall on this instance.
			ArcadeEvaluator arcadeEvaluator = new ArcadeEvaluator(handle);
			arcadeEvaluator.Profile = profile;
			try
			{
				Internal.Interop.Arcade.Init(handle, expressionAsCIM, profile);
			}
			catch
			{
				(var errorMessage, int lineNumber) = arcadeEvaluator.GetError();
				throw new ParsingException(errorMessage, lineNumber);
			}
			try
			{
				// A null list from the engine becomes an empty array, so ProfileVariablesUsed is
				// never null after Create returns.
				string[] variables = Internal.Interop.Arcade.GetProfileVariablesUsed(handle) ?? new string[0];
				arcadeEvaluator.ProfileVariablesUsed = Array.AsReadOnly(variables);
			}
			catch (COMException)
			{
				throw new Exception(@"Operation failed");
			}
			// The return type is captured here and reused by every Evaluate call on this
			// evaluator.
			arcadeEvaluator._returnType = expressionInfo.ReturnType;
			return arcadeEvaluator;
		}

		/// <summary>
		/// Parses the expression only to ask which engine version it needs; an evaluator wraps the
		/// handle created here only so it is released afterwards.
		/// </summary>
		internal static string GetRequiredVersion(CIMExpressionInfo expressionInfo, ArcadeProfile profile)
		{
			if (expressionInfo == null)
				throw new ArgumentNullException(@"expressionInfo");
			ValidateThread();
			string expressionAsCIM = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(expressionInfo);
			IntPtr handle = Internal.Interop.Arcade.CreateScriptEngineHandle();
			using (new ArcadeEvaluator(handle))
				return Internal.Interop.Arcade.GetRequiredVersion(handle, expressionAsCIM, profile);
		}

		internal static string GetVersion()
		{
			ValidateThread();
			IntPtr handle = Internal.Interop.Arcade.CreateScriptEngineHandle();
			using (new ArcadeEvaluator(handle))
				return Internal.Interop.Arcade.GetVersion(handle);
		}
		#endregion

		#region Public members

		/// <summary>
		/// Evaluate the Arcade expression with the specified profile variables.
		/// </summary>
		/// <param name="profileVariables">The profile variables.</param>
		/// <returns>The evaluation result.</returns>
		/// <exception cref="ArcGIS.Core.Arcade.InvalidProfileVariableException">Thrown when the profile variable is invalid.</exception>
		/// <exception cref="ArcGIS.Core.Arcade.EvaluationException">Thrown when expression evaluation failed.</exception>
		public ArcadeEvaluationResult Evaluate(IEnumerable<KeyValuePair<string, object>> profileVariables)
		{
			ValidateCall();
			List<KeyValuePair<string, object>> converted = new List<KeyValuePair<string, object>>();
			if (profileVariables != null)
			{
				foreach (var check in profileVariables)
				{
					var value = Internal.Arcade.ArcadeConverter.ConvertProfileVariable(check.Key, check.Value);
					converted.Add(new KeyValuePair<string, object>(check.Key, value));
				}
			}
			foreach (var variable in converted)
			{
				try
				{
					// Any failure adding a variable is reported only by its key; the engine's
					// error detail is not carried along.
					Internal.Interop.Arcade.AddProfileVariable(_handle, variable.Key, variable.Value);
				}
				catch
				{
					throw new InvalidProfileVariableException(variable.Key);
				}
			}
			try
			{
				// Each call yields a new result object holding its own handle; failures are
				// rewritten with the engine's message and line number.
				return new ArcadeEvaluationResult(Internal.Interop.Arcade.Evaluate(_handle, this._returnType));
			}
			catch (Exception)
			{
				(var errorMessage, int lineNumber) = GetError();
				throw new EvaluationException(errorMessage, lineNumber);
			}
		}

		/// <summary>
		/// Returns all the fields for a given profileVariable like $feature 
		/// These profileVariables must have an associated table to pull the system fields types from to use as a 'virtual dictionary'
		/// Only returns the _output_ fields without any evaluation.
		/// </summary>
		public IReadOnlyCollection<string> GetFields(string profileVariable, ArcGIS.Core.Data.Table table)
		{
			// An empty name throws ArgumentNullException too, not ArgumentException.
			if (string.IsNullOrEmpty(profileVariable))
				throw new ArgumentNullException("profileVariable");

			if (table == null)
				throw new ArgumentNullException("table");

			ValidateCall();
			string[] fields = Internal.Interop.Arcade.GetFields(_handle, profileVariable, table.Handle);
			if (fields != null)
				return Array.AsReadOnly(fields);
			// Null from the engine is passed through as null, not as an empty collection.
			return null;
		}

		/// <summary>
		/// Profile variables used.
		/// </summary>
		/// <value>The profile variables used.</value>
		public IReadOnlyCollection<string> ProfileVariablesUsed { get; private set; }

		/// <summary>
		/// Arcade profile.
		/// </summary>
		/// <value>The profile.</value>
		public ArcadeProfile Profile { get; private set; }
		#endregion

		#region Private Methods

		/// <summary>
		/// Reads the last error recorded by the engine for this handle, so it only means something
		/// right after a failed call.
		/// </summary>
		private (string, int) GetError()
		{
			ValidateCall();
			Internal.Interop.Arcade.GetError(this._handle, out string errorMessage, out int lineNumber);
			return (errorMessage, lineNumber);
		}
		#endregion
	}
}
