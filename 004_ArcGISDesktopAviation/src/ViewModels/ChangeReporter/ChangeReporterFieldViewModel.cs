/*
 * Holds one attribute's name with its values in a parent and a child version, plus a flag saying
 * whether those two values match. The constructor stores the three strings directly, subscribes to
 * its own property-change notifications, then computes the flag. After that, setting either value
 * through its property raises a notification whose handler recomputes the flag.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
	internal sealed class ChangeReporterFieldViewModel : ViewModelBase
	{
		#region Private Fields
		private string _attributeName;
		private string _childVersionAttributeValue;
		private string _parentVersionAttributeValue;
		private bool _equivalent;
		#endregion Private Fields

		#region Public Properties
		public string AttributeName
		{
			get
			{
				return _attributeName;
			}
			set
			{
				SetProperty(ref _attributeName, value, () => AttributeName);
			}
		}

		public string ChildVersionAttributeValue
		{
			get
			{
				return _childVersionAttributeValue;
			}
			set
			{
				SetProperty(ref _childVersionAttributeValue, value, () => ChildVersionAttributeValue);
			}
		}

		public string ParentVersionAttributeValue
		{
			get
			{
				return _parentVersionAttributeValue;
			}
			set
			{
				SetProperty(ref _parentVersionAttributeValue, value, () => ParentVersionAttributeValue);
			}
		}

		public bool Equivalent
		{
			get
			{ return _equivalent; }
			set { SetProperty(ref _equivalent, value, () => Equivalent); }

		}
		#endregion Public Properties

		#region Constructor
		public ChangeReporterFieldViewModel(string attributeName, string parentAttributeValue, string childAttributeValue)
		{
			// The fields are assigned directly rather than through the setters, so no notification
			// fires here. That is why Equivalent must be computed explicitly once the handler is
			// attached.
			_attributeName = attributeName;
			_parentVersionAttributeValue = parentAttributeValue;
			_childVersionAttributeValue = childAttributeValue;

			PropertyChanged += ChangeReporterFieldViewModel_PropertyChanged;

			Equivalent = CheckIfEquivalent();

		}
		#endregion Constructor
		#region Private Methods

		private bool CheckIfEquivalent()
		{
			// Case and culture are ignored, so "ABC" and "abc" count as equivalent. Two nulls are
			// equal, but null and "" are not.
			return String.Equals(ChildVersionAttributeValue, ParentVersionAttributeValue, StringComparison.InvariantCultureIgnoreCase);
		}
		#endregion Private Methods

		#region Event Handlers
		/// <summary>
		/// Only the two value names trigger a recompute, and a change to Equivalent itself falls to
		/// the default branch, so setting the flag does not loop. The case labels must match the
		/// property names exactly, or the flag stops updating.
		/// </summary>
		void ChangeReporterFieldViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "ChildVersionAttributeValue":
				case "ParentVersionAttributeValue":
					Equivalent = CheckIfEquivalent();
					break;
				default:
					return;
			}
		}
		#endregion Event Handlers

	}
}
