using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using QuaneniaSoftware.Windows.Media;
using ArcGIS.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Properties;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Framework
{
	/// <summary>
	/// Manages the collection of <see cref="Operation"/> instances on the undo and redo stacks.
	/// </summary>
	public class OperationManager
	{
    #region instance variables
    /// <summary>
    /// Unsaved-change count shared by every OperationManager in the process. Do and Redo raise it,
    /// and Undo lowers it, but only for operations whose DirtiesProject is true. Example: reset to
    /// 0, do two such edits to reach 2, then undo both to return to 0. Undoing a third, older edit
    /// gives -1.
    /// </summary>
    protected static int _counter = 0;
    #endregion
    #region Static functions

    /// <summary>
    /// Interlocked keeps the count exact when operations finish on different threads.
    /// </summary>
    public static void Increment()
		{
			System.Threading.Interlocked.Increment(ref _counter);
		}

		public static void Decrement()
		{
			System.Threading.Interlocked.Decrement(ref _counter);
		}

		internal static void ResetCounter()
		{
			System.Threading.Interlocked.Exchange(ref _counter, 0);
		}

		/// <summary>
		/// Any nonzero value counts as dirty, including a negative count reached by undoing past
		/// the last reset.
		/// </summary>
		internal static bool IsCounterZero()
		{
			return _counter == 0;
		}

		internal static int GetCount()
		{
			return _counter;
		}

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="OperationManager"/> class.
    /// </summary>
    public OperationManager()
		{
			// Do and Redo push onto the undo list and Undo moves entries to the redo list. Each
			// list keeps at most 100 entries.
			_undoOperations = new OperationLinkedList();
			_redoOperations = new OperationLinkedList();
		}

		/// <summary>
		/// Executes the specified operation.
		/// </summary>
		/// <param name="operation">The operation to be executed.</param>
		/// <remarks>This method throws an exception if the operation is null.  Exceptions thrown by 
		/// the operation are propagated to the calling method, but the OperationManager may still
		/// be in a state that allows continued operation.  When specific exception types have been 
		/// noted to indicate unstable operation, the exception is captured, the call dispatcher is 
		/// gracefully shutdown, and the exception is rethrown to the main thread, causing an abnormal 
		/// application shutdown.</remarks>
		public virtual async Task DoAsync(Operation operation)
		{
			if (operation == null)
			{
				throw new ArgumentNullException();
			}
			// Set before the operation runs and cleared in finally, so it is null again whether
			// the operation completes, throws or returns early.
			this.RunningOperation = operation;

			// A RecoverableException ends the call quietly, and any other exception propagates.
			// Either way the counter and both stacks stay untouched, because those steps only run
			// after a successful DoAsync.
			try
			{
				await operation.DoAsync();
			}
			catch (Operation.RecoverableException)
			{
				//Ignore recoverable exception - this indicates nothing to do and no
				//Error logging or message or electing to mess with arguments is desired
				return;
			}
			finally
			{
				this.RunningOperation = null;
			}

			//Dirty Project Count
			if (operation.DirtiesProject)
			{
				Increment();
			}

			// Inside CreateCompositeOperation the operation joins the pending group instead of the
			// undo stack. Afterwards the redo entries of the same category are dropped; other
			// categories keep theirs. ClearCategory throws for an empty or null Category, so
			// operations need one.
			if (!_isGrouping)
			{
				_undoOperations.Push(operation);
			}
			else
			{
				//Part of a composite operation
				AddToGroup(operation);
			}

			//Data edits made via ArcObjects: Clear operations with the same category on the 'Redo' operation stack.
			//This should not effect the composite operations
			this._redoOperations.ClearCategory(operation.Category);
		}

		/// <summary>
		/// Executes the specified operation.
		/// </summary>
		/// <param name="operation">The operation to be executed.</param>
		/// <remarks>This method throws an exception if the operation is null.  Exceptions thrown by 
		/// the operation are propagated to the calling method, but the OperationManager may still
		/// be in a state that allows continued operation.  When specific exception types have been 
		/// noted to indicate unstable operation, the exception is captured, the call dispatcher is 
		/// gracefully shutdown, and the exception is rethrown to the main thread, causing an abnormal 
		/// application shutdown.</remarks>
		/// <returns>True indicates the operation succeeded -- false otherwise.</returns>
		public virtual bool Do(Operation operation)
		{
			if (operation == null)
			{
				throw new ArgumentNullException();
			}
			this.RunningOperation = operation;

			try
			{
				// A false result means no count change, no push and no redo clearing, and the
				// caller gets false.
				if (!operation.Do())
        {
					return false; // if our do operation returns false, Do() will return FALSE
        }
			}
			finally
			{
				this.RunningOperation = null;
			}

			//Dirty Project Count
			if (operation.DirtiesProject)
			{
				Increment();
			}

			if (!_isGrouping)
			{
				_undoOperations.Push(operation);
			}
			else
			{
				//Part of a composite operation
				AddToGroup(operation);
			}

			//Data edits made via ArcObjects: Clear operations with the same category on the 'Redo' operation stack.
			//This should not effect the composite operations
			this._redoOperations.ClearCategory(operation.Category);

			return true; // created a data operation ('Operation') instance, put it on the undo stack and did the Operation.Do()
		}

		/// <summary>
		/// Undoes the last executed operation.
		/// </summary>
		/// <remarks>Implements the "Undo" related to the top most <see cref="Operation"/> instance on the undo stack.</remarks>
		public virtual async Task UndoAsync()
		{
			if (this._undoOperations.Count <= 0)
			{
				throw new Exception("No operations remaining");
			}

			// Popped before it is checked. The non-undoable case below pushes it back, so the
			// stack ends where it started.
			Operation operation = this._undoOperations.Pop();

			//For some reason we might pop something completely bogus off the stack...
			if (operation == null)
			{
				throw new NullReferenceException("Operation is null");
			}

			//Would be weird, but possible that we might pop an operation that is not undoable
			if (!operation.CanUndo)
			{
				this._undoOperations.Push(operation);
				throw new Exception("Operation cannot be undone");
			}

			this.RunningOperation = operation;

			// Once execution reaches this try, the operation is already off the undo stack. A
			// recoverable exception returns before it reaches redo, so it is then on neither
			// stack.
			try
			{
				await operation.UndoAsync();
			}
			catch (Operation.RecoverableException)
			{
				//Ignore recoverable exception - this indicates nothing to do and no
				//Error logging or message or electing to mess with arguments is desired
				return;
			}
			finally
			{
				this.RunningOperation = null;
			}

			//Dirty Project Count
			if (operation.DirtiesProject)
			{
				// Mirrors the Increment in Do so undoing back to the saved state returns the
				// counter to where it was.
				Decrement();
			}

			this._redoOperations.Push(operation);
		}

		/// <summary>
		/// Undoes the last executed operation from the stack of a specified category.
		/// </summary>
		/// <remarks>Implements the "Undo" related to the topmost instance, of the specified category, on the undo stack.</remarks>
		public virtual async Task UndoAsync(string category)
		{
			// This counts every category, so a stack with no match for the category still reaches
			// Pop(category), which throws ArgumentException.
			if (this._undoOperations.Count <= 0)
			{
				throw new Exception("No operations remaining");
			}

			// An empty or null category pops the top; otherwise the topmost case-insensitive match
			// is removed from anywhere in the list.
			Operation operation = this._undoOperations.Pop(category);

			//For some reason we might pop something completely bogus off the stack...
			if (operation == null)
			{
				throw new NullReferenceException("Operation is null");
			}

			//Would be weird, but possible that we might pop an operation that is not undoable
			if (!operation.CanUndo)
			{
				this._undoOperations.Push(operation);
				throw new Exception("Operation cannot be undone");
			}

			this.RunningOperation = operation;

			try
			{
				await operation.UndoAsync();
			}
			catch (Operation.RecoverableException)
			{
				//Ignore recoverable exception - this indicates nothing to do and no
				//error logging or message or electing to mess with arguments is desired
				return;
			}
			finally
			{
				this.RunningOperation = null;
			}

			//Dirty project count
			if (operation.DirtiesProject)
			{
				Decrement();
			}

			_redoOperations.Push(operation);
		}

		/// <summary>
		/// Undoes the last "n" executed operations.
		/// </summary>
		/// <param name="count">The number of operations to undo.</param>
		public async Task UndoAsync(int count)
		{
			// Zero is allowed and undoes nothing. The first failing undo stops the loop without an
			// exception. Example: count 3 with the second undo throwing undoes only one.
			if (count < 0 || count > this._undoOperations.Count)
			{
				throw new IndexOutOfRangeException("Request count is invalid.");
			}

			//Undo each operation and let stack handle the 
			for (int i = 0; i < count; i++)
			{
				try
				{
					await UndoAsync();
				}
				catch
				{
					break;
				}
			}
		}
	
		/// <summary>
		/// Undoes the last "n" executed operations.
		/// </summary>
		/// <param name="count">The number of operations to undo.</param>
		/// <param name="category">The category to be undone.</param>
		public async Task UndoAsync(int count, string category)
		{
			// The bound is the whole stack, not the matching entries. Example: 5 entries with 2 in
			// the category and count 3 undoes two, then Pop throws and the loop stops quietly.
			if (count < 0 || count > this._undoOperations.Count)
			{
				throw new IndexOutOfRangeException("Request count is invalid.");
			}

			//Undo each operation and let stack handle the 
			for (int i = 0; i < count; i++)
			{
				try
				{
					await UndoAsync(category);
				}
				catch
				{
					break;
				}
			}
		}
		
		/// <summary>
		/// Gets a boolean value indicating whether or not the last executed command can be undone.
		/// </summary>
		/// <value>
		///   <c>true</c> if the last executed command can be undone; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>This property should be checked before invoking <see cref="UndoAsync()"/></remarks>
		public bool CanUndo
		{
			get
			{
				if (this._undoOperations.Count <= 0)
				{
					return false;
				}

				//see if we have a selected category - if we do look for the operation at the top of that stack.
				var selectedCategory = AppOperationManager.SelectedCategory;

				//If the selected category is All - we need to set the it the empty string to match 
				//stack categories that were applied via OperationManager.Do().
				if (String.Compare(selectedCategory, Resources.Category_All) == 0 || 
					String.Compare(selectedCategory, Resources.Category_AllGrouped) == 0)
				{
					// "All" and "All grouped" map to the empty string, which Peek treats as the
					// top of the whole stack.
					selectedCategory = "";
				}

				var operation = this._undoOperations.Peek(selectedCategory);

				if (operation == null)
				{
					//We did not find an operation to undo for the selected category
					return false;
				}

				// Reading this property has a side effect. When the top match cannot be undone,
				// every undo entry of its category is removed and disposed.
				if (operation.CanUndo)
				{
					return true;
				}

				//If the operation we found at the top of the undo stack(for the selected category)
				//returns 'false' for method CanUndo - we are assuming the intent was 
				//for that particular operation to not be available for undo.
				//Clear the operation(s) of the stacks for that category
				_undoOperations.ClearCategory(operation.Category);

				return false;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether or not the last executed command can be redone.
		/// </summary>
		/// <value>
		///   <c>true</c> if the last executed command can be redone; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>This property should be checked before invoking <see cref="RedoAsync()"/></remarks>
		public bool CanRedo
		{
			get
			{
				if (this._redoOperations.Count <= 0)
				{
					return false;
				}

				//see if we have a selected category - if we do look for the operation at the top of that stack.
				var selectedCategory = AppOperationManager.SelectedCategory;

				//If the selected category is All - we need to set the it the empty string to match 
				//stack categories that were applied via OperationManager.Do().
				if (String.Compare(selectedCategory, Resources.Category_All) == 0 ||
					String.Compare(selectedCategory, Resources.Category_AllGrouped) == 0)
				{
					selectedCategory = "";
				}

				var operation = this._redoOperations.Peek(selectedCategory);

				if (operation == null)
				{
					//We did not find an operation to redo for the selected category
					return false;
				}

				// Same side effect as CanUndo: a non-redoable top match removes and disposes all
				// redo entries of its category.
				if (operation.CanRedo)
				{
					return true;
				}

				//If the operation we found at the top of the redo stack(for the selected category)
				//returns 'false' for method CanRedo- we are assuming the intent was 
				//for that particular operation to not be available for redo.
				//Clear the operation(s) of the stacks for that category
				_redoOperations.ClearCategory(operation.Category);

				return false;
			}
		}

		/// <summary>
		/// Redoes the last undone operation.
		/// </summary>
		/// <remarks>Redo operations do not support grouping (i.e. composite).</remarks>
		public virtual async Task RedoAsync()
		{
			if (this._redoOperations.Count <= 0)
			{
				throw new Exception("No operations remaining");
			}

			// Pop on an empty list throws, hence the Count check above.
			Operation operation = this._redoOperations.Pop();

			//For some reason we might pop something completely bogus off the stack...
			if (operation == null)
			{
				throw new NullReferenceException("Operation is null");
			}

			//Would be weird but possible that we might pop an operation that is
			//not redoable...
			if (!operation.CanRedo)
			{
				this._redoOperations.Push(operation);
				throw new Exception("Operation cannot be redone");
			}

			this.RunningOperation = operation;
			try
			{
				await operation.RedoAsync();
			}
			catch (Operation.RecoverableException)
			{
				//Ignore recoverable exception - this indicates nothing to do and no
				//Error logging or message or electing to mess with arguments is desired
				return;
			}
			finally
			{
				this.RunningOperation = null;
			}

			//Dirty Project Count
			if (operation.DirtiesProject)
			{
				// Counts again the change the earlier Undo took off.
				Increment();
			}

			// Goes straight to the undo stack even while a group is open.
			_undoOperations.Push(operation);
		}


		/// <summary>
		/// Redoes the last undone operation of a certain category.
		/// </summary>
		/// <remarks>Redo operations do not support grouping (i.e. composite).</remarks>
		public virtual async Task RedoAsync(string category)
		{
			if (this._redoOperations.Count <= 0)
			{
				throw new Exception("No operations remaining");
			}

			Operation operation = this._redoOperations.Pop(category);

			//For some reason we might pop something completely bogus off the stack...
			if (operation == null)
			{
				throw new NullReferenceException("Operation is null");
			}

			//Would be weird but possible that we might pop an operation that is
			//not redoable...
			if (!operation.CanRedo)
			{
				this._redoOperations.Push(operation);
				throw new Exception("Operation cannot be redone");
			}


			this.RunningOperation = operation;
			try
			{
				await operation.RedoAsync();
			}
			catch (Operation.RecoverableException)
			{
				//Ignore recoverable exception - this indicates nothing to do and no
				//Error logging or message or electing to mess with arguments is desired
				return;
			}
			finally
			{
				this.RunningOperation = null;
			}

			//Dirty Project Count
			if (operation.DirtiesProject)
			{
				Increment();
			}

			_undoOperations.Push(operation);
		}

		/// <summary>
		/// Redoes the specified number of operations.
		/// </summary>
		/// <param name="count">The number of operations to redo.</param>
		public async Task RedoAsync(int count)
		{
			// Unlike UndoAsync(int), a count of zero is rejected here.
			if (count <= 0 || count > this._redoOperations.Count)
			{
				throw new IndexOutOfRangeException("Request count is larger than operation stack.");
			}

			//Redo each operation and let stack handle the 
			for (int i = 0; i < count; i++)
			{
				try
				{
					await RedoAsync();
				}
				catch
				{
					break;
				}
			}
		}

		/// <summary>
		/// Redoes the specified number of operations.
		/// </summary>
		/// <param name="count">The number of operations to redo.</param>
		/// <param name="category">The category to be redone.</param>
		public async Task RedoAsync(int count, string category)
		{
			// The bound is the whole redo stack, so a shortfall in the category stops the loop
			// quietly when Pop throws.
			if (count <= 0 || count > this._redoOperations.Count)
			{
				throw new IndexOutOfRangeException("Request count is invalid.");
			}

			//Redo each operation and let stack handle the 
			for (int i = 0; i < count; i++)
			{
				try
				{
					await RedoAsync(category);
				}
				catch
				{
					break;
				}
			}
		}

		/// <summary>
		/// Adds the <see cref="Operation"/> to the top of the Undo stack.
		/// </summary>
		/// <param name="operation">The operation.</param>
		public void AddUndoOperation(Operation operation)
		{
			if (operation == null)
			{
				throw new ArgumentNullException();
			}

			// Bypasses the dirty counter, grouping and redo clearing that Do applies.
			this._undoOperations.Push(operation);
		}

		/// <summary>
		/// Removes the specified operation from the Undo stack.
		/// </summary>
		/// <param name="operation">The operation.</param>
		/// <remarks>Typically only used if the <see cref="Operation"/> was added post 
		/// construction (ex. signalled within the task execution).</remarks>
		public void RemoveUndoOperation(Operation operation)
		{
			if (operation == null)
			{
				throw new ArgumentNullException();
			}

			// Disposes the operation when it is found; an operation not on the stack is ignored.
			_undoOperations.RemoveOperation(operation);
		}

		/// <summary>
		/// Adds the <see cref="Operation"/> to the top of the Redo stack.
		/// </summary>
		/// <param name="operation">The operation.</param>
		public void AddRedoOperation(Operation operation)
		{
			if (operation == null)
			{
				throw new ArgumentNullException();
			}

			this._redoOperations.Push(operation);
		}

		/// <summary>
		/// Removes the specified operation from the Redo stack.
		/// </summary>
		/// <param name="operation">The operation.</param>
		/// <remarks>Typically only used if the <see cref="Operation"/> was added post 
		/// construction (ex.signalled within the task execution).</remarks>
		public void RemoveRedoOperation(Operation operation)
		{
			if (operation == null)
			{
				throw new ArgumentNullException();
			}

			this._redoOperations.RemoveOperation(operation);
		}

		/// <summary>
		/// Clears all the undo operations of the given category.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <remarks>This method should be called by a command when it presents 
		/// itself as disabled for undo.</remarks>
		public void ClearUndoCategory(string category)
		{
			// The removed operations are disposed. An empty or null category throws
			// ArgumentNullException.
			this._undoOperations.ClearCategory(category);
		}

		/// <summary>
		/// Clears all the redo operations of the given category.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <remarks>This method should be called by a command when it presents 
		/// itself as disabled for redo.</remarks>
		public void ClearRedoCategory(string category)
		{
			this._redoOperations.ClearCategory(category);
		}

		/// <summary>
		/// Clears all the undo operations of the given category and sub-category.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="subCategory">The sub category.</param>
		public void ClearUndoSubCategory(string category, string subCategory)
		{
			// A composite only loses matching children, and is dropped once none remain.
			this._undoOperations.ClearSubCategory(category, subCategory);
		}

		/// <summary>
		/// Clears all the redo operations of the given category and sub-category.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="subCategory">The sub category.</param>
		public void ClearRedoSubCategory(string category, string subCategory)
		{
			this._redoOperations.ClearSubCategory(category, subCategory);
		}

		/// <summary>
		/// Searches the undo stack for the matching operations that pass the specified predicate.
		/// </summary>
		/// <param name="predicate">The predicate.</param>
		/// <returns></returns>
		/// <remarks>This function is primarily used by OperationCommands to find the 
		/// operations on the stack associated with that command.</remarks>
		public List<Operation> FindUndoOperations(Func<Operation,bool> predicate)
		{
			if (predicate == null)
			{
				throw new ArgumentNullException();
			}

			return this._undoOperations.FindOperations(predicate);
		}

		/// <summary>
		/// Searches the redo stack for the matching operations that pass the specified predicate.
		/// </summary>
		/// <param name="predicate">The predicate.</param>
		/// <returns></returns>
		/// <remarks>This function is primarily used by OperationCommands to find the
		/// the operations on the stack associated with that command.</remarks>
		public List<Operation> FindRedoOperations(Func<Operation, bool> predicate)
		{
			if (predicate == null)
			{
				throw new ArgumentNullException();
			}

			return this._redoOperations.FindOperations(predicate);
		}

		/// <summary>
		/// Creates a composite operation.
		/// </summary>
		/// <param name="action">Actions taken to create the composite operation.</param>
		/// <param name="name">The name of the composite operation.</param>
		/// <exception cref="CalledOnWrongThreadException">CreateCompositeOperation can only be called on the QueuedTask.Run worker thread.</exception>
		/// <remarks>If there is one operation, there is no need for a composite.</remarks>
		public void CreateCompositeOperation(Action action, string name)
		{
			// Grouping state is unsynchronized, so all calls are kept on the single QueuedTask
			// worker.
			if (!QueuedTask.OnWorker)
			{
				throw new CalledOnWrongThreadException();
			}

			bool stopGrouping = false;

			// A nested call joins the outer group. Only the outermost call ends it and names the
			// composite.
			if (!this._isGrouping)
			{
				//if this isn't an existing composite, create a new composite
				stopGrouping = true;
				this._isGrouping = true;
				this._groupName = name;
				this._groupedOperations = new List<Operation>();
			}

			try
			{
				//do whatever we need to do
				action?.Invoke();
			}
			finally
			{
				if (stopGrouping)
				{
					StopGrouping(this._groupName);

					// Reset so the next outermost call starts a fresh group.
					this._isGrouping = false;
					this._groupName = string.Empty;
					this._groupedOperations = null;
				}
			}
		}
    
		private void StopGrouping(string name)
		{
			List<Operation> originalOpList = this._groupedOperations;
			if (originalOpList == null || originalOpList.Count == 0)
			{
				return;
			}

			// When created, only one category(could be subcategory) is grouped into one main category.
			// Undo can be further broken down by subcategory, if we just use plain name for both cat and sub cat,
			// we will override some undo for subcate with cate in the drop down list.
			// Only use name on the subcategory.
			Operation compOperation = new CompositeOperation(originalOpList, name, "");

			// Goes through AddUndoOperation, so no counting or redo clearing happens here. Do
			// already did both for each grouped operation.
			this.AddUndoOperation(compOperation);
			if (originalOpList == null)
			{
				return;
			}
			originalOpList.Clear();
		}

		private void AddToGroup(Operation operation)
		{
			List<Operation> originalOpList = this._groupedOperations;

			//Don't know the current group category until the first undo operation is added.
			if (originalOpList?.Count == 0)
			{
				// The first operation collected fixes the group's category.
				this._currentGroupCategory = operation.Category;
			}


			// Compared case-insensitively. On a change, the operations so far are pushed as one
			// composite named from the group name and the new category, the list is emptied, and
			// this operation starts the next batch. Example: A, A, B pushes the two A edits now,
			// and B goes out when the outer call ends.
			if (String.Compare(operation.Category, this._currentGroupCategory, true) != 0)
			{
				//This operation is not of the same category as the group.  End
				//the group now and start a new one.
				var stopGroup = string.Format(Resources.CategoryName, this._groupName, operation.Category);
                StopGrouping(stopGroup);
				this._currentGroupCategory = operation.Category;
			}

			if (originalOpList == null)
			{
				return;
			}
			originalOpList.Add(operation);
		}

		/// <summary>
		/// Returns (but does not remove) the Operation at the top of the Undo stack.
		/// </summary>
		/// <param name="category">The category to search on.</param>
		/// <returns></returns>
		/// <remarks> Used by the OperationsDockpaneViewModel to display data for the selected 
		/// Operation in the pane.</remarks>
		public Operation PeekUndo(string category="")
		{
			// The empty default means the top of the whole stack. Returns null when the stack is
			// empty or nothing matches.
			return this._undoOperations.Peek(category);
		}

		/// <summary>
		/// Returns (but does not remove) the Operation at the top of the Redo stack.
		/// </summary>
		/// <param name="category">The category to search on.</param>
		/// <returns></returns>
		/// <remarks>Used by the OperationsDockpaneViewModel to display data for the selected 
		/// Operation in the pane.</remarks>
		public Operation PeekRedo(string category="")
		{
			return this._redoOperations.Peek(category);
		}

		/// <summary>
		/// The collection of Operations on the undo stack.
		/// </summary>
		/// <value>
		/// The collection of Operations on the undo stack.
		/// </value>
		/// <remarks>Visible property to support viewmodels using a listview (such as 
		/// OperationsDockpaneViewModel.
		/// </remarks>
		internal IEnumerable<Operation> UndoCollection
		{
			get
			{
				return this._undoOperations;
			}
		}

		/// <summary>
		/// The collection of Operations on the redo stack.
		/// </summary>
		/// <value>
		/// The collection of Operations on the redo stack.
		/// </value>
		/// <remarks> Visible property to support viewmodels using a listview (such as 
		/// OperationsDockpaneViewModel.</remarks>
		internal IEnumerable<Operation> RedoCollection
		{
			get
			{
				return this._redoOperations;
			}
		}

		/// <summary>
		/// Gets the running operation.
		/// </summary>
		/// <value>
		/// The running operation.
		/// </value>
		/// <remarks>Used to communicate to the application whether or not an executing Operation
		/// has a dirty project state or not.</remarks>
		public Operation RunningOperation
		{
			// Non-null only while this manager is executing an operation's Do, Undo or Redo.
			get;
			private set;
		}

		#region Private Implementation

		/// <summary>
		/// The three group fields below are meaningful only while _isGrouping is true.
		/// </summary>
		string _groupName;
		List<Operation> _groupedOperations;
		string _currentGroupCategory;
		bool _isGrouping;
		OperationLinkedList _undoOperations;
		OperationLinkedList _redoOperations;
		#endregion
	}
}
