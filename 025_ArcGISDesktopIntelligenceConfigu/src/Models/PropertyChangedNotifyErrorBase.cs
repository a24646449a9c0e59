using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.Xml.Serialization;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
	/// <summary>
	/// Errors are kept per property name as distinct messages. A key exists only while it holds at
	/// least one message, so key presence means "has errors".
	/// </summary>
	public class PropertyChangedNotifyErrorBase : PropertyChangedBase, INotifyDataErrorInfo
	{
		/// <summary>
		/// object to act as lock for updates to validation errors
		/// </summary>
		private readonly object _lock = new object();

		/// <summary>
		/// Dictionary to store validation errors, key is property name
		/// </summary>
		private readonly Dictionary<string, ICollection<string>> _validationErrors = new Dictionary<string, ICollection<string>>();

		public PropertyChangedNotifyErrorBase()
		{
			// Lets WPF bindings lock on _lock when they read the error collection from another
			// thread.
			BindingOperations.EnableCollectionSynchronization(_validationErrors, _lock);
		}

		/// <summary>
		/// Publish validation error collection to interface client
		/// </summary>
		/// <param name="propertyName"></param>
		/// <returns>IEnumerable of error strings where the error dictionary contains an error for propertyName </returns>
		public IEnumerable GetErrors(string propertyName)
		{
			lock (_lock)
			{
				// A null or empty name, or a property without errors, gives an empty list, never
				// null.
				return string.IsNullOrEmpty(propertyName) || !_validationErrors.ContainsKey(propertyName)
					? new List<string>()
					: _validationErrors[propertyName];
			}
		}

		/// <summary>
		/// Pull aggregate string from dictionary
		/// </summary>
		/// <returns>a formatted string </returns>
		internal string GetAggregateErrorString()
		{
			var aggregateError = new StringBuilder();

			lock (_lock)
			{
				foreach (var error in _validationErrors)
				{
					foreach (var item in error.Value)
					{
						// One line per message, e.g. "Name: must not be empty".
						aggregateError.AppendLine(error.Key + ": " + item);
					}
				}
			}

			return aggregateError.ToString();
		}

		/// <summary>
		/// pull the entire dictionary for display by data grids
		/// </summary>
		/// <returns>Dictionary of string, collection of string </returns>
		public Dictionary<string, ICollection<string>> GetAggregateErrors()
		{
			lock (_lock)
			{
				return _validationErrors;
			}
		}

		/// <summary>
		/// quick check for validation errors on a specific property
		/// </summary>
		/// <param name="propertyName"></param>
		/// <returns>True if has errors</returns>
		internal bool PropertyHasErrors(string propertyName)
		{
			lock (_lock)
			{
				return _validationErrors.ContainsKey(propertyName);
			}
		}

		/// <summary>
        /// indicates the current aggregate validation state
        /// Not supported in .NET 4.0 xml serializer
		/// </summary>
        [XmlIgnore]
        public bool HasErrors
		{
			get
			{
				lock (_lock)
				{
					return _validationErrors.Any();
				}
			}
		}

		/// <summary>
		/// event handler for subscribers
		/// </summary>
		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		/// <summary>
		/// routine to raise the ErrorsChanged event
		/// </summary>
		/// <param name="propertyName"></param>
		internal void RaiseErrorsChanged(string propertyName)
		{
			ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
		}

		/// <summary>
		/// used to add or update an error message for the request property
		/// </summary>
		/// <param name="propertyName"></param>
		/// <param name="errorMsg"></param>
		/// <param name="raiseErrorsChanged"></param>
		internal void AddErrorMessage(string propertyName, string errorMsg, bool raiseErrorsChanged = true)
		{
			try
			{
				lock (_lock)
				{
					// A message already listed for the property is not added twice.
					if (_validationErrors.ContainsKey(propertyName))
					{
						if (!_validationErrors[propertyName].Contains(errorMsg))
							_validationErrors[propertyName].Add(errorMsg);
					}
					else
					{
						_validationErrors[propertyName] = new List<string>
						{
							errorMsg
						};
					}
				}

				// HasErrors is re-announced even when raiseErrorsChanged is false.
				if (raiseErrorsChanged)
				{
					RaiseErrorsChanged(propertyName);
				}

				NotifyPropertyChanged(() => HasErrors);
			}
			catch (System.Exception e)
			{
				// Failures, such as a null property name used as a key, are written to the console
				// and not rethrown.
				System.Console.WriteLine(e);
			}
		}

		/// <summary>
		/// Used to remove all the current validation errors for the requested property.
		/// </summary>
		/// <param name="propertyName"></param>
		/// <param name="raiseErrorsChanged"></param>
		internal void RemoveErrorMessages(string propertyName, bool raiseErrorsChanged = true)
		{
			try
			{
				lock (_lock)
				{
					// An unknown property returns without raising any event.
					if (!_validationErrors.ContainsKey(propertyName))
						return;

					_validationErrors.Remove(propertyName);

					if (raiseErrorsChanged)
					{
						RaiseErrorsChanged(propertyName);
					}

					NotifyPropertyChanged(() => HasErrors);
				}
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine(e);
			}
		}

		/// <summary>
		/// Resets all errors
		/// </summary>
		internal void RemoveAllErrors()
		{
			// Raises ErrorsChanged for each property that had errors, then the HasErrors change.
			// Does nothing when there are no errors.
			lock (_lock)
			{
				if (!_validationErrors.Any()) 
                    return;

                var propertyNames = _validationErrors.Keys.ToList();
                _validationErrors.Clear();
                foreach (var propertyName in propertyNames)
                    RaiseErrorsChanged(propertyName);

                NotifyPropertyChanged(() => HasErrors);
			}
		}
    }
}
