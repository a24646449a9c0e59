using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Primitives;

namespace QuaneniaSoftware.Windows
{
	/// <summary>A method without parameters or result.</summary>
	public delegate void SimpleAction();

	/// <summary>A value that has been set, kept so that it can be told apart from no value (even a <c>null</c> one).</summary>
	/// <typeparam name="T">The type of the value.</typeparam>
	public sealed class Settable<T>
	{
		/// <summary>Initializes a new instance that holds the value.</summary>
		public Settable(T value)
		{
			this.Value = value;
		}

		/// <summary>Gets the value.</summary>
		public T Value { get; }
	}

	/// <summary>A length that is either a number of pixels or a percentage of another length.</summary>
	public readonly struct Unit
	{
		private Unit(double value, bool isPercentage)
		{
			this.Value = value;
			this.IsPercentage = isPercentage;
		}

		/// <summary>Gets whether the length is a percentage.</summary>
		public bool IsPercentage { get; }

		/// <summary>Gets the number of pixels, or the percentage.</summary>
		public double Value { get; }

		/// <summary>Returns a length of the percentage.</summary>
		public static Unit Percentage(double value) => new Unit(value, true);

		/// <summary>Returns a length of the number of pixels.</summary>
		public static Unit Pixel(double value) => new Unit(value, false);

		/// <summary>Returns the length in pixels; a percentage is taken of <paramref name="referenceLength"/>.</summary>
		public double GetPixels(double referenceLength) => this.IsPercentage ? this.Value * referenceLength / 100 : this.Value;

		/// <inheritdoc/>
		public override string ToString() => this.IsPercentage ? this.Value.ToString(CultureInfo.InvariantCulture) + "%" : this.Value.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A collection whose items are logical children of its owner: adding an item adds it to the
	/// owner's logical tree, removing it takes it out.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public class LogicalChildrenCollection<T> : ObservableCollection<T>
	{
		private readonly ILogicalParent owner;
		private readonly bool isLogicalTreeUpdated;

		/// <summary>Initializes a new instance for the owner; <paramref name="updateLogicalTree"/> says whether items join the owner's logical tree.</summary>
		public LogicalChildrenCollection(ILogicalParent owner, bool updateLogicalTree)
		{
			this.owner = owner ?? throw new ArgumentNullException(nameof(owner));
			this.isLogicalTreeUpdated = updateLogicalTree;
		}

		/// <inheritdoc/>
		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			if (this.isLogicalTreeUpdated && item != null)
				this.owner.AddLogicalChild(item);
		}

		/// <inheritdoc/>
		protected override void RemoveItem(int index)
		{
			var item = this[index];
			base.RemoveItem(index);
			if (this.isLogicalTreeUpdated && item != null)
				this.owner.RemoveLogicalChild(item);
		}

		/// <inheritdoc/>
		protected override void SetItem(int index, T item)
		{
			this.RemoveItem(index);
			this.InsertItem(index, item);
		}

		/// <inheritdoc/>
		protected override void ClearItems()
		{
			while (this.Count > 0)
				this.RemoveItem(this.Count - 1);
		}
	}

	/// <summary>A list view of a <see cref="UIElementCollection"/>; changes go through to the collection.</summary>
	public class UIElementCollectionWrapper : IList<UIElement>
	{
		private readonly UIElementCollection collection;

		/// <summary>Initializes a new instance over the collection.</summary>
		public UIElementCollectionWrapper(UIElementCollection collection)
		{
			this.collection = collection ?? throw new ArgumentNullException(nameof(collection));
		}

		/// <inheritdoc/>
		public int Count => this.collection.Count;

		/// <inheritdoc/>
		public bool IsReadOnly => false;

		/// <inheritdoc/>
		public UIElement this[int index]
		{
			get => this.collection[index];
			set => this.collection[index] = value;
		}

		/// <inheritdoc/>
		public void Add(UIElement item) => this.collection.Add(item);

		/// <inheritdoc/>
		public void Clear() => this.collection.Clear();

		/// <inheritdoc/>
		public bool Contains(UIElement item) => this.collection.Contains(item);

		/// <inheritdoc/>
		public void CopyTo(UIElement[] array, int arrayIndex) => this.collection.CopyTo(array, arrayIndex);

		/// <inheritdoc/>
		public int IndexOf(UIElement item) => this.collection.IndexOf(item);

		/// <inheritdoc/>
		public void Insert(int index, UIElement item) => this.collection.Insert(index, item);

		/// <inheritdoc/>
		public bool Remove(UIElement item)
		{
			var index = this.collection.IndexOf(item);
			if (index < 0)
				return false;
			this.collection.RemoveAt(index);
			return true;
		}

		/// <inheritdoc/>
		public void RemoveAt(int index) => this.collection.RemoveAt(index);

		/// <inheritdoc/>
		public IEnumerator<UIElement> GetEnumerator()
		{
			foreach (UIElement element in this.collection)
				yield return element;
		}

		IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
	}
}
