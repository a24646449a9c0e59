using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {

	/// <summary>
	/// What a ribbon window's title bar shows: the application and document names, and the Quick Access Toolbar when
	/// the ribbon puts it in the title bar.
	/// </summary>
	public class RibbonWindowTitleBarViewModel : INotifyPropertyChanged {

		private string applicationName;
		private string documentName;
		private bool isQuickAccessToolBarCustomizeButtonVisible;
		private bool isQuickAccessToolBarVisible;
		private IList<UIElement> quickAccessToolBarItems;
		private QuaneniaSoftware.Windows.Controls.Ribbon.Ribbon ribbon;

		/// <inheritdoc/>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>Gets or sets the name of the application.</summary>
		public string ApplicationName {
			get => this.applicationName;
			set => this.Set(ref this.applicationName, value);
		}

		/// <summary>Gets or sets the name of the document.</summary>
		public string DocumentName {
			get => this.documentName;
			set => this.Set(ref this.documentName, value);
		}

		/// <summary>Gets or sets whether the Quick Access Toolbar's customize button shows.</summary>
		public bool IsQuickAccessToolBarCustomizeButtonVisible {
			get => this.isQuickAccessToolBarCustomizeButtonVisible;
			set => this.Set(ref this.isQuickAccessToolBarCustomizeButtonVisible, value);
		}

		/// <summary>Gets or sets whether the Quick Access Toolbar shows.</summary>
		public bool IsQuickAccessToolBarVisible {
			get => this.isQuickAccessToolBarVisible;
			set => this.Set(ref this.isQuickAccessToolBarVisible, value);
		}

		/// <summary>Gets or sets the items of the Quick Access Toolbar.</summary>
		public IList<UIElement> QuickAccessToolBarItems {
			get => this.quickAccessToolBarItems;
			set => this.Set(ref this.quickAccessToolBarItems, value);
		}

		/// <summary>Gets or sets the ribbon of the window.</summary>
		public QuaneniaSoftware.Windows.Controls.Ribbon.Ribbon Ribbon {
			get => this.ribbon;
			set => this.Set(ref this.ribbon, value);
		}

		private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null) {
			if (EqualityComparer<T>.Default.Equals(field, value))
				return;
			field = value;
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
