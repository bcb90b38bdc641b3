using System.Drawing;
using taldario.Tools;

namespace taldario.Images2PDF
{
    // one page of the PDF to be: a frame of an image file and how it is laid out
    public class Image
    {
        public string fileName;
        public long fileSize;
        public int frameIndex;
        public PaperSize paperSize = PaperSize.Fitted;
        public PaperOrientation paperOrientation = PaperOrientation.Portrait;
        public int rotation;
        public Color backgroundColor = Color.White;
        public bool cutLines;
        public bool useBorders;
        public Borders borders = new Borders(0.0f, 0.0f, 0.0f, 0.0f);

        public Image(string fileName, int frameIndex, long fileSize)
        {
            this.fileName = fileName;
            this.frameIndex = frameIndex;
            this.fileSize = fileSize;
        }
    }
}
