using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace QuaneniaSoftware.Windows
{
	/// <summary>
	/// An observable collection whose change notifications can be held back during a batch of
	/// changes (<see cref="BeginUpdate"/> ... <see cref="EndUpdate"/>), then raised once as a reset.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public class DeferrableObservableCollection<T> : ObservableCollection<T>
	{
		private int updateLevel;
		private bool changedDuringUpdate;

		/// <summary>Initializes a new, empty instance.</summary>
		public DeferrableObservableCollection() { }

		/// <summary>Initializes a new instance that holds the items.</summary>
		public DeferrableObservableCollection(IEnumerable<T> items) : base(items) { }

		/// <summary>Gets whether a batch of changes is in progress.</summary>
		public bool IsUpdating => this.updateLevel > 0;

		/// <summary>Adds the items at the end, with one notification.</summary>
		public void AddRange(IEnumerable<T> items)
		{
			if (items == null)
				return;

			this.BeginUpdate();
			try
			{
				foreach (var item in items)
					this.Add(item);
			}
			finally
			{
				this.EndUpdate();
			}
		}

		/// <summary>Starts a batch of changes; notifications are held until the matching <see cref="EndUpdate"/>.</summary>
		public void BeginUpdate()
		{
			this.updateLevel++;
		}

		/// <summary>Ends a batch of changes; the outermost call raises one reset if anything changed.</summary>
		public void EndUpdate()
		{
			if (this.updateLevel == 0)
				return;

			this.updateLevel--;
			if (this.updateLevel == 0 && this.changedDuringUpdate)
			{
				this.changedDuringUpdate = false;
				this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Count)));
				this.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
				this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

		/// <inheritdoc/>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (this.updateLevel > 0)
			{
				this.changedDuringUpdate = true;
				return;
			}

			base.OnCollectionChanged(e);
		}

		/// <inheritdoc/>
		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (this.updateLevel > 0)
				return;

			base.OnPropertyChanged(e);
		}
	}
}
