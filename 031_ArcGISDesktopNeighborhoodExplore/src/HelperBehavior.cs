/*
 * Lets XAML bind a command to any event of an element by name, through three attached properties.
 * Setting Event makes PropertyChangedCallback look up that event by reflection and subscribe the
 * shared static EventHandler to it. When the event fires, EventHandler reads Command and
 * CommandParameter from the sender at that moment, so those two may be set before or after Event.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;


namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    public class HelperBehavior
    {
        public static DependencyProperty CmdParProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(HelperBehavior));
        public static DependencyProperty CmdProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(HelperBehavior));
        /// <summary>
        /// Only this property has a change callback, so only setting Event wires anything; Command
        /// and CommandParameter are just stored until an event fires.
        /// </summary>
        public static DependencyProperty EvtProperty = DependencyProperty.RegisterAttached("Event", typeof(string), typeof(HelperBehavior), new PropertyMetadata(PropertyChangedCallback));

        /// <summary>
        /// Handles every subscribed event, and its (object, EventArgs) signature lets one method
        /// serve handler types whose argument derives from EventArgs. Nothing runs when Command is
        /// unset or CanExecute returns false.
        /// </summary>
        public static void EventHandler(object sender, EventArgs e)
        {
            DependencyObject d = sender as DependencyObject;

            if (d != null)
            {
                ICommand command = (ICommand)d.GetValue(CmdProperty);

                object commandParameter = d.GetValue(CmdParProperty);

                // The CommandParameter value read above is passed to CanExecute and Execute; when
                // it is not set, the sender element itself is passed.
                if (commandParameter == null)
                {
                    commandParameter = d;
                }
                if (command != null && command.CanExecute(commandParameter))
                {
                    command.Execute(commandParameter);
                }
            }
        }

        public static void PropertyChangedCallback(DependencyObject o, DependencyPropertyChangedEventArgs a)
        {
            if (a.Property == EvtProperty)
            {
                // The event is found by name on the element's runtime type; an unknown name gives
                // null and the value is ignored without error.
                EventInfo eventInfo = o.GetType().GetEvent((string)a.NewValue);

                if (eventInfo != null)
                {
                    // CreateDelegate throws ArgumentException if the event's handler type cannot
                    // bind to EventHandler's signature.
                    Delegate del = Delegate.CreateDelegate(eventInfo.EventHandlerType,
                        typeof(HelperBehavior).GetMethod("EventHandler"));

                    eventInfo.AddEventHandler(o, del);
                }
            }
        }
        public string GetEvent(UIElement element)
        {
            return (string)element.GetValue(EvtProperty);
        }
        public static void SetEvent(UIElement element, string value)
        {
            element.SetValue(EvtProperty, value);
        }
        public ICommand GetCommand(UIElement element)
        {
            return (ICommand)element.GetValue(CmdProperty);
        }
        public static void SetCommand(UIElement element, ICommand value)
        {
            element.SetValue(CmdProperty, value);
        }
        public object GetCommandParameter(UIElement element)
        {
            return element.GetValue(CmdParProperty);
        }
        public static void SetCommandParameter(UIElement element, object value)
        {
            element.SetValue(CmdParProperty, value);
        }
    }
}
