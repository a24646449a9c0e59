using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Drone2Map.Image;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// Represents the flight data for the drone projects. SHould be used
    /// combined with a CIM <see cref="IDroneProject"/>
    /// </summary>
    internal class DroneProjectFlightData
    {
        #region Fields

        /// <summary>
        /// Gets the current images in the project
        /// These images have not been processed for camera, weather, AGL
        /// </summary>
        private readonly List<ImageInfo> _projectImages;

        #endregion

        #region View Model Properties

        /// <summary>
        /// Gets the current images in the project
        /// These images have not been processed for camera, weather, AGL
        /// </summary>
        public IReadOnlyList<ImageInfo> ProjectImages => _projectImages;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DroneProjectFlightData"/> class.
        /// </summary>
        /// <param name="projectImages">The project images.</param>
        internal DroneProjectFlightData(IEnumerable<ImageInfo> projectImages)
        {
            _projectImages = new List<ImageInfo>(projectImages);
        }
        #endregion
    }

    /// <summary>
    /// Represents the flight data for the drone projects.  Handles adding, removing images. SHould be used
    /// combined with a CIM <see cref="IDroneProject"/>
    /// </summary>
    internal class ObservableDroneProjectFlightData
    {
        #region Fields

        /// <summary>
        /// While true, single add and remove calls skip their own notifications so a batch raises
        /// one combined event at the end.
        /// </summary>
        protected bool BlockEvents;

        private readonly BulkObservableCollection<ProjectImageInfo> _projectImages;
        #endregion

        #region Events

        /// <summary>
        /// Occurs when [project images collection changed].
        /// </summary>
        internal event EventHandler<ProjectImagesCollectionChangedEventArgs> ProjectImagesCollectionChanged;

        #endregion

        #region View Model Properties

        /// <summary>
        /// Flags whether images were added to this project but have not yet been saved with <see cref="SaveProjectImages"/>
        /// </summary>
        public bool ImageListDirty { get; protected set; }

        /// <summary>
        /// Gets the current images in the project
        /// These images have not been processed for camera, weather, AGL
        /// </summary>
        public IReadOnlyList<ProjectImageInfo> ProjectImages => _projectImages;

        /// <summary>
        /// Convenience method for the number of images
        /// </summary>
        public int Count => ProjectImages?.Count ?? 0;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableDroneProjectFlightData"/> class.
        /// </summary>
        /// <param name="projectImages">The project images.</param>
        internal ObservableDroneProjectFlightData(IEnumerable<ProjectImageInfo> projectImages)
        {
            // The collection copies the given images as passed; they are not sorted until the
            // first change triggers SortImages.
            _projectImages = new BulkObservableCollection<ProjectImageInfo>(projectImages);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableDroneProjectFlightData"/> class.
        /// </summary>
        internal ObservableDroneProjectFlightData()
        {
            this._projectImages = new BulkObservableCollection<ProjectImageInfo>();
        }

        ~ObservableDroneProjectFlightData()
        {
            // Runs on the finalizer thread, so it must not assume any other object is still alive.
            this._projectImages?.Clear();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Saves the project images.
        /// </summary>
        /// <returns>Flags whether the save was successful</returns>
        internal bool SaveProjectImages(IDroneProject project)
        {
            if (project != null)
            {
                // The dirty flag is cleared only when the save reports success, so a failed save
                // keeps the unsaved changes visible.
                bool retVal = Drone2MapModule.Instance.WorkspaceEngineInterface.SaveProjectImageInformation(project);
                if (retVal)
                {
                    ImageListDirty= false;
                }

                return retVal;
            }

            // A null project counts as a failed save and leaves the dirty flag unchanged.
            return false;
        }

        /// <summary>
        /// Adds the images.
        /// </summary>
        /// <param name="addImages">The add images.</param>
        /// <returns>Flags whether there are images that need to be added or not</returns>
        public bool AddImages(IEnumerable<ProjectImageInfo> addImages)
        {
            if (ProjectImages != null && addImages != null)
            {
                // Events are blocked while looping so each accepted image does not re-sort the
                // list and notify listeners separately.
                BlockEvents = true;

                IList<ProjectImageInfo> imagesAdded = new List<ProjectImageInfo>();
                foreach (ProjectImageInfo imageInfo in addImages)
                {
                    // Duplicates, null entries and missing files are refused by AddImage and
                    // simply left out of the batch result.
                    if (AddImage(imageInfo))
                    {
                        imagesAdded.Add(imageInfo);
                    }
                }


                // Events must be unblocked before notifying, because the notify helpers do nothing
                // while BlockEvents is true.
                this.BlockEvents = false;
                // An empty batch, or one where every image was refused, returns false and raises
                // no event.
                if (imagesAdded.Any())
                {
                    OnImagesAdded(imagesAdded);
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Adds the image.
        /// </summary>
        /// <param name="img">The img.</param>
        /// <returns>Flags whether the image as added</returns>
        public bool AddImage(ProjectImageInfo img)
        {
            // A missing file is refused up front so the project never lists an image that cannot
            // be loaded.
            if (img == null || !File.Exists(img.Path))
            {
                if (img != null)
                    Drone2MapLogger.Warn($"Cannot add image {img.Path}. Image cannot be loaded");
                return false;
            }

            // check whether the image already exists in project
            if (ProjectImages?.FirstOrDefault(x => x.Path.Equals(img.Path, StringComparison.InvariantCultureIgnoreCase)) == null)
            {
                // add the image
                _projectImages?.Add(img);
                ImageListDirty = true;
                // Inside a batch the caller raises the event once after the loop.
                if (!BlockEvents)
                {
                    OnImagesAdded(new List<ProjectImageInfo>(1) { img });
                }
                return true;
            }

            // Paths are compared ignoring case, so "A.JPG" and "a.jpg" count as the same image.
            Drone2MapLogger.Warn($"Cannot add image {img.Path}. Image already exists in project");
            return false;
        }


        /// <summary>
        /// Removes the images.
        /// </summary>
        /// <param name="removeImages">The remove images.</param>
        /// <returns>Whether images were removed</returns>
        public bool RemoveImages(IList<ProjectImageInfo> removeImages)
        {
            return RemoveImages(removeImages?.Select(x => x.Path));
        }


        /// <summary>
        /// Removes the image.
        /// </summary>
        /// <param name="img">The img.</param>
        /// <returns>Whether image as removed</returns>
        public bool RemoveImage(ProjectImageInfo img)
        {
            return RemoveImage(img?.Path);
        }

        /// <summary>
        /// Removes the image.
        /// </summary>
        /// <param name="path">The img.</param>
        /// <returns>Whether image as removed</returns>
        public bool RemoveImage(string path)
        {
            // check whether the image exists in project
            ProjectImageInfo existingImage = ProjectImages?.FirstOrDefault(x => x.Path.Equals(path, StringComparison.InvariantCultureIgnoreCase));
            if (existingImage != null)
            {
                // The matched instance is removed, not the argument, since paths match ignoring
                // case and the objects may differ.
                bool result = _projectImages.Remove(existingImage);
                if (result)
                {
                    ImageListDirty = true;
                    // Inside a batch the caller raises the event once after the loop.
                    if (!BlockEvents)
                    {
                        OnImagesRemoved(new List<ProjectImageInfo>(1) { existingImage });
                    }
                }

                return result;
            }

            return false;
        }

        /// <summary>
        /// Removes the images.
        /// </summary>
        /// <param name="removePaths">The remove paths.</param>
        /// <returns>Flags whether images as removed</returns>
        public bool RemoveImages(IEnumerable<string> removePaths)
        {
            // A null list returns false with no event; paths not in the project are skipped.
            if (ProjectImages != null && removePaths != null)
            {
                BlockEvents = true;

                IList<ProjectImageInfo> imagesRemoved = new List<ProjectImageInfo>();
                foreach (string imgPath in removePaths)
                {
                    // check whether the image exists in project
                    ProjectImageInfo existingImage = this.ProjectImages.FirstOrDefault(x => x.Path.Equals(imgPath, StringComparison.InvariantCultureIgnoreCase));
                    if (existingImage != null)
                    {
                        // Removing by the stored path guarantees the same case-insensitive match
                        // RemoveImage uses.
                        if (RemoveImage(existingImage.Path))
                        {
                            imagesRemoved.Add(existingImage);
                        }
                    }
                }

                // Events must be unblocked before notifying, because the notify helpers do nothing
                // while BlockEvents is true.
                this.BlockEvents = false;
                if (imagesRemoved.Any())
                {
                    OnImagesRemoved(imagesRemoved);
                    return true;
                }
            }

            return false;
        }

        private void OnImagesAdded(IList<ProjectImageInfo> images)
        {
            if (!BlockEvents)
            {
                OnCollectionChanged();
            }
        }

        private void OnImagesRemoved(IList<ProjectImageInfo> images)
        {
            if (!BlockEvents)
            {
                OnCollectionChanged();
            }
        }

        /// <summary>
        /// Every change re-sorts before notifying, so listeners always see the list in capture-time
        /// order.
        /// </summary>
        private void OnCollectionChanged()
        {
            SortImages();

            // fire notification
            if (!BlockEvents)
            {
                // No event arguments are built when nobody is subscribed.
                if (ProjectImagesCollectionChanged != null)
                {
                    ProjectImagesCollectionChangedEventArgs args = new();
                    ProjectImagesCollectionChanged?.Invoke(this, args);
                }
            }
        }



        /// <summary>
        /// Sorts the images
        /// </summary>
        private void SortImages()
        {
            // Sort images chronologically
            if (ProjectImages != null)
            {
                // Rearrange the list
                List<ProjectImageInfo> newList = ProjectImages.OrderBy(s => s?.DateTaken ?? DateTime.Now).ToList();

                // Suspend UI notifications while the collection is rebuilt
                _projectImages.IsNotificationSuspended = true;

                // Clearing and refilling keeps the same collection instance, so existing bindings
                // stay attached.
                _projectImages.Clear();
                // Images with no capture time sort as the current time, which places them after
                // older dated images.
                _projectImages.AddRange_FireReset(newList, true);

                // Resetting the flag lets later single changes notify the UI again.
                _projectImages.IsNotificationSuspended = false;
            }
        }
        #endregion

    }
}
