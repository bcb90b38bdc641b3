/*
 * Builds small Documents by hand, saves each to a temporary file and checks the PDF text:
 * cross-reference offsets, sizes and image placement in points, JPEG pass-through, the optional
 * Flate layer, and how an object box is fitted inside paper with borders.
 */
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Text;
using taldario.Tools;
using Xunit;

namespace taldario.Images2PDF.Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// Latin-1 maps each byte to one char and back, so indexes in the text read back equal byte
        /// offsets in the file, and binary stream data survives the round trip.
        /// </summary>
        static Encoding latin1 = Encoding.GetEncoding(28591);

        static string Save(Document document)
        {
            string fileName = Path.GetTempFileName();
            document.Save(fileName);
            return File.ReadAllText(fileName, latin1);
        }

        [Fact]
        public void SavedFileHasTrueOffsetsPointsAndTheTurnedImageAndStopsWhenAsked()
        {
            Document document = new Document();
            int page = document.AddPDFObject(new Document.Page(210, 297, Color.White));
            int image = document.AddPDFObject(new Document.Image("photo.jpg", 0, false, 75, 90));
            document.AddImageToPage(image, page, 10, 20, 50, 100, false, 90);
            string pdf = Save(document);

            Assert.True(document.isSaved);
            // The split gives "xref", the header "0 N" and then one entry per object; entry 0 is
            // the free-list head, so the loop starts at 1, and an entry's first ten digits are the
            // offset where "i 0 obj" must begin.
            string[] xref = pdf.Substring(pdf.IndexOf("\nxref\n") + 1).Split('\n');
            for (int i = 1; i < int.Parse(xref[1].Split(' ')[1]); i++)
            {
                Assert.StartsWith(i + " 0 obj\n", pdf.Substring(int.Parse(xref[2 + i].Substring(0, 10))));
            }
            // At 72 / 25.4 points per mm, 210 × 297 mm gives 595.276 × 841.89; likewise 10 mm is
            // 28.346 and 841.89 − 56.693 (20 mm) is 785.197, the turned box's top-left corner.
            Assert.Contains("/MediaBox [0 0 595.276 841.89]", pdf);
            // the box 50 x 100 mm at 10, 20 mm from the top left, turned clockwise
            Assert.Contains("q 0 -283.465 141.732 0 28.346 785.197 cm /Im1 Do Q", pdf);

            document.stopSaving = true;
            Save(document);
            Assert.False(document.isSaved);
        }

        [Fact]
        public void JpegIsStoredByteForByteUnlessRecompressionIsAsked()
        {
            string jpeg = File.ReadAllText("photo.jpg", latin1);
            Document original = new Document();
            original.AddPDFObject(new Document.Image("photo.jpg", 0, false, 75, 0));
            Document recompressed = new Document();
            recompressed.AddPDFObject(new Document.Image("photo.jpg", 0, true, 20, 0));

            // With the recompression flag off, the JPEG's bytes appear unchanged inside the PDF;
            // with it on, they must not.
            Assert.Contains(jpeg, Save(original));
            Assert.DoesNotContain(jpeg, Save(recompressed));
        }

        [Fact]
        public void AdditionalFlateEncodingInflatesBackToTheContent()
        {
            Document document = new Document();
            document.useAdditionalFlateEncoding = true;
            document.AddPDFObject(new Document.Page(10, 10, Color.Red));
            byte[] pdf = latin1.GetBytes(Save(document));
            int start = latin1.GetString(pdf).IndexOf("stream\n") + 7;

            // The stream opens with the two-byte zlib header, which DeflateStream does not read,
            // so it is skipped before inflating.
            Assert.Equal(new byte[] { 0x78, 0x9C }, new byte[] { pdf[start], pdf[start + 1] });
            using (StreamReader reader = new StreamReader(new DeflateStream(new MemoryStream(pdf, start + 2, pdf.Length - start - 2), CompressionMode.Decompress)))
            {
                // A 10 mm page is 28.346 pt square, and its red background is a filled rectangle
                // over all of it.
                Assert.Equal("1 0 0 rg 0 0 28.346 28.346 re f\n", reader.ReadToEnd());
            }
        }

        [Fact]
        public void ObjectBoxFitsTheLandscapePaperLessUnequalBorders()
        {
            Assert.Equal(297, Paper.Width(PaperSize.A4, PaperOrientation.Landscape));
            Assert.Equal(210, Paper.Height(PaperSize.A4, PaperOrientation.Landscape));
            Assert.Equal(210, Paper.Width(PaperSize.A4, PaperOrientation.Portrait));
            Borders borders = new Borders(10, 20, 30, 40);
            double x, y, width, height;
            // From the results, the borders act as left 10, top 20, right 30, bottom 40, leaving
            // 257 × 150 mm; 200 × 50 scales by 257 / 200 to 257 × 64.25 and is centred at y = 20 +
            // (150 − 64.25) / 2 = 62.875.
            DrawingTools.AdjustObjectBox(200, 50, 297, 210, out x, out y, out width, out height, borders);
            Assert.Equal(new double[] { 10, 62.875, 257, 64.25 }, System.Array.ConvertAll(new[] { x, y, width, height }, v => System.Math.Round(v, 3)));
            // A 50 × 100 box is limited by height instead: scale 1.5 gives 75 × 150, centred at x
            // = 10 + (257 − 75) / 2 = 101.
            DrawingTools.AdjustObjectBox(50, 100, 297, 210, out x, out y, out width, out height, borders);
            Assert.Equal(new double[] { 101, 20, 75, 150 }, System.Array.ConvertAll(new[] { x, y, width, height }, v => System.Math.Round(v, 3)));
        }
    }
}
