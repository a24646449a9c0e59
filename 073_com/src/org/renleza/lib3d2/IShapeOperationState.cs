/*
 * Base class for reversible shape operations that records which history event last happened to it.
 * Subclasses supply doInternal and undoInternal. The public dodo and undo wrappers run them, set
 * the event type to REDONE or UNDONE, and return this object rather than whatever the subclass
 * returned. A transient flag is stored for callers to query.
 */
using System;
using ikvm.@internal;
using java.lang;

namespace org.renleza.lib3d2
{
	public abstract class IShapeOperationState : java.lang.Object
	{
		/// <summary>
		/// The event is set only after doInternal returns, so if doInternal throws, the previously
		/// recorded event stays in place.
		/// </summary>
		public IShapeOperationState dodo()
		{
			this.doInternal();
			this.type = IShapeOperationState.OperationHistoryEvent.REDONE;
			return this;
		}

		public IShapeOperationState undo()
		{
			this.undoInternal();
			this.type = IShapeOperationState.OperationHistoryEvent.UNDONE;
			return this;
		}

		/// <summary>
		/// Returns null until dodo or undo has run at least once, since the constructor does not
		/// set the field.
		/// </summary>
		public virtual IShapeOperationState.OperationHistoryEvent getEventType()
		{
			return this.type;
		}

		public virtual void setTransient(bool transientOp)
		{
			int num = transientOp ? 1 : 0;
			this.transientOp = (num != 0);
		}

		public virtual bool isTransient()
		{
			return this.transientOp;
		}

		/// <summary>
		/// Uses the concrete subclass's simple name, so each operation type prints as its own class
		/// name.
		/// </summary>
		public override string toString()
		{
			return this.getClass().getSimpleName();
		}

		protected internal abstract IShapeOperationState undoInternal();

		protected internal abstract IShapeOperationState doInternal();

		private IShapeOperationState.OperationHistoryEvent type;

		private bool transientOp;

		public static bool preventDuplicateIndicesInFaces;

		public IShapeOperationState()
		{
		}

		[Serializable]
		public sealed class OperationHistoryEvent : java.lang.Enum
		{
			public static new IShapeOperationState.OperationHistoryEvent[] values()
			{
				return (IShapeOperationState.OperationHistoryEvent[])IShapeOperationState.OperationHistoryEvent.allValues.Clone();
			}

			public static new IShapeOperationState.OperationHistoryEvent valueOf(string name)
			{
				return (IShapeOperationState.OperationHistoryEvent)java.lang.Enum.valueOf(ClassLiteral<IShapeOperationState.OperationHistoryEvent>.Value, name);
			}

			private OperationHistoryEvent(string str, int i) : base(str, i)
			{
				GC.KeepAlive(this);
			}

			/// <summary>
			/// Ordinals are UNDONE 0, REDONE 1, DONE 2 and COMPOSITED 3; allValues, and therefore
			/// values(), keep that order.
			/// </summary>
			static OperationHistoryEvent()
			{
				IShapeOperationState.OperationHistoryEvent.UNDONE = new IShapeOperationState.OperationHistoryEvent("UNDONE", 0);
				IShapeOperationState.OperationHistoryEvent.REDONE = new IShapeOperationState.OperationHistoryEvent("REDONE", 1);
				IShapeOperationState.OperationHistoryEvent.DONE = new IShapeOperationState.OperationHistoryEvent("DONE", 2);
				IShapeOperationState.OperationHistoryEvent.COMPOSITED = new IShapeOperationState.OperationHistoryEvent("COMPOSITED", 3);
				IShapeOperationState.OperationHistoryEvent.allValues = new IShapeOperationState.OperationHistoryEvent[]
				{
					IShapeOperationState.OperationHistoryEvent.UNDONE,
					IShapeOperationState.OperationHistoryEvent.REDONE,
					IShapeOperationState.OperationHistoryEvent.DONE,
					IShapeOperationState.OperationHistoryEvent.COMPOSITED
				};
			}

			public static IShapeOperationState.OperationHistoryEvent UNDONE;

			public static IShapeOperationState.OperationHistoryEvent REDONE;

			public static IShapeOperationState.OperationHistoryEvent DONE;

			public static IShapeOperationState.OperationHistoryEvent COMPOSITED;

			private static IShapeOperationState.OperationHistoryEvent[] allValues;
		}
	}
}
