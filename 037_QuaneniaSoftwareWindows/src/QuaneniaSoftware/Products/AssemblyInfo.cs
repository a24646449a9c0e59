using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Resources;
using QuaneniaSoftware.Windows.Interop;
namespace QuaneniaSoftware.Products {

    /// <summary>
    /// Represents information about an assembly.
    /// </summary>
    public abstract class AssemblyInfo {

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int32.TryParse(System.String,System.Int32@)")]
        internal static Version GetAssemblyVersion(string version) {
            Int32 major = 1;
            Int32 minor = 0;
            Int32 build = 0;
            Int32 revision = 0;

            if (version != null) {
                String[] parts = version.Split(new[] { '.' });
                if ((parts.Length >= 1) && Int32.TryParse(parts[0], out major)) {
                    if ((parts.Length >= 2) && Int32.TryParse(parts[1], out minor)) {
                        if ((parts.Length >= 3) && Int32.TryParse(parts[2], out build)) {
                            if (parts.Length >= 4) {
                                Int32.TryParse(parts[3], out revision);
                            }
                        }
                    }
                }
            }

            return new Version(major, minor, build, revision);
        }

        /// <summary>
        /// Gets the license type of the assembly.
        /// </summary>
        /// <value>A <see cref="AssemblyLicenseType"/> member.</value>
        public abstract AssemblyLicenseType LicenseType { get; }

        /// <summary>
        /// Gets the assembly for this <see cref="AssemblyInfo"/>.
        /// </summary>
        /// <value>An <see cref="Assembly"/> instance.</value>
        public Assembly Assembly {
            get {
                return this.GetType().Assembly;
            }
        }

        /// <summary>
        /// Gets the copyright information for the assembly.
        /// </summary>
        /// <value>A <see cref="T:System.String"/> or null.</value>
        public string Copyright {
            get {
                AssemblyCopyrightAttribute attribute = Attribute.GetCustomAttribute(this.Assembly, typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute;
                return (attribute != null ? attribute.Copyright : null);
            }
        }

        /// <summary>
        /// Gets the description for the assembly.
        /// </summary>
        /// <value>A <see cref="T:System.String"/> or null.</value>
        public string Description {
            get {
                AssemblyDescriptionAttribute attribute = Attribute.GetCustomAttribute(this.Assembly, typeof(AssemblyDescriptionAttribute)) as AssemblyDescriptionAttribute;
                return (attribute != null ? attribute.Description : null);
            }
        }

        /// <summary>
        /// Gets the assembly version.
        /// </summary>
        /// <returns>A <see cref="Version"/> instance.</returns>
        public Version GetAssemblyVersion() {
            AssemblyInformationalVersionAttribute attribute = Attribute.GetCustomAttribute(this.Assembly, typeof(AssemblyInformationalVersionAttribute)) as AssemblyInformationalVersionAttribute;
            if (attribute != null)
                return GetAssemblyVersion(attribute.InformationalVersion);
            else
                return new Version(0, 0, 0, 0);
        }

        /// <summary>
        /// Gets a XAML image with the specified name.
        /// </summary>
        /// <param name="name">The name of the image.</param>
        /// <returns>An <see cref="Image"/> instance.</returns>
        public Image GetImage(string name) {
            return new Image { Source = GetImageSource(name) };
        }

        /// <summary>
        /// Gets an image source with the specified name.
        /// </summary>
        /// <param name="name">The name of the image.</param>
        /// <returns>An <see cref="ImageSource"/> instance.</returns>
        public ImageSource GetImageSource(string name) {
            String uriName = this.Assembly.FullName;
            int pos = uriName.IndexOf(',');
            if (pos != -1)
                uriName = uriName.Substring(0, pos).Trim();

            uriName = "pack://application:,,,/" + uriName + ";component" + this.GetType().Namespace.Replace('.', '/').Substring(15) + "/Images/" + name;

            if (uriName.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)) {
                StreamResourceInfo streamInfo = Application.GetResourceStream(new Uri(uriName));
                if (streamInfo != null) {
                    using (Stream xamlStream = streamInfo.Stream) {
                        return XamlReader.Load(xamlStream) as ImageSource;
                    }
                }

                return null;
            }
            else {
                return new System.Windows.Media.Imaging.BitmapImage(new Uri(uriName));
            }
        }

        /// <summary>
        /// Gets the product platform of the assembly.
        /// </summary>
        /// <value>A <see cref="AssemblyPlatform"/> member.</value>
        public abstract AssemblyPlatform Platform { get; }

        /// <summary>
        /// Gets the name of the product.
        /// </summary>
        /// <value>A <see cref="T:System.String"/> or null.</value>
        public string Product {
            get {
                AssemblyProductAttribute attribute = Attribute.GetCustomAttribute(this.Assembly, typeof(AssemblyProductAttribute)) as AssemblyProductAttribute;
                return (attribute != null ? attribute.Product : null);
            }
        }

        /// <summary>
        /// Gets the product code of the assembly.
        /// </summary>
        /// <value>A <see cref="T:System.String"/>.</value>
        public abstract string ProductCode { get; }

        /// <summary>
        /// Gets the product ID of the assembly.
        /// </summary>
        /// <value>An <see cref="System.Int32"/>.</value>
        public abstract int ProductId { get; }

        /// <summary>
        /// Shows the dialog that edits the license for the specified assembly.
        /// </summary>
        /// <param name="license">The <see cref="QuaneniaLicense"/> to configure.</param>
        /// <returns><c>true</c> if the dialog was dismissed with the OK button; otherwise, <c>false</c>.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool ShowLicenseWindow(QuaneniaLicense license) {
            bool result = false;

            if (license != null) {
                Window topWindow = NativeMethodsHelper.GetTopWindow();
                LicenseWindow licenseWindow = new LicenseWindow(license);
                licenseWindow.Owner = topWindow;
                bool? showDialogResult = licenseWindow.ShowDialog();
                result = ((showDialogResult.GetValueOrDefault() == true) & showDialogResult.HasValue);
            }

            return result;
        }

        /// <summary>
        /// Gets the title of the assembly.
        /// </summary>
        /// <value>A <see cref="T:System.String"/> or null.</value>
        public string Title {
            get {
                AssemblyTitleAttribute attribute = Attribute.GetCustomAttribute(this.Assembly, typeof(AssemblyTitleAttribute)) as AssemblyTitleAttribute;
                return (attribute != null ? attribute.Title : null);
            }
        }

        /// <summary>
        /// Gets the version of the assembly.
        /// </summary>
        /// <value>A <see cref="T:System.String"/> or null.</value>
        public string Version {
            get {
                Version version = this.GetAssemblyVersion();
                return String.Format(CultureInfo.InvariantCulture, "{0:D1}.{1:D1}.{2:D1}", version.Major, version.Minor, version.Build);
            }
        }
    }
}
