/*
 * Adds a point-size setting of 2, 3 or 4 to the preview base, exposed as three radio-style flags
 * and a command that cycles through the sizes. Each change raises notifications for the affected
 * flags and sends a "point-size" command to the view on a thread-pool thread.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Input;
using WizardAPI;
using static ArcGIS.Desktop.GAWizard.preview;
using System.Windows.Media.Media3D;

namespace ArcGIS.Desktop.GAWizard {
	internal class pointsView : previewBase {
		protected int _point_size = 2;
		/// <summary>
		/// Without a supplied sync, a one-slot GAViewSync is used. The command steps 2, 3, 4 and
		/// then wraps back to 2.
		/// </summary>
		internal pointsView(string view_id, GAViewSync sync = null) : base(view_id, sync == null ? new GAViewSync(1) : sync) {
			_onPointSizeUp = new RelayCommand(() => {
				var p = _point_size + 1;
				if (p > 4)
					p = 2;
				update_point_size(p);
			}, true);
		}
		/// <summary>
		/// Only the flags for the old and new size are notified; for example 3 to 4 raises
		/// IsPointMedium and IsPointLarge. An unchanged size still resends the command, which is
		/// queued off the calling thread and skipped while _view is null.
		/// </summary>
		protected void update_point_size(int sz) {
            var prev = _point_size;
            _point_size = sz;
            if (prev == 2 || _point_size == 2) 
				NotifyPropertyChanged("IsPointSmall");
            if (prev == 3 || _point_size == 3)
                NotifyPropertyChanged("IsPointMedium");
            if (prev == 4 || _point_size == 4)
                NotifyPropertyChanged("IsPointLarge");
            ThreadPool.QueueUserWorkItem((_) => {
                _view?.Command(wizard_vm.make_command("point-size", null, _point_size));
            });
        }

        /// <summary>
        /// Setters ignore false, so unchecking a radio button never changes the size.
        /// </summary>
        public bool IsPointSmall { get { return _point_size == 2; } set { if (value) update_point_size(2); } }
        public bool IsPointMedium { get { return _point_size == 3; } set { if (value) update_point_size(3); } }
        public bool IsPointLarge { get { return _point_size == 4; } set { if (value) update_point_size(4); } }

        private ICommand _onPointSizeUp;
        public ICommand OnPointSizeUp => _onPointSizeUp;
    }
}
