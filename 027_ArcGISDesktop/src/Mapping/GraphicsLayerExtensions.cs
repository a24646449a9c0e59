using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core;
using System.Runtime.InteropServices;
using ServiceContracts;
using ArcGIS.Desktop.Framework.Dialogs;
namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// Every public member here acts on the graphics layer through its IElementContainer view.
    /// Mutations must run on the CIM thread.
    /// </summary>
    public static class GraphicsLayerExtensions 
    {
         #region elements
        /// <summary>
        /// Returns the list of Elements contained in the graphics layer.
        /// This is the list of top level elements in the graphics layer
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <returns>top level element's in this graphics layer</returns>
        /// <example>
        ///  Get all the elements within a graphics layer
        ///  <code>
        ///  var elements = graphicsLayer.GetElements();
        ///  </code>
        /// </example>
        public static IReadOnlyList<Element> GetElements(this GraphicsLayer graphicsLayer)
        {
            // flatten option is false
            return (((IElementContainer)graphicsLayer).GetElements().OfType<Element>()).ToList();
        }

        /// <summary>
        /// Returns the list of top level Elements contained in the graphics layer returned as a flattened list.
        /// Groups are not returned as part of the list. The elements in a group are included in the list as well
        /// by using the Parent property on the <see cref="Element"/>
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <returns>list of top level elements contained in this container. Group elements are returned as a flattened list.</returns>
        /// <example>
        ///  Get all the elements within a graphics layer as a flattened list
        ///  <code>
        ///  var elements = graphicsLayer.GetElementsAsFlattenedList();
        ///  </code>
        /// </example>
        public static IReadOnlyList<GraphicElement> GetElementsAsFlattenedList(this GraphicsLayer graphicsLayer)
        {
            // The result is filtered to GraphicElement, so group containers themselves are left
            // out and only their members appear.
            return (((IElementContainer)graphicsLayer).GetFlattenedElements().OfType<GraphicElement>()).ToList();
        }

        /// <summary>
        /// Groups the indicated elements in the graphics layer. 
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="elements">the list of elements to group</param>
        /// <returns>the new group element - null if the grouping failed</returns>
        /// <exception cref="ArgumentException">Occurs when the elements are null or empty</exception>
        /// <example>
        ///  Group  graphic elements from a graphics layer named 'D' into a group
        ///  <code>
        ///  GroupElements(graphicsLayer, LayoutsModule.GetActiveLayoutView().GetSelectedElements().Where(e => e.Name.StartsWith("D")));
        ///  </code>
        /// </example>
        public static GroupElement GroupElements(this GraphicsLayer graphicsLayer, IEnumerable<Element> elements)
        {
            LayoutUtil.EnsureCIMThread();

            var container = graphicsLayer as IElementContainer;
            GroupElement newGroup = null;
            // Count() enumerates the sequence here, and ToArray enumerates it again below, so a
            // lazy query is run more than once.
            if ((elements == null) || (elements.Count() == 0))
                throw new ArgumentException("elements cannot be null or empty");

            //Make sure all the elements are from the MapMember
            VerifyElements(graphicsLayer, elements, true);

            // Notifications are held back while the grouping runs and resumed when the using block
            // ends, including when Do throws.
            using (AutoSuspendNotification a_suspend = new AutoSuspendNotification(graphicsLayer))
            {

                //Perform the grouping
                GroupElementsOperation operation = new GroupElementsOperation(container, elements.ToArray(), true);

                // Do returns false when the operation fails or does not run. In that case null is
                // returned and no lookup is made.
                if ((container as IElementContainerInternal).OperationManager.Do(operation))
                {
                    // The new group is looked up by the name the operation produced, searching
                    // nested levels as well (true).
                    newGroup = container.FindElement(operation.NewElementName, true) as GroupElement;
                }
            }
            
            return newGroup;
        }

        /// <summary>
        /// UnGroups the indicated GroupElement
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="group"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <example>
        ///  UnGroup the specified group element into a collection of individual elements
        ///  <code>
        ///  UnGroupElements(graphicsLayer, LayoutsModule.GetActiveLayoutView().GetSelectedElements().OfType&lt;GroupElement&gt;());
        ///  </code>
        /// </example>
        public static void UnGroupElement(this GraphicsLayer graphicsLayer, GroupElement group)
        {
            if (group == null)
                throw new ArgumentNullException("group");

            // Wrapped in a one-item list so the single and batch paths share the same verification
            // and operation.
            UnGroupElements(graphicsLayer, new List<GroupElement>() { group });
        }

        /// <summary>
        /// UnGroups the elements from the specified group
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="groups">the list of groups to ungroup</param>
        /// <exception cref="ArgumentException">Occurs when the groups are null or empty</exception>
        /// <example>
        ///  UnGroup the specified group elements into a collection of individual elements
        ///  <code>
        ///  UnGroupElements(graphicsLayer, LayoutsModule.GetActiveLayoutView().GetSelectedElements().OfType&lt;GroupElement&gt;());
        ///  </code>
        /// </example>
        public static void UnGroupElements(this GraphicsLayer graphicsLayer, IEnumerable<GroupElement> groups)
        {
            LayoutUtil.EnsureCIMThread();
            
            IElementContainer container = graphicsLayer as IElementContainer;
            if (groups == null || groups.Count() == 0)
                throw new ArgumentException("groups cannot be null or empty");

            //Make sure all the elements are from the MapMember
            VerifyElements(graphicsLayer, groups, true);

            using (AutoSuspendNotification a_suspend = new AutoSuspendNotification(graphicsLayer))
            {
                // The result of Do is ignored, so a failed ungroup returns without a signal to the
                // caller.
                UngroupElementsOperation operation = new UngroupElementsOperation(container, groups.ToArray());

                //Perform the ungrouping
                (container as IElementContainerInternal).OperationManager.Do(operation);
            }
        }

        /// <summary>
        /// Adds an element to a graphics layer.
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="cimGraphic"><see cref="CIMGraphic"/></param>
        /// <param name="elementName">The element name. If not specified or an empty string is specified, an 
        /// auto-populated unique name is automatically generated for the Element when it is added to the graphic layer.</param>
        /// <param name="select">true to select the added element; false otherwise</param>
        /// <param name="elementInfo">defines the default behavior/characteristics about the element being added.</param>
        /// <returns>the newly created element - null is returned if there is a failure to add the element to the graphics layer</returns>
        public static GraphicElement AddElement(this GraphicsLayer graphicsLayer, CIMGraphic cimGraphic, string elementName = "", bool select = true, ElementInfo elementInfo = null)
        {
            if (cimGraphic == null)
                throw new ArgumentNullException("cimGraphic");

            LayoutUtil.EnsureCIMThread();

            // The graphic is checked before anything is created, so an invalid graphic leaves the
            // layer unchanged.
            ElementUtil.VerifyGraphic(cimGraphic);

            //Add the element to the map member graphics layer
            return ElementFactory.Instance.CreateGraphicElement(graphicsLayer, cimGraphic, elementName, select, elementInfo);
        }

        /// <summary>
        /// Adds an element to a graphics layer.
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="geometry"><see cref="Geometry"/></param>
        /// <param name="symbol"><see cref="CIMSymbol"/> if not specified a default symbol will be generated</param>
        /// <param name="elementName">The element name. If not specified or an empty string is specified, an 
        /// auto-populated unique name is automatically generated for the Element when it is added to the graphic layer.</param>
        /// <param name="select">true to select the added element; false otherwise</param>
        /// <param name="elementInfo">defines the default behavior/characteristics about the element being added.</param>
        /// <returns>the newly created element - null is returned if there is a failure to add the element to the graphics layer</returns>
        public static GraphicElement AddElement(this GraphicsLayer graphicsLayer, Geometry geometry, CIMSymbol symbol = null, string elementName = "", bool select = false, ElementInfo elementInfo = null)
        {
            // An empty geometry is rejected along with null, before any graphic is built.
            if ((geometry == null) || geometry.IsEmpty)
                throw new ArgumentException("geometry cannot be null or empty");

            LayoutUtil.EnsureCIMThread();

            // When the symbol is null, a default symbol is generated for this geometry.
            var graphic = ElementUtil.ConstructGraphic(geometry, symbol);

            return AddElement(graphicsLayer, graphic, elementName, select, elementInfo);
        }

        /// <summary>
        /// Adds an element to a graphics layer.
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="point"><see cref="MapPoint"/></param>
        /// <param name="text">the 'name text' displayed within the created text graphic. '.Name' is not exposed when the graphic is created.</param>
        /// <param name="textSymbol"><see cref="CIMTextSymbol"/></param>
        /// <param name="elementName">The element name. If not specified or an empty string is specified, an 
        /// auto-populated unique name is automatically generated for the Element when it is added to the graphic layer.</param>
        /// <param name="select">true to select the added element; false otherwise</param>
        /// <param name="elementInfo">defines the default behavior/characteristics about the element being added.</param>
        /// <returns>the newly created element - null is returned if there is a failure to add the element to the graphics layer</returns>
        public static GraphicElement AddElement(this GraphicsLayer graphicsLayer, MapPoint point, string text, CIMTextSymbol textSymbol = null, string elementName = "", bool select = true, ElementInfo elementInfo = null)
        {
            if (point == null || point.IsEmpty)
                throw new ArgumentException("point cannot be null or empty");

            LayoutUtil.EnsureCIMThread();

            // Only point text is built here. The text goes into the graphic, separate from
            // elementName.
            var graphic = ElementUtil.ConstructTextGraphic(point, textSymbol, ServiceContracts.LayoutElementType.PointText, text);

            return AddElement(graphicsLayer, graphic, elementName, select, elementInfo);
        }

        /// <summary>
        /// Adds multiple elements to a graphics layer.
        /// </summary>
        /// <param name="graphicsLayer"></param>
        /// <param name="graphics">list of graphics from which to create graphic elements</param>
        /// <param name="elementNames">The element names. If not specified or null element names is specified, an 
        /// auto-populated unique name is automatically generated for the Element when it is added to the graphic layer.</param>
        /// <param name="select">true to select the added element; false otherwise</param>
        /// <param name="elementInfos">defines the default behavior/characteristics about the element being added. Null can
        /// be passed.</param>
        /// <returns>the newly created elements - an empty collection is returned if there is a failure to add the elements to the graphics layer</returns>
        public static IList<GraphicElement> AddElements(this GraphicsLayer graphicsLayer, IEnumerable<CIMGraphic> graphics, IEnumerable<string> elementNames = null, bool select = false, IEnumerable<ElementInfo> elementInfos = null)
        {
            LayoutUtil.EnsureCIMThread();

            if (graphics == null)
                throw new ArgumentNullException("graphics");

            // An empty sequence returns at once, so the factory is never called with nothing to
            // create.
            if (graphics.Count() == 0)
                return new List<GraphicElement>();

            return (ElementFactory.Instance.CreateGraphicElements(graphicsLayer, graphics, elementNames, select, elementInfos));
        }

        /// <summary>
        /// Copies the specified elements.
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="elements">the list of elements to copy</param>
        /// <returns>
        /// A list of the copies made - empty if no copies were made. 
        /// This is a flattened list, top level copies as well as any children.
        /// </returns>
        /// <example>
        ///  Copy elements with no group information
        ///  <code>
        ///  var copiedElements = LayoutModule.CopyElements(LayoutModule.GetActiveLayoutView().GetSelectedElements());
        ///  </code>
        /// </example>
        public static IReadOnlyList<Element> CopyElements(this GraphicsLayer graphicsLayer, IEnumerable<Element> elements)
        {
            return CopyElements(graphicsLayer, null, elements);
        }

        /// <summary>
        /// Copies the specified elements into the specified group
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="elements">The list of elements to copy</param>
        /// <param name="group"></param>
        /// <returns>
        /// A list of the copies made - empty if no copies were made. This is a flattened list.
        /// </returns>
        /// <example>
        ///  Copy elements into a group
        ///  <code>
        ///  var copiedElements = LayoutModule.CopyElements(groupElement, LayoutModule.GetActiveLayoutView().GetSelectedElements());
        ///  </code>
        /// </example>
        public static IReadOnlyList<Element> CopyElements(this GraphicsLayer graphicsLayer, GroupElement group, IEnumerable<Element> elements)
        {
            LayoutUtil.EnsureCIMThread();
            // The active map scale is ensured before the insert, because InsertElements is passed
            // LayoutsModule.GetActiveMapScale().
            ElementUtil.EnsureActiveMapScale(graphicsLayer);
            try
            {
                // Null or empty input returns an empty list instead of throwing, unlike grouping
                // and the z-order calls.
                if ((elements == null) || (elements.Count() == 0))
                    return new List<Element>();

                // The source layer comes from the first element and can differ from graphicsLayer.
                // Copies are inserted into graphicsLayer while the payloads are read from this
                // source layer.
                GraphicsLayer container = elements.First().Container as GraphicsLayer;
                if (container == null)
                    throw new ArgumentException("elements must belong to a graphics layer");

                // Verification runs against the source layer, so every element, flattened, must
                // come from the same layer as the first one.
                VerifyElements(container, elements);

                // Multilevel filtering drops elements whose ancestor is also in the list, so a
                // group and its child passed together are copied once, through the group. Copying
                // both would duplicate the child.
                var namesToCopy = ElementUtil.FilterMultilevel(elements)
                            .Select(e => e.Name)?
                            .ToArray();

                if (group != null)
                {
                    // A target group must already belong to graphicsLayer. Its name is passed on
                    // as the parent for the inserted copies.
                    VerifyElements(graphicsLayer, new List<Element>() { group });
                }

                var payloads = LayoutsModule.ElementService.QueryElements(Project.Current.GetID(), container.URI, namesToCopy);
                // An empty query result means none of the names resolved in the source layer,
                // which is reported as an argument error.
                if ((payloads == null) || (!payloads.Any()))
                    throw new ArgumentException("specify valid element names");

                string[] copies = LayoutsModule.ElementService.InsertElements(
                    Project.Current.GetID(),
                    graphicsLayer.URI,
                    payloads, group?.Name,
                    null,
                    true,
                    LayoutsModule.GetActiveMapScale());

                // Copies are matched by name against all nesting levels, so copies that land
                // inside the target group or inside copied groups are found as well. A copy whose
                // name matches no element is left out instead of raising an
                // error.
                return (((IElementContainer)graphicsLayer).GetFlattenedElements().OfType<Element>())
                        .Where(e => copies.Any(c => string.Compare(c, e.Name) == 0))
                        .ToList();
            }
            catch (COMException comex)
            {
                Exception ex = LayoutExceptionTranslator.TranslateGraphicLimitException(comex, graphicsLayer);
                if (ex != null) throw ex;

                throw;
            }
        }

        /// <summary>
        /// This will search for element by name in either a record or a flattened list of all of the elements in the graphics layer
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="elementName"></param>
        /// <returns>The element with the specified name. Group elements are flattened. If the element is not found, null is returned.</returns>
        /// <example>
        ///  Finding an element by name
        ///  <code>
        ///  var scalebar = LayoutModule.GetActiveLayoutView().FindElement("ScaleBar");
        ///  </code>
        /// </example>
        public static Element FindElement(this GraphicsLayer graphicsLayer, string elementName)
        {
            LayoutUtil.EnsureCIMThread();
            // An empty name is rejected along with null.
            if (String.IsNullOrEmpty(elementName))
                throw new ArgumentNullException("elementName");

            // true searches inside groups as well as at top level.
            return ((IElementContainer)graphicsLayer).FindElement(elementName, true) as Element;
        }

        /// <summary>
        ///  This will search for elements by names in in either a record or a flattened list of all of the elements in the graphics layer
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="elementNames"></param>
        /// <returns>The list of elements with the specified names. Group elements are flattened. If no element is found, the list will not contain any elements</returns>
        /// <example>
        ///  Finding an element by name
        ///  <code>
        ///  var scalebar = LayoutModule.GetActiveLayoutView().FindElements(new List&lt;string&gt;(){"ScaleBar"});
        ///  </code>
        /// </example>
        public static IList<Element> FindElements(this GraphicsLayer graphicsLayer, IEnumerable<String> elementNames)
        {
            LayoutUtil.EnsureCIMThread();

            // Null throws, while an empty name list just returns no elements.
            if (elementNames == null)
                throw new ArgumentException("elementNames");

            if (elementNames.Any() == false)
                return new List<Element>();

            // Names are matched exactly and case-sensitively against all nesting levels. A name
            // repeated in the input yields each element only once.
            return ((IElementContainer)graphicsLayer).GetFlattenedElements().OfType<Element>().ToList().Where(e => elementNames.Any(name => name == e.Name)).ToList();
        }

        /// <summary>
        /// Removes the indicated element in a map graphics layer. 
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="element"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <example>
        ///  Remove element from graphics layer
        ///  <code>
        ///  RemoveElements(graphicsLayer, new List&lt;Element> { LayoutsModule.GetActiveLayoutView().FindElements(new List&lt;string&gt;(){"ScaleBar"})});
        ///  </code>
        /// </example>
        public static void RemoveElement(this GraphicsLayer graphicsLayer, Element element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            RemoveElements(graphicsLayer, new List<Element>() { element });
        }

        /// <summary>
        /// Removes the indicated list of elements in a map graphics layer. If the list is null
        /// then all the elements and subgroup elements will be removed. This is equivalent to passing in the 
        /// list of root elements in the graphics layer when calling RemoveElements.
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="elements">the list of elements to remove</param>
        /// <example>
        ///  Remove all elements from graphics layer
        ///  <code>
        ///  RemoveElements(graphicsLayer);
        ///  </code>
        /// </example>
        public static void RemoveElements(this GraphicsLayer graphicsLayer, IEnumerable<Element> elements = null)
        {
            LayoutUtil.EnsureCIMThread();

            var container = graphicsLayer as IElementContainer;
            var wrapper = graphicsLayer as IElementContainer;

            // An empty layer returns before anything is verified, so foreign elements passed to an
            // empty layer raise no error.
            var allElements = wrapper.GetElements();
            // The null-conditional makes a null list compare as not zero, so a null result falls
            // through to the code below.
            if (allElements?.Count() == 0)
                return;

            IEnumerable<Element> delements = null;
            if (elements != null)
            {
                VerifyElements(graphicsLayer, elements);
                // Children whose ancestor group is also listed are dropped, so each element is
                // deleted once, through its topmost listed ancestor.
                delements = ElementUtil.FilterMultilevel(elements);
            }
            else
                delements = wrapper.GetElements().Cast<Element>();

            // Elements are deleted by name as one undoable operation.
            var op = new DeleteElementsOperation(container, delements.Select(e => e.Name).ToArray());
            (container as IElementContainerInternal).OperationManager.Do(op);
        }

        /// <summary>
        /// Indicates whether the element's Z Order can be increased
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="element"></param>
        /// <returns>true if the element z order can be increased</returns>
        public static bool CanBringForward(this GraphicsLayer graphicsLayer, Element element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            return (CanBringForward(graphicsLayer, new List<Element>() { element }));
        }

        /// <summary>
        /// Indicates whether the elements Z Order can be increased.
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="elements"></param>
        /// <returns>true if the elements z order can be increased</returns>
        public static bool CanBringForward(this GraphicsLayer graphicsLayer, IEnumerable<Element> elements)
        {
            if ((elements == null) || (elements.Count() == 0))
                throw new ArgumentException("elements cannot be null or empty");
            LayoutUtil.EnsureCIMThread();

            // Any verification failure, whether foreign elements, wrong types or mixed parents, is
            // turned into false instead of an exception. Null or empty input still throws above.
            try
            {
                VerifyElements(graphicsLayer, elements, true);
            }
            catch
            {
                return false;
            }

            return ZOrderHelper.GetCanBringToFront(graphicsLayer, elements);
        }

        /// <summary>
        /// Indicates whether the element's Z Order can be decreased
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="element"></param>
        /// <returns>true if the element z order can be decreased</returns>
        public static bool CanSendBackward(this GraphicsLayer graphicsLayer, Element element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            return (CanSendBackward(graphicsLayer, new List<Element>() { element }));
        }

        /// <summary>
        /// Indicates whether the element's Z Order can be decreased
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="elements"></param>
        /// <returns>true if the elements z order can be decreased</returns>
        public static bool CanSendBackward(this GraphicsLayer graphicsLayer, IEnumerable<Element> elements)
        {
            if ((elements == null) || (elements.Count() == 0))
                throw new ArgumentException("elements cannot be null or empty");

            LayoutUtil.EnsureCIMThread();

            try
            {
                VerifyElements(graphicsLayer, elements, true);
            }
            catch
            {
                return false;
            }
            return ZOrderHelper.GetCanSendToBack(graphicsLayer, elements);
        }

        /// <summary>
        /// Increases the element's Z Order
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="element"></param>
        public static void BringToFront(this GraphicsLayer graphicsLayer, Element element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            BringToFront(graphicsLayer, new List<Element>() { element });
        }

        /// <summary>
        /// Increases the elements Z Order.
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="elements"></param>
        public static void BringToFront(this GraphicsLayer graphicsLayer, IEnumerable<Element> elements)
        {
            if ((elements == null) || (elements.Count() == 0))
                throw new ArgumentException("elements cannot be null or empty");
            
            LayoutUtil.EnsureCIMThread();
            VerifyElements(graphicsLayer, elements, true);

            ZOrderHelper.BringToFront(graphicsLayer, elements);
        }

        /// <summary>
        /// Increases the element's Z Order
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="element"></param>
        public static void BringForward(this GraphicsLayer graphicsLayer, Element element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            BringForward(graphicsLayer, new List<Element>() { element });
        }

        /// <summary>
        /// Increases the elements Z Order.
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="elements"></param>
        public static void BringForward(this GraphicsLayer graphicsLayer, IEnumerable<Element> elements)
        {
            if ((elements == null) || (elements.Count() == 0))
                throw new ArgumentException("elements cannot be null or empty");

            LayoutUtil.EnsureCIMThread();
            VerifyElements(graphicsLayer, elements, true);

            ZOrderHelper.BringForward(graphicsLayer, elements);
        }

        /// <summary>
        /// Decreases the element's Z Order
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="element"></param>
        public static void SendToBack(this GraphicsLayer graphicsLayer, Element element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            SendToBack(graphicsLayer, new List<Element>() { element });
        }

        /// <summary>
        /// Decreases the elements Z Order.
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="elements"></param>
        public static void SendToBack(this GraphicsLayer graphicsLayer, IEnumerable<Element> elements)
        {
            if ((elements == null) || (elements.Count() == 0))
                throw new ArgumentException("elements cannot be null or empty");

            LayoutUtil.EnsureCIMThread();
            VerifyElements(graphicsLayer, elements, true);

            ZOrderHelper.SendToBack(graphicsLayer, elements);
        }

        /// <summary>
        /// Decreases the element's Z Order
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="element"></param>
        public static void SendBackward(this GraphicsLayer graphicsLayer, Element element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            SendBackward(graphicsLayer, new List<Element>() { element });
        }

        /// <summary>
        /// Decreases the elements Z Order.
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="elements"></param>
        public static void SendBackward(this GraphicsLayer graphicsLayer, IEnumerable<Element> elements)
        {
            if ((elements == null) || (elements.Count() == 0))
                throw new ArgumentException("elements cannot be null or empty");

            LayoutUtil.EnsureCIMThread();
            VerifyElements(graphicsLayer, elements, true);

            ZOrderHelper.SendBackward(graphicsLayer, elements);
        }

        /// <summary>
        /// Selects the specified element
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="element"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void SelectElement(this GraphicsLayer graphicsLayer, Element element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            // This replaces the whole selection with this one element. There is no verification
            // here, unlike SelectElements.
            LayoutsModule.MappingInternal.SelectElements(graphicsLayer, new String[] { element.Name });
        }

        /// <summary>
        /// Sets the selected elements of the specified graphics layer. 
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="elements">the elements to select. If null, all elements of the graphics layer are selected.</param>
        /// <example>
        ///  Select All Elements within the layout.
        ///  <code>
        ///  SelectElements(graphicsLayer);
        ///  </code>
        /// </example>
        public static void SelectElements(this GraphicsLayer graphicsLayer, IEnumerable<Element> elements = null)
        {
            if (elements == null)
            {
                // With no list given, only top-level elements are gathered. Members of groups are
                // selected through their groups.
                elements = GetElements(graphicsLayer);
            }

            if (elements.Count() == 0)
                return;

            VerifyElements(graphicsLayer, elements);

            // Elements whose ancestor is also listed are removed before selecting, so a group and
            // its child are not both named.
            var filteredElements = ElementUtil.FilterMultilevel(elements);
            // The names passed replace the current selection; they are not added to it.
            LayoutsModule.MappingInternal.SelectElements(graphicsLayer, filteredElements.Select(e => e.Name).ToArray());
        }

        /// <summary>
        /// Deselects the specified element
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="element"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void UnSelectElement(this GraphicsLayer graphicsLayer, Element element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            UnSelectElements(graphicsLayer, new List<Element>() { element });
        }

        /// <summary>
        /// Deselects the specified elements. If no elements are specified, the selection is cleared.
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <param name="elements"></param>
        /// <example>
        ///  Unselect All Elements within the layout.
        ///  <code>
        ///  UnSelectElements(graphicsLayer);
        ///  </code>
        /// </example>
        public static void UnSelectElements(this GraphicsLayer graphicsLayer, IEnumerable<Element> elements = null)
        {
            LayoutUtil.EnsureCIMThread();
            // With nothing selected there is nothing to deselect, so this returns before any
            // verification.
            var selElements = GetSelectedElements(graphicsLayer);
            if (selElements.Count() == 0)
                return;

            if (elements == null)
                ClearSelection(graphicsLayer);
            else
            {
                VerifyElements(graphicsLayer, elements);

                List<string> unsel = ElementUtil.FilterMultilevel(elements)
                                                .Select(e => e.Name)
                                                .ToList();

                // The names kept are the current selection minus those passed. For example, with
                // A, B and C selected and B passed, A and C are selected again.
                IEnumerable<string> sel = selElements.Select(e => e.Name)
                                                     .Where(sel_name => unsel.Contains(sel_name) == false);

                // This call replaces the selection with the remaining names, which is how the
                // deselect takes effect.
                LayoutsModule.MappingInternal.SelectElements(graphicsLayer, sel);
            }
        }

        /// <summary>
        /// Gets the list of selected elements in the specified graphics layer
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        /// <returns>a list of selected elements</returns>
        public static IReadOnlyList<Element> GetSelectedElements(this GraphicsLayer graphicsLayer)
        {
            // A null selection from the container is turned into an empty list, so callers never
            // get null.
            return (graphicsLayer as IElementContainer).GetSelectedElements()?
                                                    .Cast<Element>()
                                                    .ToList() ?? new List<Element>();
        }

        /// <summary>
        /// Unselects all selected elements in the specified graphics layer
        /// </summary>
        /// <remarks>Call within MCT(<see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask"/>)</remarks>
        /// <param name="graphicsLayer"></param>
        public static void ClearSelection(this GraphicsLayer graphicsLayer)
        {
            LayoutUtil.EnsureCIMThread();
            // Selecting an empty name set clears the selection.
            LayoutsModule.MappingInternal.SelectElements(graphicsLayer, new String[] { });
        }

        private static void VerifyElements(GraphicsLayer graphicsLayer, IEnumerable<Element> elements, bool checkParents = false)
        {
            List<Element> all_elements = new List<Element>();
            /*
             * Pass in a list everything now.
             * i.e 
             *      Single 
             *      Members with a group and without
             *      Group
             *      
             * Caller will take the responsibility to ensure that they understand teh scenario to properly use the correct API   
            */
            ElementUtil.Flatten(elements, all_elements);

            // Membership is checked on the flattened list, so every child of a passed group must
            // also sit in this layer, compared by URI rather than by object identity.
            if (all_elements.Any(e => (e.Container as IElementContainerInternal).URI != graphicsLayer.URI))
                throw new ArgumentException("elements must belong to graphicsLayer " + graphicsLayer.URI);

            // The exact runtime type is compared, not "is", so a subclass of either CIM type is
            // rejected along with every other element kind.
            if (all_elements.Any(e => (e.CIMElement.GetType() != typeof(CIMGraphicElement)) &&
                            (e.CIMElement.GetType() != typeof(CIMGroupElement))))
                throw new ArgumentException("elements must be group elements or graphic elements");

            // Parents are compared only across the elements as passed, not their flattened
            // children. Grouping, ungrouping and z-order work on siblings, so a mix of top-level
            // and grouped elements, or elements from two groups, is refused here.
            if (checkParents)
            {
                var e = elements.First();
                if (e.Parent == null)
                    throw new ArgumentNullException("an element parent is null. Must be a group element or graphics layer");
                
                foreach (var ele in elements)
                {
                    // Parents are compared by reference, so this relies on the container handing
                    // back the same parent instance for siblings.
                    if ((ele.Parent == null) || (ele.Parent != e.Parent))
                        throw new ArgumentException("element parents must be the same and non-null");
                        
                }
            }
        }
        #endregion
    }
}
