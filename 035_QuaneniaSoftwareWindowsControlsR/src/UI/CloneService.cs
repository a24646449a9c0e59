using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.UI {

	/// <summary>
	/// Tracks clones against their originals. A source and all of its clones share one
	/// WeakReference instance, stored in the ClonedSourceReference attached property. On the source
	/// its Target is the source itself; on a clone it points back to the source.
	/// </summary>
	public static class CloneService {

		#region Private Fields

		/// <summary>
		/// Keys are compared by reference, because WeakReference does not override Equals. Lookups
		/// only work with the exact instance stored on the source. Weak references let sources and
		/// clones be collected while they are still listed; dead entries are pruned in GetClones
		/// and DisposeClone.
		/// </summary>
		private static Dictionary<WeakReference, List<WeakReference>> clonedObjects = new Dictionary<WeakReference, List<WeakReference>>();

		/// <summary>Identifies the <see cref="M:CloneService.CloneCreating"/> routed event.</summary>
		public static readonly RoutedEvent CloneCreatingEvent = EventManager.RegisterRoutedEvent("CloneCreating", RoutingStrategy.Bubble, typeof(EventHandler<DependencyObjectItemRoutedEventArgs>), typeof(CloneService));

		/// <summary>Identifies the <see cref="M:CloneService.CloneCreated"/> routed event.</summary>
		public static readonly RoutedEvent CloneCreatedEvent = EventManager.RegisterRoutedEvent("CloneCreated", RoutingStrategy.Bubble, typeof(EventHandler<DependencyObjectItemRoutedEventArgs>), typeof(CloneService));

		/// <summary>Identifies the <see cref="M:CloneService.CloneDisposed"/> routed event.</summary>
		public static readonly RoutedEvent CloneDisposedEvent = EventManager.RegisterRoutedEvent("CloneDisposed", RoutingStrategy.Bubble, typeof(EventHandler<DependencyObjectItemRoutedEventArgs>), typeof(CloneService));

		/// <summary>Identifies the <see cref="P:CloneService.ClonedSourceReference"/> read-only dependency property key.</summary>
		private static readonly DependencyPropertyKey ClonedSourceReferencePropertyKey = DependencyProperty.RegisterAttachedReadOnly("ClonedSourceReference", typeof(WeakReference), typeof(CloneService), new FrameworkPropertyMetadata(default(PropertyChangedCallback)));

		/// <summary>Identifies the <see cref="P:CloneService.CanCloneToQuickAccessToolBar"/> dependency property.</summary>
		public static readonly DependencyProperty CanCloneToQuickAccessToolBarProperty = DependencyProperty.RegisterAttached("CanCloneToQuickAccessToolBar", typeof(bool), typeof(CloneService), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the <see cref="P:CloneService.ClonedSourceReference"/> read-only dependency property.</summary>
		private static readonly DependencyProperty ClonedSourceReferenceProperty = ClonedSourceReferencePropertyKey.DependencyProperty;

		#endregion Private Fields

		#region Internal Methods

		internal static bool CanCloneToQuickAccessToolBar(DependencyObject obj) {
			// The attached flag alone is not enough; the object must also pass CanClone.
			return (GetCanCloneToQuickAccessToolBar(obj)) && (CanClone(obj));
		}

		#endregion Internal Methods

		#region Private Methods

		/// <summary>
		/// objectLookup maps each source to its clone, so an object reached twice in one clone pass
		/// yields the same copy.
		/// </summary>
		private static object CloneCore(DependencyObject source, Hashtable objectLookup) {
			if (objectLookup.ContainsKey(source)) {
				return objectLookup[source];
			}


			ICloneable cloneable = source as ICloneable;
			if (cloneable != null) {
				object returnValue = cloneable.Clone();
				objectLookup[source] = returnValue;
				return returnValue;
			}

			object clone = Activator.CreateInstance(source.GetType());
			
			if (clone != null) {
				DependencyObject castClone = clone as DependencyObject;
				// Registered before properties are copied, so a reference back to this source
				// while copying reuses this clone instead of recursing without end.
				objectLookup[source] = clone;				

				PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(source, new Attribute[] { new PropertyFilterAttribute(PropertyFilterOptions.All) });
				if (propertyDescriptors != null) {
					foreach (PropertyDescriptor propertyDescriptor in propertyDescriptors) {
						DependencyPropertyDescriptor dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(propertyDescriptor);

						// Dependency property
						if (dependencyPropertyDescriptor != null) {
							if (castClone != null) {
								FrameworkElement sourceElement = source as FrameworkElement;
								FrameworkElement cloneElement = castClone as FrameworkElement;
								if ((sourceElement != null) && (cloneElement != null) && (dependencyPropertyDescriptor.DependencyProperty != null)) {
									// A bound property gets the same Binding rather than its
									// current value. The continue skips the value copy, which
									// would otherwise replace the binding.
									System.Windows.Data.BindingExpression bindingExpression = sourceElement.GetBindingExpression(dependencyPropertyDescriptor.DependencyProperty);
									if ((bindingExpression != null) && (bindingExpression.ParentBinding != null)) {
										cloneElement.SetBinding(dependencyPropertyDescriptor.DependencyProperty, bindingExpression.ParentBinding);
										continue;
									}
								}

								if (!dependencyPropertyDescriptor.IsReadOnly) {
									BaseValueSource valueSource = DependencyPropertyHelper.GetValueSource(source, dependencyPropertyDescriptor.DependencyProperty).BaseValueSource;

									// Local or parent template value source
									if ((valueSource == BaseValueSource.Local) || (valueSource == BaseValueSource.ParentTemplate)) {
										object value = dependencyPropertyDescriptor.GetValue(source);
										if (value != null) {
											PopupGallery sourcePopupGallery = source as PopupGallery;
											// A categorized PopupGallery keeps its ItemsSource on
											// the original.
											if ((dependencyPropertyDescriptor.DependencyProperty == System.Windows.Controls.ItemsControl.ItemsSourceProperty) && (sourcePopupGallery != null) && (sourcePopupGallery.IsCategorized)) continue;

											value = GetClonableValue(source, value, objectLookup);
											if (value != null) castClone.SetValue(dependencyPropertyDescriptor.DependencyProperty, value);
										}
									}
								}
							}
						}

						// Normal read-only property
						else if (propertyDescriptor.IsReadOnly) {
							if (typeof(System.Collections.IList).IsAssignableFrom(propertyDescriptor.PropertyType)) {
								System.Windows.Controls.ItemsControl sourceItemsControl = source as System.Windows.Controls.ItemsControl;
								// Items are not copied into an ItemCollection when ItemsSource is
								// set, since adding items to such an ItemsControl throws.
								if ((typeof(System.Windows.Controls.ItemCollection).IsAssignableFrom(propertyDescriptor.PropertyType)) && (sourceItemsControl != null) && (sourceItemsControl.ItemsSource != null)) continue;

								System.Collections.IList value = propertyDescriptor.GetValue(source) as System.Collections.IList;
								System.Collections.IList valueClone = propertyDescriptor.GetValue(clone) as System.Collections.IList;							
								
								// Items are added to the clone's own list instance. Items that are
								// not cloneable come back null and are skipped.
								if (value != null && valueClone != null && !valueClone.IsReadOnly) {
									foreach (object item in value) {
										object itemClone = GetClonableValue(source, item, objectLookup);
										if (itemClone != null) valueClone.Add(itemClone);
									}
								}
							}
						}
					}
				}
			}

			return clone;
		}

		/// <summary>Creates a clone of the an object.</summary>
		/// <param name="source">A <see cref="T:System.Windows.DependencyObject"/>.</param>
		/// <param name="objectLookup">The <see cref="T:System.Collections.Hashtable"/> of cloned objects.</param>
		/// <returns>A cloned object.</returns>
		private static DependencyObject CreateClone(DependencyObject source, Hashtable objectLookup) {
			DependencyObjectItemRoutedEventArgs eventArgs = new DependencyObjectItemRoutedEventArgs(null);

			// Fire CloneCreating
			eventArgs.RoutedEvent = CloneCreatingEvent;
			eventArgs.Source = source;
			UIElement sourceElement = source as UIElement;
			// A CloneCreating handler may set Item to supply its own clone; CloneCore then runs
			// only if none was given.
			if (sourceElement != null) sourceElement.RaiseEvent(eventArgs);
			if (eventArgs.Item == null) eventArgs.Item = CloneCore(source, objectLookup) as DependencyObject;

			// Fire CloneCreated
			eventArgs.RoutedEvent = CloneCreatedEvent;
			eventArgs.Source = source;
			eventArgs.Handled = false;
			if (sourceElement != null) sourceElement.RaiseEvent(eventArgs);

			// The source's shared reference is created on the first clone and reused for later
			// ones. For example, two clones of one button produce one dictionary key with a list
			// of two entries.
			if (eventArgs.Item != null) {
				WeakReference weakRef = GetClonedSourceReference(source);
				if (weakRef == null) {
					weakRef = new WeakReference(source);
					SetClonedSourceReference(source, weakRef);
				}

				List<WeakReference> clonedSourceObjects = null;
				clonedObjects.TryGetValue(weakRef, out clonedSourceObjects);
				if (clonedSourceObjects == null) {
					clonedSourceObjects = new List<WeakReference>();
					clonedObjects[weakRef] = clonedSourceObjects;
				}

				clonedSourceObjects.Add(new WeakReference(eventArgs.Item));
				// Marks the new object as a clone of the source.
				SetClonedSourceReference(eventArgs.Item, weakRef);
			}

			return eventArgs.Item;
		}

		/// <summary>Returns the value of the ClonedSourceReference of an object.</summary>
		/// <param name="obj">The <see cref="T:DependencyObject"/> to read the CloneSourceReference from.</param>
		/// <returns>A <see cref="T:WeakReference"/>.</returns>
		public static WeakReference GetClonedSourceReference(DependencyObject obj) {
			if (obj == null) throw new ArgumentNullException("obj");
			return (WeakReference)obj.GetValue(ClonedSourceReferenceProperty);
		}

		/// <summary>Sets the value of the ClonedSourceReference of an object.</summary>
		/// <param name="obj">The <see cref="T:DependencyObject"/> to write the CloneSourceReference to.</param>
		/// <param name="value">A <see cref="T:WeakReference"/>.</param>
		public static void SetClonedSourceReference(DependencyObject obj, WeakReference value) {
			if (obj == null) throw new ArgumentNullException("obj");
			obj.SetValue(ClonedSourceReferencePropertyKey, value);
		}

		#endregion Private Methods

		#region Public Methods

		/// <summary>Returns the value of an object to clone or null if the object should no be cloned.</summary>
		/// <param name="parent">The parent source object.</param>
		/// <param name="source">The source object.</param>
		/// <param name="objectLookup">The <see cref="T:System.Collections.Hashtable"/> of cloned objects.</param>
		/// <returns>The value of an object to clone or null if the object should no be cloned.</returns>
		private static object GetClonableValue(object parent, object source, Hashtable objectLookup) {
			if (source == null) return null;

			DependencyObject clonableObject = source as DependencyObject;
			// Only logical children of this parent are deep-cloned. Anything else, such as shared
			// resources or objects owned elsewhere, is passed by reference. A child that cannot be
			// cloned returns null and is dropped by the caller.
			if ((clonableObject != null) && (LogicalTreeHelper.GetParent(clonableObject) == parent)) {
				if (CanClone(clonableObject)) return CreateClone(clonableObject, objectLookup);
				else return null;
			}

			return source;
		}

		internal static UIElement GetExistingQuickAccessToolBarItem(Ribbon ribbon, UIElement element) {
			foreach (UIElement uiElement in ribbon.QuickAccessToolBarItems) {
				// An item matches if it is a clone of the element, or if it has the same runtime
				// type and the same non-null Id. An element with a null Id can only match through
				// its clone source.
				if ((GetCloneSource(uiElement) == element) || ((uiElement.GetType() == element.GetType()) && (RibbonControlService.GetId(element) != null) && (RibbonControlService.GetId(uiElement) == RibbonControlService.GetId(element)))) return uiElement;
			}
			return null;
		}

		/// <summary>Returns whether an object is able to be cloned.</summary>
		/// <param name="obj">A <see cref="T:DependencyObject"/>.</param>
		/// <returns><see langword="true"/> if the object can be cloned; otherwise, false.</returns>
		public static bool CanClone(DependencyObject obj) {
			// Clones are never cloned again. Objects without ICloneable need a public
			// parameterless constructor, because CloneCore builds them with
			// Activator.CreateInstance.
			return ((!IsAClone(obj)) && (obj != null) && ((obj is ICloneable) || (obj.GetType().GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, Type.EmptyTypes, null) != null)));
		}

		/// <summary>Returns the value of the CanCloneToQuickAccessToolBar attached property.</summary>
		/// <param name="obj">The <see cref="T:DependencyObject"/> to read the CanCloneToQuickAccessToolBar from.</param>
		/// <returns>The current value of the property.</returns>
		public static bool GetCanCloneToQuickAccessToolBar(DependencyObject obj) {
			if (obj == null) throw new ArgumentNullException("obj");
			return (bool)obj.GetValue(CanCloneToQuickAccessToolBarProperty);
		}

		/// <summary>Sets the value of the CanCloneToQuickAccessToolBar attached property.</summary>
		/// <param name="obj">The <see cref="T:DependencyObject"/> to write the CanCloneToQuickAccessToolBar property value to.</param>
		/// <param name="value">The value to set.</param>
		public static void SetCanCloneToQuickAccessToolBar(DependencyObject obj, bool value) {
			if (obj == null) throw new ArgumentNullException("obj");
			obj.SetValue(CanCloneToQuickAccessToolBarProperty, value);
		}

		/// <summary>Creates a clone of an object.</summary>
		/// <param name="source">A<see cref="T:System.Windows.DependencyObject"/>.</param>
		/// <returns>A cloned object.</returns>
		public static DependencyObject CreateClone(DependencyObject source) {
			if (!CanClone(source)) throw new ArgumentException("The specified object is not able to be cloned.");
			return CreateClone(source, new Hashtable());
		}

		/// <summary>Disposes a cloned object.</summary>
		/// <param name="clone">A <see cref="T:System.Windows.DependencyObject"/>.</param>
		public static void DisposeClone(DependencyObject clone) {
			// Dispose child clone objects
			foreach (object child in LogicalTreeHelper.GetChildren(clone)) {
				DependencyObject dependencyObject = child as DependencyObject;
				if (dependencyObject != null) DisposeClone(dependencyObject);
			}

			if (!IsAClone(clone)) return;

			WeakReference sourceReference = GetClonedSourceReference(clone);
			// The source may already be collected; in that case the list is still cleaned up, but
			// no event is raised.
			DependencyObject source = (sourceReference.IsAlive ? sourceReference.Target as DependencyObject : null);

			List<WeakReference> clonedSourceObjects = null;
			if ((clonedObjects.TryGetValue(sourceReference, out clonedSourceObjects)) && (clonedSourceObjects != null)) {
				#region Cleanup the list.
				// Iterates backward so that RemoveAt does not shift indices still to be visited.
				// Dead entries and this clone are removed.
				for (int index = clonedSourceObjects.Count - 1; index >= 0; index--) {
					if ((!clonedSourceObjects[index].IsAlive) || (clonedSourceObjects[index].Target == clone)) clonedSourceObjects.RemoveAt(index);
				}

				if (clonedSourceObjects.Count == 0) {
					clonedObjects.Remove(sourceReference);

					// Once no clones remain, the source loses its reference, so it is no longer
					// treated as having clones. A later clone creates a fresh key.
					if (sourceReference.IsAlive) (sourceReference.Target as DependencyObject).ClearValue(ClonedSourceReferencePropertyKey);
				}
				#endregion
			}

			UIElement sourceElement = source as UIElement;
			if (sourceElement != null) {
				// CloneDisposed is raised only when the source is still alive and is a UIElement.
				DependencyObjectItemRoutedEventArgs eventArgs = new DependencyObjectItemRoutedEventArgs(source);

				// Fire CloneDisposed
				eventArgs.RoutedEvent = CloneDisposedEvent;
				eventArgs.Source = source;
				eventArgs.Item = clone;
				sourceElement.RaiseEvent(eventArgs);
			}
		}

		/// <summary>Returns the source object of a clone or null if the object has no source.</summary>
		/// <param name="obj">A <see cref="T:DependencyObject"/>.</param>
		/// <returns>A <see cref="T:DependencyObject"/>.</returns>
		public static DependencyObject GetCloneSource(DependencyObject obj) {
			WeakReference weakRef = GetClonedSourceReference(obj);
			// The source's own reference targets itself, so for a source or a non-clone this
			// returns null.
			return ((weakRef != null) && (weakRef.IsAlive) && (weakRef.Target != obj) ? (DependencyObject)weakRef.Target : null);
		}

		/// <summary>Returns a collection of clones of the source object.</summary>
		/// <param name="obj">A <see cref="T:DependencyObject"/>.</param>
		/// <returns>An <see cref="T:ICollection&lt;DependencyObject&gt;"/> collection.</returns>
		public static ICollection<DependencyObject> GetClones(DependencyObject obj) {
			WeakReference weakRef = GetClonedSourceReference(obj);
			List<DependencyObject> returnValue = new List<DependencyObject>();

			// Only the original holds the dictionary key; a clone or an unrelated object returns
			// an empty list.
			if ((weakRef != null) && (weakRef.IsAlive) && (weakRef.Target == obj)) {
				List<WeakReference> clonedSourceObjects = null;
				if ((clonedObjects.TryGetValue(weakRef, out clonedSourceObjects)) && (clonedSourceObjects != null)) {

					// Cleanup the list
					for (int index = clonedSourceObjects.Count - 1; index >= 0; index--) {
						if (!clonedSourceObjects[index].IsAlive) clonedSourceObjects.RemoveAt(index);
					}

					// When every clone has been collected, the entry and the source's reference
					// are dropped, which matches the state before any clone was made.
					if (clonedSourceObjects.Count == 0) {
						clonedObjects.Remove(weakRef);
						obj.ClearValue(ClonedSourceReferencePropertyKey);
					}

					// Return clones
					foreach (WeakReference clonedSourceObject in clonedSourceObjects) {
						DependencyObject cloneTarget = clonedSourceObject.Target as DependencyObject;
						if (cloneTarget != null) returnValue.Add(cloneTarget);
					}
				}
			}

			return returnValue;
		}

		/// <summary>Returns whether an object has clones.</summary>
		/// <param name="obj">A <see cref="T:DependencyObject"/>.</param>
		/// <returns><see langword="true"/> if the object has clones; otherwise, false.</returns>
		public static bool HasClones(DependencyObject obj) {
			return GetClones(obj).Count > 0;
		}

		/// <summary>Returns whether an object is a clone.</summary>
		/// <param name="obj">A <see cref="T:DependencyObject"/>.</param>
		/// <returns><see langword="true"/> if the object is a clone; otherwise, false.</returns>
		public static bool IsAClone(DependencyObject obj) {
			WeakReference weakRef = GetClonedSourceReference(obj);
			// A clone is any object whose shared reference targets something else. It also counts
			// when the source has been collected, since the reference then no longer points at the
			// object itself.
			return ((weakRef != null) && ((!weakRef.IsAlive) || (weakRef.Target != obj)));
		}

		#endregion Public Methods
	}
}
