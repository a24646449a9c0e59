namespace QuaneniaSoftware.Windows.Controls.Bars;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Markup.Primitives;
using System.Windows.Media.Animation;

/// <summary>
/// Provides a base class for <c>ICloneService</c> implementations.
/// </summary>
public abstract class CloneServiceBase : ICloneService {
	/// <summary>
	/// Matched by full name because this expression type is not public, so it cannot be referenced
	/// by type.
	/// </summary>
	internal const string ResourceReferenceExpressionTypeFullName = "System.Windows.ResourceReferenceExpression";

	/// <summary>
	/// Created lazily on first use and then shared by all instances of the service.
	/// </summary>
	private static ResourceReferenceExpressionConverter? _resourceReferenceExpressionConverter;

	/// <summary>
	/// Transfers a dependency property from a source object to a target object, resolving the matching target property
	/// (using <c>ResolveTargetDependencyProperty</c> and <c>TransferDependencyProperty</c>).
	/// </summary>
	/// <param name="source">The source <see cref="DependencyObject" />, from which properties are transferred.</param>
	/// <param name="target">The target <see cref="DependencyObject" />, to which properties are transferred.</param>
	/// <param name="dependencyProperty">The <see cref="DependencyProperty" /> from <paramref name="source" /> whose value is transferred.</param>
	/// <exception cref="ArgumentNullException"><paramref name="source">source</paramref> is <c>null</c>.</exception>
	/// <exception cref="ArgumentNullException"><paramref name="target">target</paramref> is <c>null</c>.</exception>
	/// <exception cref="ArgumentNullException"><paramref name="dependencyProperty">dependencyProperty</paramref> is <c>null</c>.</exception>
	private void TransferDependencyProperty(DependencyObject? source, DependencyObject? target, DependencyProperty dependencyProperty) {
		// Routing through the virtual resolve step lets derived services rename or drop
		// properties; a null result transfers nothing.
		var targetDependencyProperty = this.ResolveTargetDependencyProperty(source, target, dependencyProperty);
		this.TransferDependencyProperty(source, target, dependencyProperty, targetDependencyProperty);
	}

	/// <summary>
	/// Overwrites properties on a target object from a source object.
	/// </summary>
	/// <param name="source">The source from which parameters are copied.</param>
	/// <param name="target">The target on which parameters are overwritten.</param>
	/// <param name="propertyDescriptor">The property whose descriptor is used to perform the write operation.</param>
	private void TransferProperty(object? source, object? target, PropertyDescriptor propertyDescriptor) {
		var targetPropertyDescriptor = this.ResolveTargetProperty(source, target, propertyDescriptor);
		this.TransferProperty(source, target, propertyDescriptor, targetPropertyDescriptor);
	}

	/// <summary>
	/// Transfers a markup property from a source value to a target value, including its bindings or resources and values.
	/// </summary>
	/// <param name="source">The source from which properties are transferred.</param>
	/// <param name="target">The target to which properties are transferred.</param>
	/// <param name="property">The <see cref="MarkupProperty" />  on <paramref name="source" /> whose value is transferred.</param>
	/// <exception cref="ArgumentNullException"><paramref name="source">source</paramref> is <c>null</c>.</exception>
	/// <exception cref="ArgumentNullException"><paramref name="target">target</paramref> is <c>null</c>.</exception>
	/// <exception cref="ArgumentNullException"><paramref name="property">property</paramref> is <c>null</c>.</exception>
	private void TransferMarkupProperty(object? source, object? target, MarkupProperty property) {
		if (property.DependencyProperty is not null) {
			if (source is DependencyObject sse) {
				if (target is DependencyObject dst) {
					// Dependency properties go through the dependency path so bindings and
					// resources survive; plain properties fall back to the descriptor.
					this.TransferDependencyProperty(sse, dst, property.DependencyProperty);
					return;
				}
			}
		}
		if (property.PropertyDescriptor is not null)
			this.TransferProperty(source, target, property.PropertyDescriptor);
	}

	/// <summary>
	/// Transfers markup properties from a source value to a target value.
	/// </summary>
	/// <param name="source">The source from which properties are transferred.</param>
	/// <param name="target">The target to which properties are transferred.</param>
	/// <exception cref="ArgumentNullException"><paramref name="source">source</paramref> is <c>null</c>.</exception>
	/// <exception cref="ArgumentNullException"><paramref name="target">target</paramref> is <c>null</c>.</exception>
	private void TransferMarkupProperties(object source, object target) {
		// Only properties the markup writer reports are copied, and each passes the transferable
		// filter first.
		var markupProperties = MarkupWriter.GetMarkupObjectFor(source).Properties;
		foreach (MarkupProperty markupProperty in markupProperties) {
			if (this.IsTransferableMarkupProperty(source, markupProperty))
				this.TransferMarkupProperty(source, target, markupProperty);
		}
	}

	/// <summary>
	/// Returns whether a dependency property value can be cloned.
	/// </summary>
	/// <param name="source">The source from which dependency properties are transferred.</param>
	/// <param name="dependencyProperty">The dependency property on <paramref name="source" /> whose value might be transferred.</param>
	/// <returns><c>true</c> if the value can be cloned; otherwise, <c>false</c>.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="source">source</paramref> is <c>null</c>.</exception>
	/// <exception cref="ArgumentNullException"><paramref name="dependencyProperty">dependencyProperty</paramref> is <c>null</c>.</exception>
	protected virtual bool CanCloneDependencyPropertyValue(DependencyObject? source, DependencyProperty dependencyProperty) {
		var valueSource = DependencyPropertyHelper.GetValueSource(source, dependencyProperty);
		// Values from defaults, inheritance, default styles and other lower sources are skipped
		// because the clone's new host will supply them again; ParentTemplate and above, such as
		// local values, are copied.
		return valueSource.BaseValueSource >= BaseValueSource.ParentTemplate;
	}

	/// <summary>
	/// Creates a clone of the specified object.
	/// </summary>
	/// <param name="original">The object to clone.</param>
	/// <returns>A clone of the specified object.</returns>
	public object? CreateClone(object original) {
		return this.CreateCloneCore(original, null, null);
	}

	/// <summary>
	/// Creates a clone of the specified object.
	/// </summary>
	/// <param name="original">The object to clone.</param>
	/// <param name="options">Optional parameters to influence the clone operation.</param>
	/// <returns>A clone of the specified object.</returns>
	public object? CreateClone(object original, CloneOptions options) {
		return this.CreateCloneCore(original, options, null);
	}

	/// <summary>
	/// Creates a clone of the specified object.
	/// </summary>
	/// <param name="original">The object to clone.</param>
	/// <typeparam name="T">The type to which the return value will be cast.</typeparam>
	/// <returns>A clone of the specified object.</returns>
	public T? CreateClone<T>(object original) where T : class {
		return (T?)this.CreateCloneCore(original, null, typeof(T));
	}

	/// <summary>
	/// Creates a clone of the specified object.
	/// </summary>
	/// <param name="original">The object to clone.</param>
	/// <param name="options">Optional parameters to influence the clone operation.</param>
	/// <typeparam name="T">The type to which the return value will be cast.</typeparam>
	/// <returns>A clone of the specified object.</returns>
	public T? CreateClone<T>(object original, CloneOptions options) where T : class {
		return (T?)this.CreateCloneCore(original, options, typeof(T));
	}

	/// <summary>
	/// Creates a clone of the specified object.
	/// </summary>
	/// <param name="original">The object to clone.</param>
	/// <param name="options">Optional parameters to influence the clone operation.</param>
	/// <param name="defaultType">The default type of object to instantiate if <c>IsCloneable</c> is <c>true</c>.</param>
	/// <returns>A clone of the specified object.</returns>
	protected virtual object? CreateCloneCore(object original, CloneOptions? options, Type? defaultType) {
		// A fresh default options object is used when none is given, so ReuseFreezables and
		// UseOriginalObjectWhenCloneUnavailable start as true.
		var actualOptions = options ?? new CloneOptions();

		//  Use the ICloneable interface if available
		if (original is ICloneable cloneable && !actualOptions.IgnoreCloneableObjects)
			return cloneable.Clone();

		// Use the Freezable interface if available
		if (original is Freezable freezable) {
			// With the defaults, a freezable that can freeze is returned frozen; one that is
			// already frozen is shared between original and clone.
			if (freezable.CanFreeze && actualOptions.ReuseFreezables)
				return freezable.GetAsFrozen();
			else if (!actualOptions.IgnoreCloneableObjects)
				return freezable.Clone();
		}

		// Handle generic situations. 
		if (original is UIElement || original is ContentElement) {
			// Both InstanceFactory and CloneType outrank defaultType here, so a factory result
			// replaces any requested type.
			var clone = this.CreateInstance(original, actualOptions, defaultType);

			// Hook up Binding objects
			if (original is DependencyObject sourceDependencyObject) {
				if (clone is DependencyObject) {
					// These are copied ahead of the markup pass, so DataContext and ItemsSource
					// are already in place when the rest of the properties arrive.
					var dependencyProperties = this.GetExplicitlyTransferredDependencyProperties(sourceDependencyObject)?.ToArray();
					if (dependencyProperties is not null && dependencyProperties.Length > 0) {
						foreach (DependencyProperty dependencyProperty in dependencyProperties)
							this.TransferDependencyProperty(sourceDependencyObject, clone as DependencyObject, dependencyProperty);
					}
				}
			}

			// Write markup properties
			this.TransferMarkupProperties(original, clone);

			// Return the clone
			return clone;
		}

		// Non-UI objects that are neither cloneable nor freezable are shared by reference under
		// the default options; otherwise null is returned.
		if (actualOptions.UseOriginalObjectWhenCloneUnavailable)
			return original;

		return null;
	}

	/// <summary>
	/// Constructs a new instance of an object based on the source object.
	/// </summary>
	/// <param name="original">The original object being cloned from which a new instance is constructed.</param>
	/// <param name="options">Optional parameters to influence the <c>CreateClone</c> operation.</param>
	/// <param name="defaultType">The default type of object to instantiate.</param>
	/// <returns>The new object instance.</returns>
	protected virtual object? CreateInstance(object original, CloneOptions? options, Type? defaultType) {
		// A factory returning null falls back to type-based creation rather than failing.
		var clone = options?.InstanceFactory?.Invoke();
		if (clone is null) {
			var type = options?.CloneType ?? defaultType ?? original?.GetType();
			if (type is not null)
				clone = System.Activator.CreateInstance(type);
		}
		return clone;
	}

	/// <summary>
	/// Returns an <c>IEnumerable</c> containing the dependency properties that should always be transferred.
	/// </summary>
	/// <param name="source">The source object from which objects are transferred.</param>
	/// <returns>An <c>IEnumerable</c> containing the dependency properties that should always be transferred.</returns>
	protected virtual IEnumerable<DependencyProperty>? GetExplicitlyTransferredDependencyProperties(DependencyObject source) {
		if (source is FrameworkElement) {
			yield return FrameworkElement.BindingGroupProperty;
			yield return FrameworkElement.DataContextProperty;
		}

		if (source is ItemsControl) {
			yield return ItemsControl.ItemContainerStyleSelectorProperty;
			yield return ItemsControl.ItemsSourceProperty;
			yield return ItemsControl.ItemTemplateSelectorProperty;
		}

		if (source is Selector) {
			yield return Selector.SelectedItemProperty;
		}
	}

	/// <summary>
	/// Returns whether a markup property is transferable when cloning an object.
	/// </summary>
	/// <param name="source">The source object, from which markup properties are transferred.</param>
	/// <param name="property">The markup property to check.</param>
	/// <returns>
	/// <c>true</c> if the markup property is transferable; otherwise, <c>false</c>.
	/// </returns>
	protected virtual bool IsTransferableMarkupProperty(object source, MarkupProperty property) {
		// A markup property with neither a dependency property nor a descriptor is always
		// rejected.
		if (property.DependencyProperty is not null) {
			// Never transfer the content of a UserControl or Window, since they are set internally
			if (source is UserControl || source is Window) {
				if (property.DependencyProperty == ContentControl.ContentProperty)
					return false;
			}

			// Never transfer popup open states
			if (property.DependencyProperty == MenuItem.IsSubmenuOpenProperty)
				return false;

			if (property.DependencyProperty == ComboBox.IsDropDownOpenProperty)
				return false;
		}
		else if (property.PropertyDescriptor is not null) {
			if (source is ItemsControl itemsControl) {
				// Check for markup property Items that has no content set (cannot be written) but is transferred
				if (property.Name == "Items"
					&& typeof(ItemCollection).IsAssignableFrom(property.PropertyDescriptor.PropertyType)
					&& itemsControl.ItemsSource is not null
					)
					return false;
			}
		}
		else
			return false;
		return true;
	}

	/// <summary>
	/// Resolves a target <c>DependencyProperty</c> from a source <c>DependencyProperty</c> when copying dependency properties and bindings.
	/// </summary>
	/// <param name="source">The source object, from which values are transferred.</param>
	/// <param name="target">The target object, to which values are transferred.</param>
	/// <param name="sourceDependencyProperty">The source <c>DependencyProperty</c>, the name of which is checked against.</param>
	/// <returns>
	/// The <c>DependencyProperty</c> on <paramref name="target" /> that matches <paramref name="sourceDependencyProperty" />,
	/// or <c>null</c> if no match is found.
	/// </returns>
	protected virtual DependencyProperty? ResolveTargetDependencyProperty(DependencyObject source, DependencyObject target, DependencyProperty sourceDependencyProperty) {
		// Same type or a derived target keeps the source property; only cross-type clones, such as
		// a button into a MenuItem, need remapping.
		var isTargetAssignableFromSource = source.GetType().IsAssignableFrom(target.GetType());
		if (!isTargetAssignableFromSource) {
			// Matching is by property name, so any owner's Command, CommandParameter,
			// CommandTarget or IsChecked maps to the target's own property.
			if (sourceDependencyProperty.Name == ButtonBase.CommandProperty.Name) {
				if (target is ButtonBase)
					return ButtonBase.CommandProperty;
				else if (target is MenuItem)
					return MenuItem.CommandProperty;
			}
			else if (sourceDependencyProperty.Name == ButtonBase.CommandParameterProperty.Name) {
				if (target is ButtonBase)
					return ButtonBase.CommandParameterProperty;
				else if (target is MenuItem)
					return MenuItem.CommandParameterProperty;
			}
			else if (sourceDependencyProperty.Name == ButtonBase.CommandTargetProperty.Name) {
				if (target is ButtonBase)
					return ButtonBase.CommandTargetProperty;
				else if (target is MenuItem)
					return MenuItem.CommandTargetProperty;
			}
			else if (sourceDependencyProperty.Name == ToggleButton.IsCheckedProperty.Name) {
				if (target is ToggleButton)
					return ToggleButton.IsCheckedProperty;
				else if (target is MenuItem)
					return MenuItem.IsCheckedProperty;
			}
			if (target is MenuItem) {
				if (source is ContentControl sourceContentControl) {
					if (sourceDependencyProperty == ContentControl.ContentProperty) {
						// An Image as button content becomes the menu icon; any other content
						// becomes the header.
						if (sourceContentControl.Content is Image)
							return MenuItem.IconProperty;
						else
							return HeaderedItemsControl.HeaderProperty;
					}
				}
			}
		}

		// Unmapped properties are returned unchanged, which may not be valid on a different target
		// type.
		return sourceDependencyProperty;
	}


	/// <summary>
	/// Resolves a target property descriptor from a source <c>PropertyDescriptor</c> when copying properties in general.
	/// </summary>
	/// <param name="source">The source object, from which values are transferred.</param>
	/// <param name="target">The target object, to which values are transferred.</param>
	/// <param name="sourceProperty">The source <c>PropertyDescriptor</c>, the name of which is checked against.</param>
	/// <returns>
	/// The <c>PropertyDescriptor</c> that matches <paramref name="sourceProperty" />, or <c>null</c> if no match is found.
	/// </returns>
	protected virtual PropertyDescriptor? ResolveTargetProperty(object source, object target, PropertyDescriptor sourceProperty) {
		// A plain property is copied only when the target has the same declaring type; otherwise
		// it is dropped.
		if (sourceProperty.ComponentType.IsAssignableFrom(target.GetType()))
			return sourceProperty;
		return null;
	}

	/// <summary>
	/// Transfers a dependency property from a source value to a target value, including its bindings and values.
	/// </summary>
	/// <param name="source">The source <c>DependencyObject</c>, from which properties are transferred.</param>
	/// <param name="target">The target <c>DependencyObject</c>, to which properties are transferred.</param>
	/// <param name="sourceDependencyProperty">The <c>DependencyProperty</c> from <paramref name="source" /> whose value is transferred.</param>
	/// <param name="targetDependencyProperty">The <c>DependencyProperty</c> from <paramref name="target" />. If <c>null</c>, no property is transferred.</param>
	/// <exception cref="ArgumentNullException"><paramref name="source">source</paramref> is <c>null</c>.</exception>
	/// <exception cref="ArgumentNullException"><paramref name="target">target</paramref> is <c>null</c>.</exception>
	/// <exception cref="ArgumentNullException"><paramref name="sourceDependencyProperty">sourceDependencyProperty</paramref> is <c>null</c>.</exception>
	protected virtual void TransferDependencyProperty(DependencyObject? source, DependencyObject? target, DependencyProperty sourceDependencyProperty, DependencyProperty? targetDependencyProperty) {
		if (source is null)
			throw new ArgumentNullException(nameof(source));
		if (target is null)
			throw new ArgumentNullException(nameof(target));
		if (sourceDependencyProperty is null)
			throw new ArgumentNullException(nameof(sourceDependencyProperty));

		// Check if an effective value may exist from another source, other than local value, default value, etc.
		if (this.CanCloneDependencyPropertyValue(source, sourceDependencyProperty) && targetDependencyProperty is not null) {
			// Check out how the property has been set in XAML
			var bindingBase = BindingOperations.GetBindingBase(source, sourceDependencyProperty);
			if (bindingBase is not null) {
				// Reuse the binding
				BindingOperations.SetBinding(target, targetDependencyProperty, bindingBase);
				// The same binding object is applied to the target, so both controls track the
				// same source path.
				return;
			}
			else {
				// We need to create a clone of the object and use that
				// However, first need to check for use of a MarkupExtension or the XAML
				var localValue = source.ReadLocalValue(sourceDependencyProperty);
				if (localValue is MarkupExtension markupExtension) {
					// Clone markup extension
					target.SetValue(targetDependencyProperty, markupExtension.ProvideValue(null!));
					return;
				}
				else if (localValue is Expression && localValue.GetType().FullName == CloneServiceBase.ResourceReferenceExpressionTypeFullName) {
					// Try MarkupExtension route
					MarkupExtension? convertedMarkupExtension = null;

					try {
						// A failed conversion is swallowed and the property is left unset on the
						// target.
						convertedMarkupExtension = (_resourceReferenceExpressionConverter ??= new()).ConvertTo(localValue, typeof(MarkupExtension)) as MarkupExtension;
					}
					catch {
						// Ignore
					}

					if (convertedMarkupExtension is not null) {
						target.SetValue(targetDependencyProperty, convertedMarkupExtension.ProvideValue(null!));
						return;
					}
				}
				else {
					var value = source.GetValue(sourceDependencyProperty);
					// A property whose value is its own owner is pointed at the target instead of
					// cloning, which would otherwise clone the whole control again.
					if (object.ReferenceEquals(source, value)) {
						target.SetValue(targetDependencyProperty, target);
						return;
					}
					else {
						// Clone the value (if it's Freezable, which it probably is)
						var targetValue = this.CreateClone(value);
						target.SetValue(targetDependencyProperty, targetValue);
					}
				}
			}
		}
	}

	/// <summary>
	/// Overwrites properties on a target object from a source object.
	/// </summary>
	/// <param name="source">The source from which parameters are copied.</param>
	/// <param name="target">The target on which parameters are overwritten.</param>
	/// <param name="sourcePropertyDescriptor">The source property descriptor.</param>
	/// <param name="targetPropertyDescriptor">The target property descriptor.</param>
	protected virtual void TransferProperty(object? source, object? target, PropertyDescriptor sourcePropertyDescriptor, PropertyDescriptor? targetPropertyDescriptor) {
		if (targetPropertyDescriptor is null)
			return;

		// Check for a content property
		if (targetPropertyDescriptor.SerializationVisibility == DesignerSerializationVisibility.Content) {
			if (sourcePropertyDescriptor.GetValue(source) is IList list) {
				if (targetPropertyDescriptor.GetValue(target) is IList newList) {
					// A read-only collection is left as it is, and the value path below is skipped
					// too.
					if (newList.IsReadOnly)
						return;

					foreach (var item in list) {
						// Each item is cloned and appended to the target's existing collection, so
						// items already there stay in front.
						var newItem = this.CreateClone(item);
						newList.Add(newItem);
					}
					return;
				}
			}
		}

		// Otherwise copy the value itself
		if (!targetPropertyDescriptor.IsReadOnly) {
			var value = sourcePropertyDescriptor.GetValue(source);
			var newValue = this.CreateClone(value);
			targetPropertyDescriptor.SetValue(target, newValue);
		}
	}
}
