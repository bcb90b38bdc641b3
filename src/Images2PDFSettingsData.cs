/*
 * Holds the export settings with their defaults: PDF metadata, page layout and mode, image
 * reduction and JPEG quality. The copy constructor gives the new object its own PDFSettingsData
 * through Copy, so editing one object's PDF settings leaves the other unchanged.
 */
namespace taldario.Images2PDF
{
    public class Images2PDFSettingsData
    {
        public ExportSettingsData ExportSettings = new ExportSettingsData();

        public Images2PDFSettingsData()
        {
        }

        public Images2PDFSettingsData(Images2PDFSettingsData images2PDFSettingsData)
        {
            this.ExportSettings.PDFSettings = images2PDFSettingsData.ExportSettings.PDFSettings.Copy();
        }

        public class ExportSettingsData
        {
            public PDFSettingsData PDFSettings = new PDFSettingsData();
        }

        public class PDFSettingsData
        {
            public bool reduceImageSize = false;
            /// <summary>
            /// Reduction percentage and JPEG quality defaults lie inside the ranges the settings
            /// control accepts.
            /// </summary>
            public int reduceImageSizePercentage = 50;
            public int jpegQualityFactor = 75;
            public bool jpegLeaveAsOriginal = true;
            public string author = "";
            public string keywords = "";
            public string subject = "";
            public string title = "";
            public PageLayout pageLayout = PageLayout.SinglePage;
            public PageMode pageMode = PageMode.UseNone;

            // every field is a value or a string, so a shallow copy is a deep one
            public PDFSettingsData Copy()
            {
                return (PDFSettingsData)this.MemberwiseClone();
            }
        }
    }
}
