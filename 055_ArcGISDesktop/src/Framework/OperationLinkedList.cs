using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Framework
{
	/// <summary>Doubly-linked list of Operations.</summary>
	/// <remarks>
		/// Notes on threading.  This class is a linked list, but is built to function as a stack
		/// of operations.
		/// All calls to the 'Foreach' method within this class should be done with a lock based on 
		/// the contained List(this._lock).  We should not rely on the consuming classes to be 
		/// insulated from Foreach enumeration changed exceptions.  The Enumerator is an implementation detail -
		/// consumers should not have to think about the conditions that could throw, just know if it can
		/// be done on this class, it is thread safe.
		/// </remarks>
	internal class OperationLinkedList :IEnumerable<Operation>
	{
		/// <summary>
		/// The first node is the top of the stack.
		/// </summary>
		LinkedList<Operation> _operations;

		/// <summary>
		/// Initializes a new instance of the <see cref="OperationLinkedList"/> class.
		/// </summary>
		public OperationLinkedList()
		{
			this._operations = new LinkedList<Operation>();
			//Having this static method called makes the associated collection (_operations) thread safe for
			//Operations that modify the contents of the list (commands putting a composite onto undo stack)
			BindingOperations.EnableCollectionSynchronization(this._operations, this._lock);
		}

		internal List<Operation> FindOperations(Func<Operation, bool> predicate)
		{
			if (predicate == null)
			{
				throw new ArgumentNullException();
			}

			List<Operation> searchResult = new List<Operation>();
			lock (this._lock)
			{
				foreach (Operation operation in this._operations)
				{
					if (operation is CompositeOperation opAsComp)
					{
						foreach (var subOp in opAsComp.Operations)
						{
							if (predicate(subOp))
							{
								searchResult.Add(operation);
								break;
							}
						}
					}
					else
					{
						if (predicate(operation))
						{
							searchResult.Add(operation);
						}
					}
				}
			}

			return searchResult;
		}

		public int Count
		{
			get
			{
				//Get the count of the backing collection with a lock
				//to keep the counts straight on the consuming thread.  Since will rarely
				//be used only when the operation manager status is changed that will probably
				//make the performance trade off worth it.
				int count = 0;
				lock (this._lock)
				{
					count = this._operations.Count;
				}
				return count;
			}
		}

		/// <summary>
		/// Pushes the specified operation.
		/// </summary>
		/// <param name="operation">The operation to be pushed.</param>
		public void Push(Operation operation)
		{
			//insert at beginning
			lock (this._lock)
			{
				// AddFirst makes the new operation the top, matching index 0 in the event below.
				this._operations.AddFirst(operation);
			}
			if (ItemsChanged != null)
			{
				this.ItemsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, operation, 0));
			}

			//Enforce max undo count
			if (Count > 100)
			{
				// Caps the list at 100. Example: pushing onto 100 entries makes 101, and the
				// oldest, at the bottom, is unlinked to return to 100.
				Operation dropped = null;
				int droppedIndex = -1;
				lock (this._lock)
				{
					if (this._operations.Count > 100)
					{
						dropped = this._operations.Last.Value;
						droppedIndex = this._operations.Count - 1;
						dropped.Dispose();
						this._operations.RemoveLast();
					}
				}
				if (dropped != null && ItemsChanged != null)
				{
					this.ItemsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, dropped, droppedIndex));
				}
			}
		}

		/// <summary>
		/// Pops this instance.
		/// </summary>
		/// <returns></returns>
		public Operation Pop()
		{
			Operation operation;

			// First() throws InvalidOperationException on an empty list, so callers check Count
			// first.
			lock (this._lock)
			{
				operation = this._operations.First();
				this._operations.RemoveFirst();
			}

			if (this.ItemsChanged != null)
			{
				this.ItemsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, operation, 0));
			}

			return operation;
		}

		/// <summary>
		/// Pops the first operation of the specified category.
		/// </summary>
		/// <returns></returns>
		public Operation Pop(string category)
		{
			if (string.IsNullOrEmpty(category))
			{
				return Pop();
			}

			// newCount counts skipped entries and so becomes the removed entry's index for the
			// event. Example: X, Y, X popping Y gives 1.
			int newCount = 0;
			Operation operation = null;

			lock (this._lock)
			{
				foreach (Operation currentOperation in this._operations)
				{
					if (String.Compare(currentOperation.Category, category, true) != 0)
					{
						newCount++;
						continue;
					}

					// Removing inside foreach works only because break follows at once; continuing
					// would make the enumerator throw.
					this._operations.Remove(currentOperation);
					operation = currentOperation;
					break;
				}
			}

			if (operation != null)
			{
				if (this.ItemsChanged != null)
				{
					this.ItemsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, operation, newCount));
				}

				return operation;
			}

			// No match in the category throws rather than returning null.
			throw new ArgumentException("No operation with this category found.");
		
		}

		/// <summary>
		/// Peeks the top operation of the list (optionally, only for specified category.)
		/// </summary>
		/// <param name="category">Category to search on.</param>
		/// <returns></returns>
		public Operation Peek(string category = "")
		{
			lock (this._lock)
			{
				// Matches case-insensitively. Without a category, returns the top or null when
				// empty.
				if (!string.IsNullOrEmpty(category))
				{
					foreach (Operation operation in this._operations)
					{
						if (String.Compare(operation.Category, category, true) == 0)
						{
							return operation;
						}
					}
					return null;
				}

				return this._operations.FirstOrDefault();
			}
		}
		/// <summary>
		/// Remove the specified operation from the list.
		/// </summary>
		/// <param name="operation">Operation to remove from the list.</param>
		public void RemoveOperation(Operation operation, bool dispose = true)
		{
			if (operation == null)
			{
				throw new ArgumentNullException();
			}

			bool removedItem = false;
			int index = -1;
			lock (this._lock)
			{
				if (this._operations.Contains(operation))
				{
					// With the default dispose=true, the operation is disposed before it leaves
					// the list.
					if (dispose)
					operation.Dispose();

					// Taken before removal so the event carries the old position.
					index = this._operations.ToList().IndexOf(operation);

					this._operations.Remove(operation);
					removedItem = true;
				}
			}
			
			if (removedItem && this.ItemsChanged != null)
			{
				this.ItemsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, operation, index));
			}
		}

		/// <summary>
		/// Remove all Operation instances from the list that belong to the specified category.
		/// </summary>
		/// <param name="category">Category to clear.</param>
		public void ClearCategory(string category)
		{
			if (string.IsNullOrEmpty(category))
			{
				throw new ArgumentNullException();
			}

			int index = -1;
			lock (this._lock)
			{
				Operation child = null;
				// Walks backwards by index so removals never shift entries not yet visited.
				// ElementAt is linear, making this quadratic in list length. ItemsChanged handlers
				// run while _lock is held.
				for (int i = this._operations.Count - 1; i >= 0; i--)
				{
					child = this._operations.ElementAt(i);
					if (String.Compare(child.Category, category, true) == 0)
					{
						child.Dispose();
						this._operations.Remove(child);
						index = i;
						if (ItemsChanged != null)
						{
							this.ItemsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, child, index));
						}
					}
				}
			}
		}

		/// <summary>
		/// Remove all Operation instances from the list that belong to the specified
		/// sub-category.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="subCategory">The sub category.</param>
		public void ClearSubCategory(string category, string subCategory)
		{
			// Both a category and a sub-category are required.
			if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(subCategory))
			{
				throw new ArgumentNullException();
			}

			int index = -1;
			lock (this._lock)
			{
				Operation operation = null;
				//If a composite contains the sub-category - just remove that sub-operation from the transaction
				for (int i = this._operations.Count - 1; i >=0; i--)
				{//Not a foreach loop, as removal could change the enumeration...
					operation = this._operations.ElementAt(i);
					if (operation is CompositeOperation category_as_composite)
					{
						// A composite whose children all remain stays in the list. A plain
						// operation goes only when both names match case-insensitively.
						category_as_composite.RemoveSubCategory(category, subCategory);

						//If we removed all child operations by calling remove sub-category
						//drop down and remove the composite holder
						if (category_as_composite.Operations.Count() != 0)
						{
							continue;
						}
					}
					else
					{
						if ((String.Compare(operation.Category, category, true) != 0))
							continue;

						if ((String.Compare(operation.SubCategory, subCategory, true) != 0))
							continue;
					}

					operation.Dispose();
					this._operations.Remove(operation);
					index = i;

					if (ItemsChanged != null)
					{
						this.ItemsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, operation, index));
					}
				}
			}

		}

		/// <summary>
		/// Remove all Operation instances from the list.
		/// </summary>
		public void Clear()
		{
			lock (this._lock)
			{
				// Every entry is disposed before the list empties, then one Reset event follows.
				foreach (Operation operation in this._operations)
				{
					operation.Dispose();
				}
				this._operations.Clear();
			}
			if (ItemsChanged != null)
			{
				this.ItemsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

		public IEnumerator<Operation> GetEnumerator()
		{
			// Takes no lock; changing the list mid-enumeration makes this enumerator throw.
			return this._operations.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this._operations.GetEnumerator();
		}

		internal event ItemsChangedEventHandler ItemsChanged;
		internal delegate void ItemsChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

		private Object _lock = new Object();
	}
}
