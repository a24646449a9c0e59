/*
 * Picks a message icon for a MessageType, with two naming schemes chosen by UseStatusTheme and an
 * optional cut-off given as the converter parameter. The key is built from a prefix ("Status" or
 * "Generic"), a kind part and "16", then looked up through ImageResourceUtility. Kinds with no
 * part in the chosen scheme yield DependencyProperty.UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Globalization;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class MessageTypeToImageConverter : IValueConverter
    {
        public MessageTypeToImageConverter()
        {
            this.UseStatusTheme = false;
        }

        /// <summary>
        /// Example: Fail gives "StatusFail16" when this is true and "GenericError16" when false.
        /// Information has no status icon, and Success has none in the generic set.
        /// </summary>
        public bool UseStatusTheme { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!(value is MessageType))
                return DependencyProperty.UnsetValue;

            bool useMaxCondition = false;
            var maxConditionMessageType = MessageType.Success;
            if (ConverterHelper.HasValue(parameter))
            {
                // The parameter may be a MessageType or its member name as a string.
                // Enum.IsDefined accepts both, and Enum.Parse handles the string case.
                if (null != parameter &&
                    Enum.IsDefined(typeof(MessageType), parameter))
                {
                    useMaxCondition = true;
                    maxConditionMessageType = (parameter is string)
                        ? (MessageType)Enum.Parse(typeof(MessageType), (string)parameter)
                        : (MessageType)parameter;
                }
            }

            var messageType = (MessageType)value;
            // With the cut-off set, only types whose enum value is below the parameter's get an
            // icon; a message equal to the parameter is hidden too.
            if (useMaxCondition && maxConditionMessageType <= messageType)
                return DependencyProperty.UnsetValue;

            string resKeyPart = string.Empty;

            switch (messageType)
            {
                case MessageType.Success:
                    resKeyPart = (this.UseStatusTheme ? "Success" : string.Empty);
                    break;
                case MessageType.Fail:
                    resKeyPart = (this.UseStatusTheme ? "Fail" : "Error");
                    break;
                case MessageType.Warning:
                    resKeyPart = "Warning";
                    break;
                case MessageType.Information:
                    resKeyPart = (this.UseStatusTheme ? string.Empty : "Information");
                    break;
                default:
                    resKeyPart = string.Empty;
                    break;
            }

            if (string.IsNullOrWhiteSpace(resKeyPart))
                return DependencyProperty.UnsetValue;

            return ImageResourceUtility.FindResourceImage((this.UseStatusTheme ? "Status" : "Generic") +  resKeyPart + "16");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            throw new NotSupportedException();
        }
    }
}
