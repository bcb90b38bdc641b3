/*
 * Looks up paper sizes in millimetres, scales and centres an object inside a page's bordered area,
 * and saves one frame of an image as a resized JPEG. Paper's width and height feed AdjustObjectBox
 * along with Borders. ProgressEventArgs carries step counts and a description.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace taldario.Tools
{
    public enum PaperSize { Fitted, A3, A4, A5, Letter, Legal }

    public enum PaperOrientation { Portrait, Landscape }

    public class Paper
    {
        // portrait width and height in millimetres, in the order of PaperSize
        private static double[,] sizes = { { 0, 0 }, { 297, 420 }, { 210, 297 }, { 148, 210 }, { 215.9, 279.4 }, { 215.9, 355.6 } };

        public static double Width(PaperSize paperSize, PaperOrientation paperOrientation)
        {
            // Landscape reads the portrait row's columns swapped, so A4 landscape is 297 wide.
            return sizes[(int)paperSize, paperOrientation == PaperOrientation.Portrait ? 0 : 1];
        }

        public static double Height(PaperSize paperSize, PaperOrientation paperOrientation)
        {
            return sizes[(int)paperSize, paperOrientation == PaperOrientation.Portrait ? 1 : 0];
        }
    }

    public class Borders
    {
        public float left, top, right, bottom;

        public Borders(float left, float top, float right, float bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }

    public class DrawingTools
    {
        public static void AdjustObjectBox(double objectWidth, double objectHeight, double paperWidth, double paperHeight, out double x, out double y, out double width, out double height, Borders borders)
        {
            double areaWidth = paperWidth - borders.left - borders.right;
            double areaHeight = paperHeight - borders.top - borders.bottom;
            // The smaller ratio fits both sides and keeps the aspect ratio: A4 portrait with 10 mm
            // borders leaves 190 by 277, so a 400 by 300 object scales by 0.475 to 190 by 142.5.
            double scale = System.Math.Min(areaWidth / objectWidth, areaHeight / objectHeight);
            width = objectWidth * scale;
            height = objectHeight * scale;
            x = borders.left + (areaWidth - width) / 2;
            // Leftover space is split evenly; the example gives x 10 and y 10 + (277 - 142.5) / 2
            // = 77.25.
            y = borders.top + (areaHeight - height) / 2;
        }
    }

    public class ProgressEventArgs : System.EventArgs
    {
        public int CurrentStep;
        public int MaxSteps;
        public string Description;
    }
}

namespace taldario.Images2PDF
{
    public class Tools
    {
        public static void ResizeImage(System.Drawing.Image image, int frameIndex, string fileName, Size size, out Size newSize)
        {
            // Each side is raised to at least 1 pixel.
            newSize = new Size(System.Math.Max(size.Width, 1), System.Math.Max(size.Height, 1));
            // The Bitmap copies the active frame, so selection must come first; it stays selected
            // on the passed image.
            image.SelectActiveFrame(FrameDimension.Page, frameIndex);
            using (Bitmap bitmap = new Bitmap(image, newSize))
            {
                bitmap.Save(fileName, ImageFormat.Jpeg);
            }
        }
    }
}
