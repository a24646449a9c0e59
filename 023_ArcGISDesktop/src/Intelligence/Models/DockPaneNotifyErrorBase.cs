/*
 * Keeps validation messages per property name in a dictionary guarded by one lock, and exposes
 * them to WPF through INotifyDataErrorInfo. AddErrorMessage, RemoveErrorMessages and
 * RemoveAllErrors change that dictionary and then raise ErrorsChanged and a HasErrors change
 * notice. SetError is separate: it turns a copy of the messages into ErrorMessageNotifyItems for
 * display. The item list stays as it was until SetError is called after the messages change.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.LocalResources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Data;
using System.Xml.Serialization;


namespace ArcGIS.Desktop.Intelligence.Models
{
	internal class DockPaneNotifyErrorBase:DockPane, INotifyDataErrorInfo
	{
		private ThreadSafeObservableCollection<ErrorMessageNotifyItem> _errorMessageNotifyItems = new ThreadSafeObservableCollection<ErrorMessageNotifyItem>();

		/// <summary>
		/// Keys are matched against property names in SetError, and any property not listed here is
		/// shown as a Warning.
		/// </summary>
		private Dictionary<string, MessageType> _errorMessageTypes = new Dictionary<string, MessageType>
		{
			{
				CreateNodeSetViewRes.NodeField,
				MessageType.Warning
			},
			{
				LinkChartPropertiesViewRes.ValidateKeyNodeSetDataSource,
				MessageType.Error
			}
		};

		private readonly object _lock = new object();

		/// <summary>
		/// A key is created with one message and later removed as a whole, so a key present here
		/// holds at least one message.
		/// </summary>
		private readonly Dictionary<string, ICollection<string>> _validationErrors = new Dictionary<string, ICollection<string>>();

		public ThreadSafeObservableCollection<ErrorMessageNotifyItem> ErrorMessageNotifyItems
		{
			get
			{
				return _errorMessageNotifyItems;
			}
			set
			{
				SetProperty(ref _errorMessageNotifyItems, value, "ErrorMessageNotifyItems");
			}
		}

		public DockPaneNotifyErrorBase()
		{
			// Using the same lock that guards every access here lets WPF binding coordinate its
			// own reads of this dictionary with these methods.
			BindingOperations.EnableCollectionSynchronization(_validationErrors, _lock);
		}

		protected void SetError()
		{
			if (HasErrors)
			{
				List<ErrorMessageNotifyItem> list = new List<ErrorMessageNotifyItem>();
				// Enumerating a copy lets the loop run without holding the lock; a key "X" with
				// messages "a" and "b" yields the items "X: a" and "X: b".
				foreach (KeyValuePair<string, ICollection<string>> aggregateError in GetAggregateErrors())
				{
					MessageType messageType = (_errorMessageTypes.ContainsKey(aggregateError.Key) ? _errorMessageTypes[aggregateError.Key] : MessageType.Warning);
					foreach (string item in aggregateError.Value)
					{
						list.Add(new ErrorMessageNotifyItem
						{
							MessageType = messageType,
							Severity = Severity.High,
							Message = aggregateError.Key + ": " + item,
							CanClose = true
						});
					}
				}
				ErrorMessageNotifyItems.AddEx(list, true);
			}
			else
			{
				ErrorMessageNotifyItems.ClearEx();
			}
		}

		internal string GetAggregateErrorString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			lock (_lock)
			{
				foreach (KeyValuePair<string, ICollection<string>> validationError in _validationErrors)
				{
					foreach (string item in validationError.Value)
					{
						stringBuilder.AppendLine(validationError.Key + ": " + item);
					}
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Having the key is enough, since a key always comes with at least one message.
		/// </summary>
		internal bool PropertyHasErrors(string propertyName)
		{
			lock (_lock)
			{
				if (_validationErrors.ContainsKey(propertyName))
				{
					return true;
				}
				return false;
			}
		}

		#region INotifyDataErrorInfo Implementation
		/// <summary>
		/// Returns the live collection for a known property rather than a copy; a null, empty or
		/// unknown name gets a new empty list.
		/// </summary>
		public IEnumerable GetErrors(string propertyName)
		{
			lock (_lock)
			{
				if (!string.IsNullOrEmpty(propertyName) && _validationErrors.ContainsKey(propertyName))
				{
					return _validationErrors[propertyName];
				}
				return new List<string>();
			}
		}

		/// <summary>
		/// Returns a copy taken under the lock, so callers can enumerate it without holding
		/// the lock.
		/// </summary>
		public Dictionary<string, ICollection<string>> GetAggregateErrors()
		{
			lock (_lock)
			{
				return _validationErrors.ToDictionary(p => p.Key, p => (ICollection<string>)new List<string>(p.Value));
			}
		}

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

		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		internal void RaiseErrorsChanged(string propertyName)
		{
			ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
		}

		/// <summary>
		/// A repeated message for the same property is not stored twice, but the notifications are
		/// still raised. Both notifications run after the lock is released. Any exception, such as
		/// one from a null property name, is written to the console and not rethrown.
		/// </summary>
		internal void AddErrorMessage(string propertyName, string errorMsg, bool raiseErrorsChanged = true)
		{
			try
			{
				lock (_lock)
				{
					if (_validationErrors.ContainsKey(propertyName))
					{
						if (!_validationErrors[propertyName].Contains(errorMsg))
						{
							_validationErrors[propertyName].Add(errorMsg);
						}
					}
					else
					{
						_validationErrors[propertyName] = new List<string> { errorMsg };
					}
				}
				if (raiseErrorsChanged)
				{
					RaiseErrorsChanged(propertyName);
				}
				this.NotifyPropertyChanged(() => HasErrors);
			}
			catch (Exception exception)
			{
				Console.WriteLine(exception);
			}
		}

		/// <summary>
		/// Unlike AddErrorMessage, notifications are raised only when the property had messages,
		/// and they run while the lock is held.
		/// </summary>
		internal void RemoveErrorMessages(string propertyName, bool raiseErrorsChanged = true)
		{
			try
			{
				lock (_lock)
				{
					if (_validationErrors.ContainsKey(propertyName))
					{
						_validationErrors.Remove(propertyName);
						if (raiseErrorsChanged)
						{
							RaiseErrorsChanged(propertyName);
						}
						this.NotifyPropertyChanged(() => HasErrors);
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}

		internal void RemoveAllErrors()
		{
			lock (_lock)
			{
				if (_validationErrors.Any())
				{
					// The keys are copied before Clear so that each cleared property still gets
					// its own ErrorsChanged.
					List<string> collection = _validationErrors.Select((KeyValuePair<string, ICollection<string>> p) => p.Key).ToList();
					_validationErrors.Clear();
					foreach (string item in collection)
					{
						RaiseErrorsChanged(item);
					}
					this.NotifyPropertyChanged(() => HasErrors);
				}
			}
		}
		#endregion
	}
}
