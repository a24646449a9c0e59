/*
 * Inserts layout elements or graphics into a container as an undoable operation. One constructor
 * takes CIM elements and the other CIM graphics with optional proposed names and custom
 * properties. InternalDo serializes the array it finds set to JSON payloads, passes them with the
 * container's URI to the element service, and stores the names the service returns in
 * _actualNames. Undo deletes by those stored names, so it relies on a do having run first, and
 * redo simply repeats the insert.
 */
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
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.Operations
{
	internal partial class InsertElementsOperation : LayoutOperationBase
	{
		protected IElementContainer _container;
		protected CIMElement[] _cimElements;
		protected CIMGraphic[] _cimGraphics;
		protected string[] _proposedNames;
		/// <summary>
		/// Holds the names the service reports back for the last insert; undo deletes by these, and
		/// InsertedNames copies them.
		/// </summary>
		protected string[] _actualNames;
		protected CIMStringMap[][] _customProperties;
		protected string _groupElementName;
		protected bool _select;
		protected int _insertIndex;
		private string _name;
		internal List<string> InsertedNames
		{
			get
			{
				// A new list is returned on each call, so callers cannot alter _actualNames
				// through it.
				var names = new List<string>();
				//Because this might happen from code making sure that an element has a name before pushing it
				//into the operationManager, we need a check here.
				if (_actualNames?.Any() == true)
					names.AddRange(_actualNames);

				return names;
			}
		}
		public InsertElementsOperation(IElementContainer container, CIMElement[] cimElements, string groupElementName = null, string operationName = null, int insertIndex = -1, bool select = true)
			: base(false)
		{
			_container = container;
			_cimElements = cimElements;
			_cimGraphics = null;
			_customProperties = null;
			_groupElementName = groupElementName;
			_name = operationName == null ? Properties.Resources.OperationInsertElementName : operationName;
			_select = select;
			_insertIndex = insertIndex;
		}

		public InsertElementsOperation(IElementContainer container, CIMGraphic[] cimGraphics, string[] proposedNames, CIMStringMap[][] customProperties = null, string groupElementName = null, string operationName = null, bool select = true, int insertIndex = -1)
			: base(false)
		{
			_container = container;
			_cimGraphics = cimGraphics;
			_proposedNames = proposedNames;
			_customProperties = customProperties;
			// With no names passed in, names are read from the graphics themselves, but only when
			// at least one graphic has a non-empty name.
			if (_proposedNames == null)
			{
				// no names were specified, check cim graphics for names
				if (cimGraphics.Any(g => !String.IsNullOrEmpty(GraphicElement.GetName(g))))
				{
					// The result has one entry per graphic, in the same order, and entries may
					// still be empty.
					_proposedNames = cimGraphics?.Select(g => GraphicElement.GetName(g))?.ToArray();
				}
			}
			_cimElements = null;
			_groupElementName = groupElementName;
			_name = operationName == null ? Properties.Resources.OperationInsertElementName : operationName;
			_select = select;
			_insertIndex = insertIndex;
		}

		public override string Name
		{
			get
			{
				if (_cimGraphics != null)
					return Properties.Resources.OperationInsertGraphicsName;

				// Each element name is followed by a space before it fills the format string, so
				// elements "A" and "B" give "A B ".
				string names = "";
				foreach (CIMElement cimElement in _cimElements)
				{
					names += cimElement.Name;
					names += " ";
				}

				return String.Format(_name, names);
			}
		}

		public override string Category
		{
			get { return Properties.Resources.Operations_ElementCategory; }
		}

		protected override Task DoAsync()
		{
			return QueuedTask.Run(() => InternalDo());
		}

		/// <summary>
		/// Always reports true; failures surface instead as exceptions rethrown from InternalDo.
		/// </summary>
		protected override bool Do()
		{
			InternalDo();
			return true;
		}

		protected virtual void InternalDo()
		{
			// Runs before the try block; the active map scale is also passed to each service
			// insert below.
			ElementUtil.EnsureActiveMapScale(_container);

			try
			{
				if (_cimElements?.Any() == true)
				{
					var elementPayloads = new ICIMPayload[_cimElements.Length];
					var indexes = new int[_cimElements.Length];
					for (int i = 0; i < _cimElements.Length; ++i)
					{
						elementPayloads[i] = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(_cimElements[i], CIMPayloadFormat.JSON);
						// A negative index is passed unchanged for every element; otherwise the
						// elements take consecutive slots, so _insertIndex 3 with three elements
						// gives 3, 4 and 5.
						indexes[i] = _insertIndex < 0 ? _insertIndex : _insertIndex + i;
					}

					_actualNames = LayoutsModule.ElementService.InsertElements(Project.Current.GetID(), ((IElementContainerInternal)_container).URI, elementPayloads, _groupElementName, indexes, _select, LayoutsModule.GetActiveMapScale());
				}

				if (_cimGraphics?.Any() == true)
				{
					var graphicPayloads = new ICIMPayload[_cimGraphics.Length];
					for (int i = 0; i < _cimGraphics.Length; ++i)
					{
						graphicPayloads[i] = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(_cimGraphics[i], CIMPayloadFormat.JSON);
					}
					ICIMPayload[] customPropertyPayloads = null;
					// Custom properties are sent only when there is exactly one array per graphic;
					// any other length sends null instead.
					if (_customProperties?.Any() == true && _customProperties.Length == _cimGraphics.Length)
					{
						customPropertyPayloads = new ICIMPayload[_customProperties.Length];
						for (int i = 0; i < _customProperties.Length; i++)
						{
							// Each graphic's string maps are serialized together as one JSON array
							// payload.
							customPropertyPayloads[i] = LayoutsModule.InternalCoreModule.CIMPayloadUtil.SerializeArray(_customProperties[i], CIMPayloadFormat.JSON);
						}
					}
					_actualNames = LayoutsModule.ElementService.InsertGraphics(Project.Current.GetID(), ((IElementContainerInternal)_container).URI, graphicPayloads, _proposedNames, customPropertyPayloads, _groupElementName, _select, LayoutsModule.GetActiveMapScale());
				}
			}
			catch (COMException comException)
			{
				// A graphic-limit failure is rethrown as a translated exception; any other COM
				// failure is logged and rethrown.
				var ex = LayoutExceptionTranslator.TranslateGraphicLimitException(comException, _container);
				if (ex != null)
				{
					throw ex;
				}

				EventLog.Write(EventLog.EventType.Error, "InsertElementOperation.InternalDo: " + comException.Message);
				// The bare throw keeps the original stack trace for the caller.
				throw;
			}
			catch (Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, "InsertElementOperation.InternalDo: " + ex.Message);
				throw;
			}
		}

		protected override Task RedoAsync()
		{
			return DoAsync();
		}

		protected override Task UndoAsync()
		{
			return LayoutUtil.MakeBasicServiceCall(() =>
			{
				// Deletes by the names recorded at do time; after a redo these are the names that
				// the newer insert returned.
				LayoutsModule.ElementService.DeleteElements(Project.Current.GetID(), ((IElementContainerInternal)_container).URI, _actualNames);
			}, Progressor.None);
		}
	}
}
