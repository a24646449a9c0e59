/*
 * Wraps a CIM number format object and formats or parses numbers through a native numeric format
 * service. The service is looked up through ServiceManager and stored in a static field shared by
 * all instances. On first use the format is serialized to XML and registered with the service, and
 * the returned handle is cached. All three formatting paths repeat these lazy steps under one
 * lock. When the wrapped object raises PropertyChanged, the handle is unregistered and the cache
 * cleared, so the next call re-serializes and re-registers the changed format.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;


namespace ArcGIS.Desktop.Internal.Core
{
    public class NumberFormat<T> where T : CIMNumberFormat
    {
        private T _numberFormat;
        /// <summary>
        /// Static, so one service lookup is shared by every NumberFormat of any T.
        /// </summary>
        private static INativeNumericFormatService _numberFormatService;
        /// <summary>
        /// -1 means no handle is registered; a non-negative value is a live registration with the
        /// service.
        /// </summary>
        private int _numberFormatHandle = -1;
        /// <summary>
        /// An empty string marks the XML as not yet built or invalidated by a property change.
        /// </summary>
        private string _numberFormatXml = "";
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Subscribes only when the format raises change notifications; otherwise the first
        /// registration stays cached for the life of this wrapper.
        /// </summary>
        public NumberFormat(T numberFormat)
        {
            _numberFormat = numberFormat;
            System.ComponentModel.INotifyPropertyChanged notifier = numberFormat as System.ComponentModel.INotifyPropertyChanged;
            if (notifier != null)
                notifier.PropertyChanged += ValueObject_PropertyChanged;
        }

        public T ValueObject
        {
            get
            {
                return _numberFormat;
            }
        }

        public string FormatNumber(double value)
        {
            INativeNumericFormatService service = GetService();
            // With no service or no format the result is an empty string rather than an exception.
            if (service == null || _numberFormat == null)
                return "";

            lock (_syncRoot)
            {
                if (_numberFormatXml == "")
                    _numberFormatXml = XmlUtil.SerializeCartoXObject(_numberFormat);
                // Registration must follow serialization because the handle is created from the
                // cached XML.
                if (_numberFormatHandle < 0)
                    _numberFormatHandle = service.RegisterNumericFormat(_numberFormatXml);
                return service.FormatNumber(value, _numberFormatHandle);
            }
        }

        /// <summary>
        /// With no service or format, ok is false and 0 is returned; otherwise the service sets ok
        /// and the parsed value.
        /// </summary>
        public double TranslateNumber(string value, out bool ok)
        {
            INativeNumericFormatService service = GetService();
            if (service == null || _numberFormat == null)
            {
                ok = false;
                return 0;
            }
            lock (_syncRoot)
            {
                if (_numberFormatXml == "")
                    _numberFormatXml = XmlUtil.SerializeCartoXObject(_numberFormat);
                if (_numberFormatHandle < 0)
                    _numberFormatHandle = service.RegisterNumericFormat(_numberFormatXml);
                return service.TranslateNumber(value, _numberFormatHandle, out ok);
            }
        }


        public Task<string> FormatNumberAsync(double value)
        {
            // Runs on a pool thread and shares the cached XML and handle with the synchronous
            // methods under the same lock.
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    INativeNumericFormatService service = GetService();
                    if (service == null || _numberFormat == null)
                        return "";

                    lock (_syncRoot)
                    {
                        if (_numberFormatXml == "")
                            _numberFormatXml = XmlUtil.SerializeCartoXObject(_numberFormat);
                        if (_numberFormatHandle < 0)
                            _numberFormatHandle = service.RegisterNumericFormat(_numberFormatXml);
                        return service.FormatNumber(value, _numberFormatHandle);
                    }
                }
                catch (COMException)
                {
                    // Only COM failures are caught, and they turn the task faulted with a generic
                    // Exception; other exceptions fault it unchanged.
                    throw new Exception("NumberFormat::FormatNumberAsync Error");
                }
            });
        }

        /// <summary>
        /// Builds a sample value from an integer part and a fractional part, then formats it with
        /// the current settings. The defaults are 12345 and 0.1234123412341234, and a direction
        /// format uses 3 and 0.1415 instead.
        /// </summary>
        public string GetNumberPreview()
        {
            double d = 12345;
            double dec = 0.1234123412341234;

            CIMDirectionFormat directionFormatObj = _numberFormat as CIMDirectionFormat;
            if (directionFormatObj != null)
            {
                d = 3;
                dec = 0.1415;
            }

            double preview = d + dec;

            CIMNumericFormatBase numberFormatObj = _numberFormat as CIMNumericFormatBase;
            if (numberFormatObj != null)
            {
                // With significant-digit rounding, the integer part shrinks to fit the digit
                // count: a value of 2 or less gives 0, 3 gives 1 and 4 gives 12. Higher values
                // keep 12345.
                if (numberFormatObj.RoundingOption == esriRoundingOptionEnum.esriRoundNumberOfSignificantDigits)
                {
                    if (numberFormatObj.RoundingValue <= 2)
                        d = 0;
                    if (numberFormatObj.RoundingValue == 3)
                        d = 1;
                    if (numberFormatObj.RoundingValue == 4)
                        d = 12;
                }
                // With ZeroPad, more than one decimal or more than four significant digits uses
                // 0.1 as the fractional part, so the padding zeros show. One decimal or exactly
                // four digits drops it, so four significant digits previews 12 + 0 = 12.
                if (numberFormatObj.ZeroPad)
                {
                    if ((numberFormatObj.RoundingOption == esriRoundingOptionEnum.esriRoundNumberOfDecimals && numberFormatObj.RoundingValue > 1) ||
                        (numberFormatObj.RoundingOption == esriRoundingOptionEnum.esriRoundNumberOfSignificantDigits && numberFormatObj.RoundingValue > 4))
                    {
                        dec = 0.1;
                    }
                    if ((numberFormatObj.RoundingOption == esriRoundingOptionEnum.esriRoundNumberOfDecimals && numberFormatObj.RoundingValue == 1) ||
                        (numberFormatObj.RoundingOption == esriRoundingOptionEnum.esriRoundNumberOfSignificantDigits && numberFormatObj.RoundingValue == 4))
                    {
                        dec = 0;
                    }
                }

                // Recomputed only for a CIMNumericFormatBase; any other format keeps the sum
                // computed above.
                preview = d + dec;
            }

            return FormatNumber(preview);
        }

        private void ValueObject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Unregistering inside the lock means no formatting call can use a handle while it is
            // released. Clearing both fields forces fresh serialization and registration on the
            // next call.
            lock (_syncRoot)
            {
                if (_numberFormatService != null &&
                    _numberFormatHandle >= 0)
                    _numberFormatService.UnregisterNumericFormat(_numberFormatHandle);
                _numberFormatHandle = -1;
                _numberFormatXml = "";
            }
        }
        private static INativeNumericFormatService GetService()
        {
            // Looks up the service only while none is stored, so a failed lookup is retried on the
            // next call.
            if (_numberFormatService == null)
                _numberFormatService = ServiceManager.Find<INativeNumericFormatService>();
            return _numberFormatService;
        }
    }
}
