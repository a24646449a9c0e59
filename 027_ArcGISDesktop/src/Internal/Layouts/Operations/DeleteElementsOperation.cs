using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.Operations
{
	/// <summary>
	/// Undoable removal of layout elements, grouped into one batch per parent container so each
	/// container gets a single query, delete and insert call.
	/// </summary>
	internal class DeleteElementsOperation : LayoutOperationBase
	{
		/// <summary>
		/// Keyed by the element's parent container; each batch keeps names, group names and indices
		/// in matching positions.
		/// </summary>
		protected Dictionary<IElementContainer, ElementBatch> _batches = new Dictionary<IElementContainer, ElementBatch>();

		public DeleteElementsOperation(Element[] elements)
			: base(false)
		{
			if (elements == null)
				return;

			foreach (Element element in elements)
			{
				if (element == null)
					continue;

				var foundElement = element.Parent.FindElement(element.Name, true) as Element;
				// Skips any element that its parent no longer resolves to by name; the other
				// elements stay batched.
				if (foundElement == null || foundElement != element)
				{
					continue;
				}

				BatchElement(element);
			}
		}

		public DeleteElementsOperation(IElementContainer container, string[] elementNames)
			: base(false)
		{
			foreach (string name in elementNames)
			{
				var element = container.FindElement(name, true) as Element;
				if (element == null)
					continue;
				BatchElement(element);
			}
		}

		public override string Name
		{
			get
			{
				// The count spans all containers, so one element in each of two containers gives 2
				// and the plural name is used.
				int nrOfElementsInOps = _batches.Sum(g => g.Value.GetElementCount());
				if (nrOfElementsInOps == 1) //Just 1 element, no need for plurals
				{
					// Only reached when the total is 1, so the first batch holds the single
					// element and GetSoleElementName does not throw.
					return string.Format(Properties.Resources.OperationDeleteElementName, _batches.Values.ElementAt(0).GetSoleElementName());
				}
				else
				{
					return string.Format(Properties.Resources.OperationDeleteElementsName, nrOfElementsInOps);
				}
			}
		}


		public override string Category
		{
			get { return Properties.Resources.Operations_ElementCategory; }
		}

		protected override Task DoAsync()
		{
			return QueuedTask.Run(() => DoInternal());
		}

		protected virtual bool DoInternal()
		{
			try
			{
				foreach (var kvp in _batches)
				{
					var key = kvp.Key as IElementContainerInternal;
					var containerURI = key.URI;
					ElementBatch batch = kvp.Value;
					//From now on (10.2) it is a prerequisite to call query before delete to remember the elements that we're deleting.
					//API has no calls for adding removed elements back (insert will always add new ones), we thus need to store the elements ourseleves.
					//They can be recreated later from this cim payload.
					batch.Query(containerURI);
					batch.Delete(containerURI);
				}
			}
			catch (Exception ex)
			{
				// Failures are logged and the step reports failure.
				EventLog.Write(EventLog.EventType.Error, "DeleteElementsOperation.DoInternal: " + ex.Message);
				return false;
			}
			return true;
		}

		protected override bool Do()
		{
			LayoutUtil.EnsureCIMThread();
			return DoInternal();
		}

		protected override Task RedoAsync()
		{
			// Redo repeats Query before Delete, so the saved payloads are refreshed from the
			// current state of the elements.
			return DoAsync();
		}


		protected override Task UndoAsync()
		{
			return QueuedTask.Run(() => UndoInternal());
		}

		protected virtual void UndoInternal()
		{
			try
			{
				//Order of deletes/inserts are irrelevant, we insert based on groups and indices.

				foreach (var kvp in _batches)
				{
					var key = kvp.Key as IElementContainerInternal;
					var containerURI = key.URI;
					ElementBatch batch = kvp.Value;
					batch.Insert(containerURI);
				}
			}
			catch (Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, "DeleteElementsOperation.UndoAsync: " + ex.Message);
			}
		}

		/// <summary>
		/// Adds element to a batched operation.
		/// </summary>
		private void BatchElement(Element element)
		{
			// Skips elements with no parent or with an empty parent, since there is no container
			// to delete from or to reinsert into.
			if (element?.Parent?.GetElements()?.Any() != true)
			{
				return; // Cannot perform delete operation, not in a container context
			}

			var groupElementName = String.Empty;
			if (element.Parent is GroupElement groupElement)
			{
				groupElementName = groupElement.Name;
			}

			// The position among siblings, used on undo to put the element back in the same place
			// in the drawing order.
			var index = Array.IndexOf(element.Parent.GetElements().ToArray(), element);

			var container = element.Parent;

			ElementBatch batch;
			_batches.TryGetValue(container, out batch);
			if (batch == null)
			{
				batch = new ElementBatch();
				batch.AddElement(element.Name, groupElementName, index);
				_batches.Add(container, batch);
			}
			else
			{
				batch.AddElement(element.Name, groupElementName, index);
			}
		}

		protected class ElementBatch : ICloneable
		{
			List<string> _elementNames = new List<string>();
			private ICIMPayload[] _elementPayloads;
			List<string> _groupElementNames = new List<string>();
			List<int> _indices = new List<int>();

			public ElementBatch()
			{ }

			public List<string> ElementNames
			{
				get { return _elementNames; }
			}

			public List<string> GroupElementNames
			{
				get { return _groupElementNames; }
			}

			#region ICloneable

			public object Clone()
			{
				ElementBatch batch = new ElementBatch();
				for (int i = 0; i < _elementNames.Count; ++i)
				{
					batch.AddElement(_elementNames[i], _groupElementNames[i], _indices[i]);
				}
				batch.SetPayloads(_elementPayloads);
				return batch;
			}

			#endregion ICloneable

			public void AddElement(string elementName, string groupElementName, int index)
			{
				// Once payloads exist, the lists must stay aligned with them, so later additions
				// are ignored.
				if (_elementPayloads != null)
					return;

				int insertIndex = 0;
				//Compute where to insert it in the lists, based on element order
				if (_indices?.Any() != true || index < _indices.FirstOrDefault())
				{
					insertIndex = 0;
				}
				else if (_indices.Last() < index)
				{
					insertIndex = _indices.Count();
				}
				else
				{
					// Element could not be inserted at the beginning, or at the end,
					// scan for the first position in between.
					for (int i = 0; i < _indices.Count - 1; ++i)
					{
						if (_indices[i] < index && index < _indices[i + 1])
						{
							insertIndex = i + 1;
							break;
						}
					}
				}

				_elementNames.Insert(insertIndex, elementName);
				_groupElementNames.Insert(insertIndex, groupElementName);
				_indices.Insert(insertIndex, index);
			}

			public void SetPayloads(ICIMPayload[] elementPayloads)
			{
				_elementPayloads = elementPayloads;
			}

			public void Query(string containerURI)
			{
				_elementPayloads = LayoutsModule.ElementService.QueryElements(Project.Current.GetID(), containerURI, _elementNames.ToArray(), ServiceContracts.SerializationFlags.complete);
			}

			public void Delete(string containerURI)
			{
				//Do not remember element names here, we hold on to the deleted cim objects.
				LayoutsModule.ElementService.DeleteElements(Project.Current.GetID(), containerURI, _elementNames.ToArray());
			}

			public string[] Insert(string containerURI)
			{
				// Only the first group name is passed, so every element in the batch is reinserted
				// under the same group; elements sharing a parent share it.
				return LayoutsModule.ElementService.InsertElements(Project.Current.GetID(), containerURI, _elementPayloads, _groupElementNames.FirstOrDefault(), _indices.ToArray(), true, 0);
			}

			public ICIMPayload[] QueryAsGraphicElements(string containerURI)
			{
				return LayoutsModule.LayoutService.QueryAsGraphicElements(Project.Current.GetID(), containerURI, _elementNames.ToArray());
			}

			public int GetElementCount()
			{
				return _elementNames.Count();
			}
			public string GetSoleElementName()
			{
				if (_elementNames.Count() != 1)
				{
					// preconditions are wrong! It's up to the app to deal with this.
					throw new InvalidOperationException("ContainerGroup does not have exactly one element.");
				}

				return _elementNames[0];
			}
		}
	}
}
