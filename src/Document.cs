/*
 * Builds a PDF from JPEG images in memory and writes it in one pass. Callers add Page and Image
 * objects through AddPDFObject, keep the returned indexes, and place images on pages with
 * AddImageToPage, which appends drawing operators to the page's content buffer. Save then maps
 * each index to an object number and writes every object while recording its byte offset. It
 * finishes with the cross-reference table and trailer built from those offsets. Progress goes out
 * through the event at each step, and setting stopSaving ends the write between objects.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace taldario.Images2PDF
{
    /// <summary>
    /// Member names are written unchanged after /PageLayout in the catalog, so each must match a
    /// PDF name exactly.
    /// </summary>
    public enum PageLayout { SinglePage, OneColumn, TwoColumnLeft, TwoColumnRight }

    /// <summary>
    /// As with PageLayout, the member name becomes the /PageMode value unchanged.
    /// </summary>
    public enum PageMode { UseNone, UseOutlines, UseThumbs, FullScreen }

    public class Convert
    {
        /// <summary>
        /// Uses 25.4 mm and 72 points to the inch, so 210 mm gives 595.2756 points, written as
        /// 595.276 after Format rounds it.
        /// </summary>
        public static double MillimetersToPoints(double millimeters)
        {
            return millimeters / 25.4 * 72.0;
        }
    }

    /*
     * Writes a PDF 1.4 file: catalog 1, pages 2, info 3, then the pages (each followed by its content stream)
     * and the images (JPEG data, /DCTDecode) in the order they were added.
     */
    public class Document
    {
        public delegate void ProgressEventHandler(object sender, taldario.Tools.ProgressEventArgs e);
        /// <summary>
        /// Raised by Report; while no handler is attached, step is not advanced.
        /// </summary>
        public event ProgressEventHandler progressEventHandler;

        /// <summary>
        /// Each is written into the info dictionary as a UTF-16 hex string by Text.
        /// </summary>
        public string Title = "", Author = "", Subject = "", Keywords = "", Creator = "";
        public PageLayout pageLayout;
        public PageMode pageMode;
        /// <summary>
        /// Adds a zlib layer over every stream, images included, with /FlateDecode first in each
        /// /Filter array.
        /// </summary>
        public bool useAdditionalFlateEncoding;
        /// <summary>
        /// Checked at the start of each WriteObject, so setting it during Save (for example from a
        /// progress handler) aborts the write; nothing here clears it, so it must be reset before
        /// saving again.
        /// </summary>
        public bool stopSaving;
        /// <summary>
        /// False from the start of Save until the whole file through %%EOF has been written.
        /// </summary>
        public bool isSaved;

        /// <summary>
        /// Pages and images share this list; an entry's index is its handle for AddImageToPage and
        /// its /ImN resource name, not its PDF object number.
        /// </summary>
        private List<object> objects = new List<object>();
        /// <summary>
        /// step counts reported events; maxSteps is set in Save to the exact number of Report calls
        /// a full save makes.
        /// </summary>
        private int step, maxSteps;

        public class Messages
        {
            /// <summary>
            /// Progress descriptions, empty until assigned; Write is used as a format string whose
            /// {0} is one of the object kinds.
            /// </summary>
            public static string Cancelled = "", CatalogObject = "", ContentStreamObject = "", DictionaryObject = "", EOF = "",
                FileObject = "", ImageObject = "", InfoObject = "", Initialization = "", PageContentLink = "", PageImageLink = "",
                PageObject = "", PagesObject = "", Ready = "", StartXref = "", Trailer = "", Write = "", WriteEOF = "",
                WriteHeader = "", WriteStartXref = "", WriteTrailer = "", WriteXrefTable = "", XrefTable = "";
        }

        public class Page
        {
            /// <summary>
            /// In points, converted from millimetres by the constructor.
            /// </summary>
            public double width, height;
            /// <summary>
            /// Content operators; Save encodes them with Encoding.ASCII, so they must stay ASCII.
            /// </summary>
            public StringBuilder content = new StringBuilder();
            /// <summary>
            /// Indexes of the images this page draws, each at most once; they become the page's
            /// XObject resources.
            /// </summary>
            public List<int> images = new List<int>();

            public Page(double width, double height, Color backgroundColor)
            {
                this.width = Convert.MillimetersToPoints(width);
                this.height = Convert.MillimetersToPoints(height);
                // Starts the content by filling the whole page in the background colour, each
                // channel scaled to 0..1, so white gives 1 1 1 rg.
                this.content.Append(Format("{0} {1} {2} rg 0 0 {3} {4} re f\n",
                    backgroundColor.R / 255.0, backgroundColor.G / 255.0, backgroundColor.B / 255.0, this.width, this.height));
            }
        }

        /// <summary>
        /// Holds JPEG bytes ready for /DCTDecode plus the size and component count the image
        /// dictionary needs.
        /// </summary>
        public class Image
        {
            public byte[] data;
            public int width, height, components;

            public Image(string fileName, int frameIndex, bool jpegReCompression, long jpegQuality, int rotation)
            {
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(fileName))
                {
                    // Only frame 0 of a JPEG file without recompression is taken byte for byte
                    // from disk; every other case decodes the selected frame and encodes it anew
                    // as JPEG at jpegQuality.
                    if (frameIndex == 0 && !jpegReCompression && image.RawFormat.Equals(ImageFormat.Jpeg))
                    {
                        this.data = File.ReadAllBytes(fileName);
                    }
                    else
                    {
                        // The frame must be selected before the Bitmap copy, since the copy takes
                        // the active frame.
                        image.SelectActiveFrame(FrameDimension.Page, frameIndex);
                        EncoderParameters parameters = new EncoderParameters(1);
                        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, jpegQuality);
                        MemoryStream stream = new MemoryStream();
                        using (Bitmap bitmap = new Bitmap(image))
                        {
                            // Picks the JPEG encoder among those GDI+ offers; Quality is its usual
                            // 0 to 100 parameter.
                            bitmap.Save(stream, System.Array.Find(ImageCodecInfo.GetImageEncoders(), codec => codec.FormatID == ImageFormat.Jpeg.Guid), parameters);
                        }
                        this.data = stream.ToArray();
                    }
                }
                // size and colour components from the JPEG's start of frame marker
                for (int i = 2; i + 9 < this.data.Length; i += 2 + (this.data[i + 2] << 8) + this.data[i + 3])
                {
                    // The loop starts past the two-byte start-of-image marker and hops between
                    // segments: at i is the marker pair, at i+2 a big-endian length that counts
                    // itself but not the marker, hence the step of 2 plus that length.
                    byte marker = this.data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        // Height comes before width in the frame header, each big-endian 16-bit
                        // after the one-byte precision at i+4; if no frame header is found, width,
                        // height and components stay 0.
                        this.height = (this.data[i + 5] << 8) + this.data[i + 6];
                        this.width = (this.data[i + 7] << 8) + this.data[i + 8];
                        this.components = this.data[i + 9];
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the list index that later calls use as the handle; only Page and Image instances
        /// belong here, since Save casts every non-Page entry to Image.
        /// </summary>
        public int AddPDFObject(object pdfObject)
        {
            this.objects.Add(pdfObject);
            return this.objects.Count - 1;
        }

        public void AddImageToPage(int image, int page, double x, double y, double width, double height, bool cutLines, int rotation)
        {
            // page must index a Page and image an Image; position and size are millimetres, with y
            // measured down from the top edge.
            Page p = (Page)this.objects[page];
            double w = Convert.MillimetersToPoints(width), h = Convert.MillimetersToPoints(height);
            // PDF measures y up from the bottom, so the box bottom is page height minus y minus
            // height: on an 841.89 pt page, y = 10 mm and height = 100 mm give 841.89 − 28.35 −
            // 283.46 = 530.08.
            double left = Convert.MillimetersToPoints(x), bottom = p.height - Convert.MillimetersToPoints(y) - h;
            string matrix;
            // Each matrix maps the image's unit square onto the same box, left to left + w and
            // bottom to bottom + h; for 90 and 270 the image's own width lies along the box
            // height, and any other value draws unrotated.
            switch (rotation)
            {
                case 90: matrix = Format("0 {0} {1} 0 {2} {3}", -h, w, left, bottom + h); break;
                case 180: matrix = Format("{0} 0 0 {1} {2} {3}", -w, -h, left + w, bottom + h); break;
                case 270: matrix = Format("0 {0} {1} 0 {2} {3}", h, -w, left + w, bottom); break;
                default: matrix = Format("{0} 0 0 {1} {2} {3}", w, h, left, bottom); break;
            }
            // Listing each image once avoids duplicate /ImN keys in the resource dictionary when
            // one image is drawn several times.
            if (!p.images.Contains(image))
                p.images.Add(image);
            // q and Q keep this cm matrix from carrying over to later drawing.
            p.content.Append("q " + matrix + " cm /Im" + image + " Do Q\n");
            if (cutLines)
            {
                // Thin black lines cross the whole page through the box edges: vertical at left
                // and left + w, horizontal at bottom and bottom + h.
                p.content.Append(Format("q 0 G 0.25 w {0} 0 m {0} {3} l {1} 0 m {1} {3} l 0 {4} m {2} {4} l 0 {5} m {2} {5} l S Q\n",
                    left, left + w, p.width, p.height, bottom, bottom + h));
            }
        }

        public long Save(string fileName)
        {
            this.isSaved = false;
            int[] numbers = new int[this.objects.Count];
            // Numbers 1 to 3 are fixed, so numbering starts at 4; a page takes two numbers (itself
            // and its content stream), an image one. For [Page, Image, Page] the numbers are 4, 6
            // and 7 and count ends at 9, the xref size including object 0.
            int count = 4, pages = 0;
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < this.objects.Count; i++)
            {
                numbers[i] = count;
                if (this.objects[i] is Page)
                {
                    kids.Append(count + " 0 R ");
                    count += 2;
                    pages++;
                }
                else
                {
                    count++;
                }
            }
            long[] offsets = new long[count];
            this.step = 0;
            // Matches the Report calls of a full save: 2 before the header, one per object (count
            // − 1), two per page for its links and 6 at the end, so [Page, Image, Page] gives 9 +
            // 4 + 7 = 20.
            this.maxSteps = count + 2 * pages + 7;
            try
            {
                // FileMode.Create truncates an existing file; on cancellation the partly written
                // file stays.
                using (FileStream output = new FileStream(fileName, FileMode.Create))
                {
                    Report(Messages.Initialization);
                    Report(Messages.WriteHeader);
                    Write(output, "%PDF-1.4\n");
                    // Dictionaries are passed without their closing >>, which WriteObject appends
                    // after any /Filter and /Length.
                    WriteObject(output, offsets, 1, Messages.CatalogObject, "<< /Type /Catalog /Pages 2 0 R /PageLayout /" + this.pageLayout + " /PageMode /" + this.pageMode, null, null);
                    WriteObject(output, offsets, 2, Messages.PagesObject, "<< /Type /Pages /Kids [" + kids + "] /Count " + pages, null, null);
                    WriteObject(output, offsets, 3, Messages.InfoObject, "<< /Title " + Text(this.Title) + " /Author " + Text(this.Author) + " /Subject " + Text(this.Subject)
                        + " /Keywords " + Text(this.Keywords) + " /Creator " + Text(this.Creator), null, null);
                    for (int i = 0; i < this.objects.Count; i++)
                    {
                        Page page = this.objects[i] as Page;
                        if (page == null)
                        {
                            Image image = (Image)this.objects[i];
                            WriteObject(output, offsets, numbers[i], Messages.ImageObject, "<< /Type /XObject /Subtype /Image /Width " + image.width + " /Height " + image.height
                                + " /ColorSpace /" + (image.components == 1 ? "DeviceGray" : image.components == 4 ? "DeviceCMYK" : "DeviceRGB") + " /BitsPerComponent 8", "/DCTDecode", image.data);
                            continue;
                        }
                        Report(Messages.PageContentLink);
                        // The content stream takes the number right after its page, the second of
                        // the two reserved for it above.
                        string dictionary = "<< /Type /Page /Parent 2 0 R /MediaBox [" + Format("0 0 {0} {1}", page.width, page.height) + "] /Contents " + (numbers[i] + 1) + " 0 R /Resources << /XObject << ";
                        Report(Messages.PageImageLink);
                        foreach (int image in page.images)
                        {
                            // numbers maps the list index to the object number while the name
                            // keeps the index: an image at index 1 numbered 6 gives /Im1 6 0 R.
                            dictionary += "/Im" + image + " " + numbers[image] + " 0 R ";
                        }
                        WriteObject(output, offsets, numbers[i], Messages.PageObject, dictionary + ">> >>", null, null);
                        // An empty filter means no /Filter entry unless Flate encoding adds one.
                        WriteObject(output, offsets, numbers[i] + 1, Messages.ContentStreamObject, "<<", "", Encoding.ASCII.GetBytes(page.content.ToString()));
                    }
                    Report(Messages.XrefTable);
                    // The position before the table is the value startxref must give.
                    long xref = output.Position;
                    StringBuilder table = new StringBuilder("xref\n0 " + count + "\n0000000000 65535 f \n");
                    for (int i = 1; i < count; i++)
                    {
                        // Each entry is exactly 20 bytes, a space before the newline included;
                        // every object from 1 up has been written, so all entries are in use.
                        table.Append(offsets[i].ToString("D10") + " 00000 n \n");
                    }
                    Report(Messages.WriteXrefTable);
                    Write(output, table.ToString());
                    Report(Messages.WriteTrailer);
                    Write(output, "trailer\n<< /Size " + count + " /Root 1 0 R /Info 3 0 R >>\n");
                    Report(Messages.WriteStartXref);
                    Write(output, "startxref\n" + xref + "\n");
                    Report(Messages.WriteEOF);
                    Write(output, "%%EOF\n");
                    Report(Messages.Ready);
                    this.isSaved = true;
                    // The file size in bytes; cancellation returns 0 instead and leaves isSaved
                    // false.
                    return output.Length;
                }
            }
            catch (System.OperationCanceledException)
            {
                Report(Messages.Cancelled);
                return 0;
            }
        }

        private void WriteObject(Stream output, long[] offsets, int number, string kind, string dictionary, string filter, byte[] data)
        {
            // Cancellation can only happen here, between objects, never partway through one.
            if (this.stopSaving)
                throw new System.OperationCanceledException();
            Report(string.Format(Messages.Write, kind));
            // Recorded before anything is written, since the xref entry must point at the "N 0
            // obj" line.
            offsets[number] = output.Position;
            if (data != null)
            {
                if (this.useAdditionalFlateEncoding)
                {
                    data = Deflate(data);
                    // Filters decode in array order, so Flate must come first to undo the
                    // outermost layer.
                    filter = "/FlateDecode " + filter;
                }
                // /Length is the size after any compression, the byte count between stream and
                // endstream.
                dictionary += (filter.Length > 0 ? " /Filter [" + filter + "]" : "") + " /Length " + data.Length;
            }
            Write(output, number + " 0 obj\n" + dictionary + " >>\n");
            if (data != null)
            {
                Write(output, "stream\n");
                output.Write(data, 0, data.Length);
                Write(output, "\nendstream\n");
            }
            Write(output, "endobj\n");
        }

        private void Report(string description)
        {
            if (this.progressEventHandler != null)
                this.progressEventHandler(this, new taldario.Tools.ProgressEventArgs { CurrentStep = ++this.step, MaxSteps = this.maxSteps, Description = description });
        }

        private static void Write(Stream output, string text)
        {
            // Encoding.ASCII turns any character outside ASCII into a question mark.
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            output.Write(bytes, 0, bytes.Length);
        }

        // zlib format: header, raw deflate data, Adler-32 checksum
        private static byte[] Deflate(byte[] data)
        {
            MemoryStream output = new MemoryStream();
            output.WriteByte(0x78);
            output.WriteByte(0x9C);
            // leaveOpen is true so disposing the DeflateStream flushes its last block without
            // closing output, which still needs the checksum.
            using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress, true))
            {
                deflate.Write(data, 0, data.Length);
            }
            // The Adler-32 sums run over the uncompressed bytes and are stored big-endian, b
            // before a.
            uint a = 1, b = 0;
            foreach (byte d in data)
            {
                a = (a + d) % 65521;
                b = (b + a) % 65521;
            }
            output.Write(new byte[] { (byte)(b >> 8), (byte)b, (byte)(a >> 8), (byte)a }, 0, 4);
            return output.ToArray();
        }

        // a text as a UTF-16 hex string, so that any character (parentheses too) needs no escape
        private static string Text(string text)
        {
            StringBuilder hex = new StringBuilder("<FEFF");
            foreach (char c in text)
            {
                // Each UTF-16 code unit becomes four hex digits after the byte order mark, so "Hi"
                // gives <FEFF00480069>, surrogate pairs pass as their two units, and empty text
                // gives <FEFF>.
                hex.Append(((int)c).ToString("X4"));
            }
            return hex.Append(">").ToString();
        }

        // numbers rounded so that none is written in exponent form
        private static string Format(string format, params double[] values)
        {
            // InvariantCulture keeps the decimal separator a dot whatever the system locale;
            // 841.8897637 is written as 841.89.
            return string.Format(CultureInfo.InvariantCulture, format, System.Array.ConvertAll(values, value => (object)System.Math.Round(value, 3)));
        }
    }
}
