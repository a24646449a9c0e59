/*
 * Holds a page's paper kind, orientation, size and margins, keeping width and height in step with
 * the paper kind. Choosing Letter or A4, or flipping Landscape, recomputes the size from a fixed
 * table and swaps it for landscape. Assigning Width or Height directly marks the paper as Custom,
 * after which orientation changes leave the size alone.
 */
using System.Drawing.Printing;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Represents a page setup.
    /// </summary>
    public struct PageSetup
    {
        public const int DefaultMargin = 566;

        private PaperKind paperKind;
        private bool landscape;
        private int width;
        private int height;

        public static PageSetup Default
        {
            get
            {
                // Margin is set first and Size last; a fresh struct starts with PaperKind.Custom,
                // so assigning A4 is a change and fills width 11905 and height 16837.
                return new PageSetup() { Margin = new Thick(DefaultMargin), Size = PaperKind.A4 };
            }
        }

        public int Height
        {
            get { return height; }
            set
            {
                // An unchanged value returns before the kind is reset, so writing back the current
                // height keeps a standard paper kind.
                if (height == value)
                    return;

                height = value;
                paperKind = PaperKind.Custom;
            }
        }
        public bool Landscape
        {
            get { return landscape; }
            set
            {
                if (landscape == value)
                    return;

                landscape = value;
                UpdateActualSize();
            }
        }

        public Thick Margin
        {
            get;
            set;
        }

        public PaperKind Size
        {
            get { return paperKind; }
            set
            {
                if (paperKind == value)
                    return;

                paperKind = value;
                UpdateActualSize();
            }
        }

        void UpdateActualSize()
        {
            if (paperKind == PaperKind.Custom)
                return;

            var size = GetStandardSize(paperKind);

            // Landscape swaps the table's dimensions: A4 in landscape gives width 16837 and height
            // 11905.
            if (landscape)
            {
                width = size.Height;
                height = size.Width;
            }
            else
            {
                width = size.Width;
                height = size.Height;
            }
        }


        static System.Drawing.Size GetStandardSize(PaperKind paperKind)
        {
            switch (paperKind)
            {
                case PaperKind.Letter:
                    return new System.Drawing.Size(12240, 15840);
                case PaperKind.A4:
                    return new System.Drawing.Size(11905, 16837);
                default:
                    // Only Letter and A4 have sizes here; assigning any other non-Custom kind to
                    // Size throws.
                    throw new System.ArgumentOutOfRangeException("paperKind");
            }
        }

        public int Width
        {
            get { return width; }
            set
            {
                if (width == value)
                    return;

                width = value;
                paperKind = PaperKind.Custom;
            }
        }
    }
}
