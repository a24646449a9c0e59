/*
 * Reads and writes text formatting properties of flow content elements by property name through
 * reflection, and provides a speaker notes toolbar toggle that returns focus to the notes editor's
 * rich text box. The getters report whether the property exists along with its value, and the
 * setters ignore missing properties and failures.
 */
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Popups.Pages;

namespace ArcGIS.Desktop.Internal.Presentations
{
    /// <summary>
    /// Each getter returns a pair: whether the element's type has a public property of that name,
    /// and its value cast to the requested type.
    /// </summary>
    internal class SpeakerNotesPropertyHelper
    {
        /// <summary>
        /// The flag is false only when no public property of that name exists; a property whose
        /// value is null or of another type gives (true, null).
        /// </summary>
        public static (bool isValid, T prop) GetProperty<T>(object obj, string name) where T : class
        {
            var property = obj.GetType().GetProperty(name);          
            return (property != null, property?.GetValue(obj) as T);
        }
        /// <summary>
        /// A missing property is skipped, and any exception thrown while setting, such as from a
        /// value of the wrong type, is swallowed, leaving the element unchanged.
        /// </summary>
        public static void SetProperty<T>(object obj, string name, object val) where T : class
        {
            try { obj.GetType().GetProperty(name)?.SetValue(obj, val); } catch { }
        }
      
        public static (bool, Brush) GetBackground(FrameworkContentElement element)
        {
            return GetProperty<Brush>(element, nameof(System.Windows.Documents.TextElement.Background));
        }
        public static void SetBackground(FrameworkContentElement element, Brush brush)
        {
            SetProperty<Brush>(element, nameof(System.Windows.Documents.TextElement.Background), brush);
        }

        public static (bool, Brush) GetForeground(FrameworkContentElement element)
        {
            return GetProperty<Brush>(element, nameof(System.Windows.Documents.TextElement.Foreground));
        }
        public static void SetForeground(FrameworkContentElement element, Brush brush)
        {
            SetProperty<Brush>(element, nameof(System.Windows.Documents.TextElement.Foreground), brush);
        }

        public static (bool, FontFamily) GetFontFamily(FrameworkContentElement element)
        {
            return GetProperty<FontFamily>(element, nameof(System.Windows.Documents.TextElement.FontFamily));
        }
        /// <summary>
        /// A null font family is replaced by a new default FontFamily before it is set.
        /// </summary>
        public static void SetFontFamily(FrameworkContentElement element, FontFamily fontFamily)
        {
            if (fontFamily == null)
                fontFamily = new FontFamily();
            SetProperty<FontFamily>(element, nameof(System.Windows.Documents.TextElement.FontFamily), fontFamily);
        }

        /// <summary>
        /// The double is boxed and set through reflection on the FontSize property.
        /// </summary>
        public static void SetFontSize(FrameworkContentElement element, double fontSize)
        {
            SetProperty<FontFamily>(element, nameof(System.Windows.Documents.TextElement.FontSize), fontSize);
        }
    }
    internal class SpeakerNotesEditButton : EditingCommandToggleButton
    {
        public SpeakerNotesEditButton()
        {

        }
        /// <summary>
        /// After the base toggle, the SpeakerNotesEditor enclosing the command target is looked up,
        /// and its rich text box gets focus; without an editor nothing else happens.
        /// </summary>
        protected override void OnToggle()
        {
            base.OnToggle();
            // focus the richtextbox
            var editor = Utilities.FindVisualParent<SpeakerNotesEditor>(CommandTarget as UIElement);
            var speakerNotesRTB = editor?.RTB;
            if (editor != null)
            {
                speakerNotesRTB?.Focus();
                // make sure the toolbar buttons are enabled (if they werent previously)
                System.Windows.Controls.ToolBar toolBar = Utilities.FindVisualParent<System.Windows.Controls.ToolBar>(this);
                // When this button and the rich text box are both disabled, the rich text box is
                // made the focused element of the toolbar's focus scope.
                if (toolBar != null && !IsEnabled && !speakerNotesRTB.IsEnabled)
                    System.Windows.Input.FocusManager.SetFocusedElement(toolBar, speakerNotesRTB);
            }
        }
    }
}
