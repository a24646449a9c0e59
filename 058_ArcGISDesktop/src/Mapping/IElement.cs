using System.Collections.Generic;
using System.Windows.Media.Media3D;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping.TOC;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Base interface for graphic elements.
  /// </summary>
  public interface IElement
  {
    /// <summary>
    /// The name of the element.
    /// </summary>
    string Name { get; }
    /// <summary>
    /// Sets the name of the element.
    /// </summary>
    /// <param name="name">The element name.</param>
	void SetName(string name);

	/// <summary>
	/// Whether the element is visible.
	/// </summary>
	bool IsVisible { get; }
	/// <summary>
	/// Sets the element as visible or not visible.
	/// </summary>
	/// <param name="isVisible">True if the element is visible, false otherwise.</param>
    void SetVisible(bool isVisible);

	/// <summary>
	/// Whether the element is locked from movement. 
	/// </summary>
	/// <remarks>
	/// This is not a security feature. Locking an element simply 
	/// prevents the end user from accidentally moving the element 
	/// using the mouse.
	/// </remarks>
	bool IsLocked { get; }
	/// <summary>
	/// Sets the element as locked or unlocked.
	/// </summary>
	/// <remarks>
	/// This is not a security feature. Locking an element simply 
	/// prevents the end user from accidentally moving the element 
	/// using the mouse.
	/// </remarks>
	/// <param name="isLocked">True if the element is locked, false otherwise.</param>
    void SetLocked(bool isLocked);

    /// <summary>
    /// Gets the map x-coordinate of the element.
    /// </summary>
    /// <returns>The map x coordiante of the element.</returns>
    double GetX();
    /// <summary>
    /// Sets the map x-coordinate of the element.
    /// </summary>
    /// <param name="x">The map x coordinate of the element.</param>
    /// <remarks>
    /// When setting to a new X value, the anchor is used to determine which point of the element is placed at the coordinate.
    /// The Y value remains unchanged.
    /// </remarks>
	void SetX(double x);

    /// <summary>
    /// Gets the map y-coordinate of the element.
    /// </summary>
    /// <returns>The map y coordiante of the element.</returns>
    double GetY();
    /// <summary>
    /// Sets the map y-coordinate of the element.
    /// </summary>
    /// <param name="y">The map y coordinate of the element.</param>
    /// <remarks>
    /// When setting to a new Y value, the anchor is used to determine which point of the element is placed at the coordinate.
    /// The X value remains unchanged.
    /// </remarks>
	void SetY(double y);

    /// <summary>
    /// Gets the width of the element.
    /// </summary>
    /// <returns>The width of the element in map units.</returns>
    double GetWidth();
    /// <summary>
    /// Sets the width of the element.
    /// </summary>
    /// <param name="width">The width of the element in map units.</param>
    /// <remarks>
    /// When setting the width the new width will be the absolute value
    /// of this parameter. The anchor point is used to determine if the
    /// element will grow vertically and/or horizontally when its size 
    /// changes.
    /// </remarks>
	void SetWidth(double width);

    /// <summary>
    /// Gets the height of the element.
    /// </summary>
    /// <returns>The height of the element in map units.</returns>
    double GetHeight();
    /// <summary>
    /// Sets the height of the element.
    /// </summary>
    /// <param name="height">The height of the element in map units.</param>
    /// <remarks>
    /// When setting the height the new height will be the absolute value
    /// of this parameter. The anchor point is used to determine if the
    /// element will grow up and/or down when its size changes.
    /// </remarks>
	void SetHeight(double height);

    /// <summary>
    /// Gets the anchor of the element.
    /// </summary>
    /// <returns>The anchor.</returns>
    Anchor GetAnchor();
    /// <summary>
    /// Sets the anchor of the element.
    /// </summary>
    /// <param name="anchor">The anchor.</param>
	void SetAnchor(Anchor anchor);

	/// <summary>
	/// Gets whether the graphic element's size is constrained so its width and 
	/// height remain equal.
	/// </summary>
	/// <returns>True if the aspect ratio is locked, false otherwise.</returns>
    bool GetLockedAspectRatio();
    /// <summary>
    /// Sets whether the graphic element's size is constrained so its width and 
    /// height remain equal.
    /// </summary>
    /// <param name="lockedAspectRatio">True if the element's aspect ratio is locked, false otherwise.</param>
	void SetLockedAspectRatio(bool lockedAspectRatio);

    /// <summary>
    /// Gets the rotation of the element.
    /// </summary>
    /// <returns>The rotation in degrees.</returns>
	double GetRotation();
    /// <summary>
    /// Sets the rotation of the element.
    /// </summary>
    /// <param name="rotation">The rotation in degrees.</param>
	void SetRotation(double rotation);

    /// <summary>
    /// Gets the x and y-coordinates of the anchor point.
    /// </summary>
    /// <returns>The X and Y values of the anchor point in map units</returns>
    Coordinate2D GetAnchorPoint();
    /// <summary>
    /// Sets the x and y-coordinates of the anchor point.
    /// </summary>
    /// <param name="anchorPoint">The X and Y values of the anchor point in map units</param>
	void SetAnchorPoint(Coordinate2D anchorPoint);

	/// <summary>
	/// Gets the bounds of the element.
	/// </summary>
	/// <param name="rotated">Whether to include rotation effects in the returned bounds.</param>
	/// <returns>The bounds of the element as an Envelope</returns>
	/// <remarks>NOTE: Remember that an element's X value is determined by the element's Anchor.</remarks>
	Envelope GetBounds(bool rotated = false);

    /// <summary>
    /// Get a custom element property
    /// </summary>
    /// <param name="key">The custom element property key.</param>
    /// <returns>The prperty value associated with the key. May be null if not set.</returns>
    string GetCustomProperty(string key);

    /// <summary>
    /// Gets a list of custom properties on the element.
    /// </summary>
	/// <returns>Custom properties of the element, or an empty list if none are set.</returns>
    IList<CIMStringMap> CustomProperties { get; }

    /// <summary>
    /// Sets a custom property on the element.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    void SetCustomProperty(string key, string value);

    /// <summary>
    /// Sets multiple custom properties.
    /// </summary>
    /// <param name="keys">An array of keys.</param>
    /// <param name="values">An array of values.</param>
    /// <exception cref="System.ArgumentNullException">Both paramters must not be null.</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Array lengths must match.</exception>
    void SetCustomProperty(string[] keys, string[] values);

    /// <summary>
    /// Sets a coolect of custom properties.
    /// </summary>
    /// <param name="customProperties">An enumeration of the custom properties to set on the element.</param>
    void SetCustomProperties(IEnumerable<CIMStringMap> customProperties);

    /// <summary>
    /// Gets an element definition.
    /// </summary>
    /// <remarks>
    /// The CIMElement class is the super class for the various element definition classes.
    /// It exposes the common attributes shared by both the static element definitions 
    /// (e.g. the base class CIMGraphicElement) as well as the dynamic element definitions 
    /// (e.g. the base class CIMDynamicElement). 
    /// </remarks>
    /// <returns>An element definition of type cast into CIMElement.</returns>                
	CIMElement GetDefinition();
    
    /// <summary>
    /// Sets an element definition.
    /// </summary>
    /// <remarks>
    /// The CIMElement class is the super class for the various element definition classes.
    /// It exposes the common attributes shared by both the static element definitions 
    /// (e.g. the base class CIMGraphicElement) as well as the dynamic element definitions 
    /// (e.g. the base class CIMDynamicElement). 
    /// </remarks>
    /// <param name="cimElement"> An element definition of type cast into CIMElement.</param>
	void SetDefinition(CIMElement cimElement);

    /// <summary>
    /// Determines whether the specified element refers to the same element instance as the current element.
    /// </summary>
    /// <param name="other">An object to compare with this element.</param>
    /// <returns>True if the specified element is equal to the current element; otherwise, false.</returns>
	/// <remarks>This method will only return True if all properties of the compared element are equal.</remarks>
	bool Equals(IElement other);

	/// <summary>
	/// Set the position of this element within its parent container, where the 
	/// target container is the parent of this element, and the element will be 
	/// placed at the top or bottom of the list of elements within the container.
	/// </summary>
	/// <param name="targetContainer">The element container to which this element will belong.</param>
	/// <param name="isTop">True if this element will be moved to the top (i.e. the last element 
	/// in the list of elements of the container), false if it will be 
	/// moved to the bottom (i.e. the first element in the container).</param>
	void SetTOCPositionAbsolute(IElementContainer targetContainer, bool isTop);

	/// <summary>
	/// Set the position of this element within its parent container,
	/// where the target element is the parent of this element, and the element
	/// will be placed above or below of the target element within the parent container.
	/// </summary>
	/// <param name="targetElement">The element relative to which this element is to be moved.</param>
	/// <param name="isAbove">True if this element will be moved up one position in the z-order, false otherwise.</param>
	void SetTOCPositionRelative(IElement targetElement, bool isAbove);

    /// <summary>
    /// The Element's expanded state in the TOC.
    /// </summary>
    bool IsExpandedInTOC { get; set; }

    /// <summary>
    /// Convert an element to a list of smaller elements.
    /// </summary>
    /// <exception cref="System.InvalidOperationException">When called on an element that can't be converted.</exception>
    IList<IElement> ConvertToGraphics();

    /// <summary>
    /// True if the element can be converted to graphic elements.
    /// </summary>
    bool CanConvertToGraphics { get; }

    /// <summary>
    /// The containing element.
    /// </summary>
    IElementContainer Parent { get; }

    /// <summary>
    /// Returns the outer-most parent or immediate parent of this element.
    /// </summary>
    /// <param name="topMost">Get the outer-most parent when <c>true</c>, else the immediate parent.</param>
    /// <returns>The parent of this element.</returns>
    IElementContainer GetParent(bool topMost = false);

    /// <summary>
    /// The z-order index of the element. Equivalent to its index in the container's list of elements.
    /// </summary>
    int ZOrder { get; }

    /// <summary>
    /// Gets the geometry of the element.
    /// </summary>
    /// <returns>A <see cref="ArcGIS.Core.Geometry.Geometry"/></returns>
    Geometry GetGeometry();

    /// <summary>
    /// Sets the geometry of the element.
    /// </summary>
    /// <param name="geometry">An <see cref="ArcGIS.Core.Geometry.Geometry"/></param>
    void SetGeometry(Geometry geometry);
  }
}
