/*
 * Offers three blank page layouts for a presentation: blank, title only, and title with paragraph.
 * Each gallery option carries its template type, and its caption, tooltip and the HasTitle and
 * HasParagraph flags are derived from that type. Clicking an option queues the insertion of a new
 * empty presentation page. The insert call gets a callback that PresentationUtils picks from the
 * option's template type.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    internal class BlankPageTemplateOption : GalleryItem
    {
        protected bool _isSelected;
        protected BlankPageTemplateType _templateType;
        protected string _tooltipHeader;

        public string TooltipHeader
        {
            get { return _tooltipHeader; }
            protected set { _tooltipHeader = value; }
        }

        public BlankPageTemplateType TemplateType
        {
            get { return _templateType; }
            protected set { _templateType = value; }
        }

        public string Name
        {
            get
            {
                // Any type other than Title or TitleAndParagraph falls to the default and reads as
                // Blank.
                switch (this.TemplateType)
                {
                    case BlankPageTemplateType.Title:
                        return PresentationRes.Title;
                    case BlankPageTemplateType.TitleAndParagraph:
                        return PresentationRes.TitleAndParagraph;
                    default: return PresentationRes.Blank;
                }
            }
        }

        /// <summary>
        /// HasTitle is true for both Title and TitleAndParagraph; HasParagraph only for
        /// TitleAndParagraph.
        /// </summary>
        public bool HasTitle => TemplateType != BlankPageTemplateType.Blank;
        public bool HasParagraph => TemplateType == BlankPageTemplateType.TitleAndParagraph;

        /// <summary>
        /// The base gets empty values; caption and tooltip are then both set to the same localized
        /// name, following the same mapping as Name.
        /// </summary>
        public BlankPageTemplateOption(BlankPageTemplateType templateType) : base("", null, "", "")
        {
            _tooltipHeader = string.Empty;
            TemplateType = templateType;
            switch (templateType)
            {
                case BlankPageTemplateType.Title:
                    Text = Tooltip = PresentationRes.Title;
                    break;
                case BlankPageTemplateType.TitleAndParagraph:
                    Text = Tooltip = PresentationRes.TitleAndParagraph;
                    break;
                default:
                    Text = Tooltip = PresentationRes.Blank;
                    break;
            }
            TooltipHeader = PresentationRes.NewBlankPage;
        }
    }

    internal class NewBlankPageGallery : Gallery
    {
        protected NewBlankPageGallery()
        {
            // Lets a click on the already selected option still insert another page.
            AlwaysFireOnClick = true;
            Populate();
        }

        protected void Populate()
        {
            Add(new BlankPageTemplateOption(BlankPageTemplateType.Blank));
            Add(new BlankPageTemplateOption(BlankPageTemplateType.Title));
            Add(new BlankPageTemplateOption(BlankPageTemplateType.TitleAndParagraph));
        }

        protected override void OnClick(GalleryItem item)
        {            
            // The callback is resolved on the calling thread before the work is queued; the cast
            // relies on Populate adding only BlankPageTemplateOption items.
            Action<Presentation, string[]> onPagesInserted = PresentationUtils.SetBlankPageTemplateAction((item as BlankPageTemplateOption).TemplateType);
            // The insert runs on the queued worker thread and is not awaited, so base.OnClick
            // below runs before the page exists; an exception from the insert is caught and
            // dropped, leaving no page and no message.
            Util.NonAwaitCall(QueuedTask.Run(async () =>
            {
                try
                {
                    var newPage = new CIMPresentationPage();
                    await PresentationsModule.Current.InsertPage(newPage, onPagesInserted);
                }
                catch (Exception)
                { }
                return;
            }), callerName: nameof(OnClick));
            base.OnClick(item);
        }
    }
}
