/*
 * Default interface members that validate properties asynchronously and report the results through
 * INotifyDataErrorInfo. ValidateAsync cancels any pending validation for the same property,
 * registers a new one in Validations, awaits its message list, and stores it in Errors or clears
 * that property's entry. Errors feeds HasErrors and GetErrors, while IsValidating tracks whether
 * Validations still holds pending work. Once the awaited work finishes, fails or is cancelled,
 * IsValid is recomputed and the implementing type's InvokeErrorsChanged is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.MotionImagery.Controls.Extensions
{
	internal interface INotifyDataErrorInfoImpl : INotifyDataErrorInfo
	{
		#region Data Members --------------------------------------------------------------------------------------------

		private protected bool IsValidating { get; set; }
		private protected Dictionary<string, List<string>> Errors { get; }
		private protected Dictionary<string, Validation> Validations { get; }

		#endregion

		#region Implementations By Default ------------------------------------------------------------------------------

		bool IsValid { get; set; }

		private protected void InvokeErrorsChanged(string propertyName);

		private protected void SetIsValid(bool value) => IsValid = value;

		internal sealed async Task ValidateAsync(Validator validator, [CallerMemberName] string propertyName = "")
		{
			SetIsValid(false);
			IsValidating = true;
			// Bumping the shared counter lets a run compare it with its validation's ID afterward
			// and drop stale results.
			validator.CurrentID++;

			// only handle last validation
			if (Validations.TryGetValue(propertyName, out var v))
				v.Cancel();

			try
			{
				Validations[propertyName] = v = new(validator);
				List<string>? errors = await v;

				// if a newer validation was started, don't handle errors
				if (validator.CurrentID != v.ID)
					return;

				Validations.Remove(propertyName);

				// if errors count is valid (over 0) set value in collection, ELSE remove current errors
				if (errors?.Count > 0)
					Errors[propertyName] = errors;
				else
					Errors.Remove(propertyName);
			}
			catch (OperationCanceledException)
			{
				// internal library's cancellation
				return;
			}
			catch
			{
				// A failure clears the pending entry only if no newer run replaced it, then
				// reports one generic message.
				if (validator.CurrentID == v?.ID)
					Validations.Remove(propertyName);
				Errors[propertyName] = new() { "Unknown Validation Error" };
			}
			finally
			{
				// IsValid stays false while any property still has a pending validation, even if
				// Errors is empty.
				IsValidating = Validations.Count > 0;
				SetIsValid(!HasErrors && !IsValidating);
				InvokeErrorsChanged(propertyName);
			}
		}

		#endregion

		#region Explicit Implementations --------------------------------------------------------------------------------

		bool INotifyDataErrorInfo.HasErrors => Errors.Count > 0;

		IEnumerable INotifyDataErrorInfo.GetErrors(string? propertyName)
		{
			// A null or blank name returns the messages of every property together.
			if (string.IsNullOrWhiteSpace(propertyName))
				return Errors.SelectMany(e => e.Value);

			if (Errors.TryGetValue(propertyName!, out List<string>? errors))
				return errors;

			// `null` if `propertyName` was not found
			return null!;
		}

		#endregion
	}
}
