using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.Arcade;

namespace ArcGIS.Core.Arcade
{
	/// <summary>
	/// The evaluation result
	/// </summary>
	/// <remarks>Once the result type is retrieved it will not change.  If a GetResult is called and then the output type is changed the original one will be returned.</remarks>
	public sealed class ArcadeEvaluationResult : CoreObjectsBase
	{
		#region Private members

		private bool _resultLoaded;
		private object _result;
		#endregion

		#region Constructors
		internal ArcadeEvaluationResult(IntPtr handle)
		{
			Attach(handle);
		}
		#endregion
		#region Public Members
		/// <summary>
		/// Reads the value once and caches it. The flag is set before the native call, so after a
		/// failed read later calls return null instead of retrying.
		/// </summary>
		public object GetResult()
		{
			ValidateCall();
			if (_resultLoaded)
				return _result;
			_resultLoaded = true;
			try
			{
				_result = Internal.Interop.Arcade.GetResult(_handle);
			}
			catch (Exception ex)
			{
				throw new ArcadeOperationFailedException(ex);
			}
			// Conversion runs only on a non-null raw value; a null result stays null.
			if (_result != null)
				_result = ArcadeConverter.ConvertEvaluationResult(_result);
			return _result;
		}

		/// <summary>
		/// Cast the evaluation result to a different type
		/// </summary>
		/// <param name="returnType">The return type.</param>
		/// <returns>The evaluation result.</returns>
		/// <exception cref="ArcadeOperationFailedException">Thrown when the operation failed.</exception>
		public object CastTo(ExpressionReturnType returnType)
		{
			ValidateCall();
			try
			{
				return Internal.Interop.Arcade.CastTo(_handle, returnType);
			}
			catch (Exception ex)
			{
				throw new ArcadeOperationFailedException(ex);
			}
		}
		/// <summary>
		/// Compares a result to another.
		/// </summary>
		/// <param name="evaluationResult">The evaluation result.</param>
		/// <exception cref="ArcadeOperationFailedException">Thrown when the operation failed.</exception>
		/// <returns>True if both evaluations produce the same result.</returns>
		public bool IsEqual(ArcadeEvaluationResult evaluationResult)
		{
			// Both results must be live handles; ValidateCall checks only this one, the other's
			// handle is passed as is.
			if (evaluationResult == null)
				throw new ArgumentNullException("evaluationResult");
			ValidateCall();
			try
			{
				return Internal.Interop.Arcade.IsEqual(_handle, evaluationResult._handle);
			}
			catch (Exception ex)
			{
				throw new ArcadeOperationFailedException(ex);
			}
		}
		#endregion
		#region CoreObjectsBase Overrides

		protected override Guid GetCLSID()
		{
			return Guid.Empty;
		}
		#endregion
	}
}
