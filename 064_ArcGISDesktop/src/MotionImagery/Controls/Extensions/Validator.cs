using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.MotionImagery.Controls.Extensions
{
	/// <summary>
	/// The check of one property of a form: the asynchronous check that lists its errors, and the ID
	/// of its newest run (INotifyDataErrorInfoImpl.ValidateAsync counts it up at each run and keeps
	/// only the result of the newest).
	/// </summary>
	internal sealed class Validator
	{
		private readonly Func<CancellationToken, Task<List<string>>> _validate;

		public Validator(Func<CancellationToken, Task<List<string>>> validate)
		{
			_validate = validate;
		}

		public int CurrentID { get; set; }

		internal Task<List<string>> RunAsync(CancellationToken token) => _validate(token);
	}

	/// <summary>
	/// One run of a validator, started when it is made and awaited for its errors. It keeps the
	/// validator's ID at its start; Cancel hands its cancellation to the check.
	/// </summary>
	internal sealed class Validation
	{
		private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
		private readonly Task<List<string>> _errors;

		public Validation(Validator validator)
		{
			ID = validator.CurrentID;
			_errors = validator.RunAsync(_cancellation.Token);
		}

		public int ID { get; }

		public void Cancel() => _cancellation.Cancel();

		public TaskAwaiter<List<string>> GetAwaiter() => _errors.GetAwaiter();
	}
}
