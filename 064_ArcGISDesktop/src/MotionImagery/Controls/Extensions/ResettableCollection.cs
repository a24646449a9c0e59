using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ArcGIS.Desktop.MotionImagery.Controls.Extensions
{
	/// <summary>
	/// An observable collection whose whole content can be replaced with a single Reset notice
	/// instead of one notice per item.
	/// </summary>
	internal class ResettableCollection<T> : ObservableCollection<T>
	{
		public void Reset(IEnumerable<T> items)
		{
			Items.Clear();
			foreach (var item in items)
			{
				Items.Add(item);
			}
			OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
	}
}
