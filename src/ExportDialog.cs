/*
 * Lets the user edit export settings and pick a target PDF path, then builds a PDF from the
 * caller-supplied images list on a BackgroundWorker. btnExport_Click packs the settings into
 * ExportParameters and starts the worker. DoWork then adds one page per list entry, embeds each
 * distinct file/frame pair once, and saves the document to a temporary file whose path goes into
 * tempFilename; the chosen exportFilename is only stored. Progress from the shared Document is
 * forwarded through Status to ReportProgress, so the status strip is updated on the UI thread.
 * RunWorkerCompleted records the result and duration, then closes the dialog. Translate must have
 * been called before a file is chosen or an export runs, because both paths use translator without
 * a check.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using taldario.Tools;
using taldario.DynamicTranslator;

namespace taldario.Images2PDF
{
    public class ExportDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Null until Translate receives a non-null translator; btnFilename_Click and
        /// bgwCreatePDF_DoWork dereference it directly.
        /// </summary>
        ITranslator translator;

        /// <summary>
        /// Must be set by the caller before exporting; DoWork temporarily overwrites an entry's
        /// frameIndex while resizing and puts the original value back once that entry's page is
        /// built.
        /// </summary>
        public List<Image> images;
        /// <summary>
        /// Path of the temporary file the PDF is written to; assigned only after every entry has
        /// been added and no cancellation was seen.
        /// </summary>
        public string tempFilename;
		public string exportFilename;
		/// <summary>
		/// Set only when the worker finishes without cancellation or an escaped error and the
		/// document reports isSaved.
		/// </summary>
		public bool exported;
        public bool stopProcessing;
        /// <summary>
        /// Holds the value returned by Document.Save; imagesFileSize is the sum of fileSize over
        /// the entries kept in DoWork's size list.
        /// </summary>
        public long pdfFileSize;
        public long imagesFileSize;
		/// <summary>
		/// Captured from DateTime.Now ticks when Export is clicked; tsDuration is the difference
		/// measured at completion.
		/// </summary>
		private System.TimeSpan tsStart;
		public System.TimeSpan tsDuration;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbFileName;
        private System.Windows.Forms.Button btnFilename;
        private System.Windows.Forms.TextBox txtFilename;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.ToolStripStatusLabel tsslStatus;
        private System.Windows.Forms.ToolStripProgressBar tspbStatus;
        private System.ComponentModel.BackgroundWorker bgwCreatePDF;
        private ExportSettingsControl exportSettingsControl;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;

        /// <summary>
        /// Shared between threads: the worker builds and saves it, while btnCancel_Click sets its
        /// stopSaving flag from the UI thread.
        /// </summary>
        private Document document = new Document();
        private Convert convert = new Convert();

        /// <summary>
        /// The settings control receives a new settings object built from the argument rather than
        /// the caller's instance. Subscribing Status here makes the document's progress events
        /// reach the worker's ReportProgress.
        /// </summary>
        public ExportDialog(Images2PDFSettingsData images2PDFSettingsData)
        {
            InitializeComponent();
            exportSettingsControl.SetExportSettings(new Images2PDFSettingsData(images2PDFSettingsData));

            this.document.progressEventHandler += new Document.ProgressEventHandler(Status);
        }

        /// <summary>
        /// Closing while the worker runs only requests cancellation and vetoes this close;
        /// RunWorkerCompleted then sees Cancelled and calls Close again, which succeeds because the
        /// worker is no longer busy by then.
        /// </summary>
        private void ExportDialog_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (this.bgwCreatePDF.IsBusy)
            {
                this.bgwCreatePDF.CancelAsync();
                e.Cancel = true;
            }
        }

		/// <summary>
		/// While busy, sets stopSaving on the document as well as calling CancelAsync, since the
		/// loop in DoWork polls CancellationPending. Because the button's DialogResult is Cancel, a
		/// modal dialog also tries to close, and FormClosing vetoes that while the worker runs.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
            if (this.bgwCreatePDF.IsBusy)
            {
                this.document.stopSaving = true;
                this.bgwCreatePDF.CancelAsync();
            }
            else
            {
                this.Close();
            }
		}

		/// <summary>
		/// Choosing a path is the only way btnExport gets enabled, because the designer creates it
		/// disabled.
		/// </summary>
		private void btnFilename_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.CheckPathExists = true;
			saveFileDialog.Filter = translator.GetTranslation("taldario.Images2PDF.ExportDialog.Text", "PDFFiles") + " (*.pdf)|*.pdf";
			if(saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				exportFilename = saveFileDialog.FileName;
				txtFilename.Text = exportFilename;
				btnExport.Enabled = true;
			}
		}

		/// <summary>
		/// Disabling Export prevents a second RunWorkerAsync while the worker is busy, which would
		/// throw.
		/// </summary>
		private void btnExport_Click(object sender, System.EventArgs e)
		{
             btnExport.Enabled = false;
             tspbStatus.Visible = true;
             tsslStatus.Visible = true;

            int reducedResolution;
            Images2PDFSettingsData settings = exportSettingsControl.GetExportSettings();
            // A value of 100 means no resizing: DoWork skips the resize branch only when
            // ReducedResolution is exactly 100.
            if (settings.ExportSettings.PDFSettings.reduceImageSize)
            {
                reducedResolution = settings.ExportSettings.PDFSettings.reduceImageSizePercentage;
            }
            else
            {
                reducedResolution = 100;
            }
			ExportParameters exportParameters = new ExportParameters();
            exportParameters.JPEGQuality = settings.ExportSettings.PDFSettings.jpegQualityFactor;
            // Recompression is the inverse of the leave-as-original setting.
            exportParameters.JPEGReCompression = !settings.ExportSettings.PDFSettings.jpegLeaveAsOriginal;
            exportParameters.ReducedResolution = reducedResolution;
            exportParameters.Author = settings.ExportSettings.PDFSettings.author;
            exportParameters.Keywords = settings.ExportSettings.PDFSettings.keywords;
            exportParameters.Subject = settings.ExportSettings.PDFSettings.subject;
            exportParameters.Title = settings.ExportSettings.PDFSettings.title;
            exportParameters.PageLayout = settings.ExportSettings.PDFSettings.pageLayout;
            exportParameters.PageMode = settings.ExportSettings.PDFSettings.pageMode;
            this.tsStart = new System.TimeSpan(System.DateTime.Now.Ticks);
            // The parameters object is the worker's only input besides the images list and the
            // shared document.
            this.bgwCreatePDF.RunWorkerAsync(exportParameters);
		}

        private void ProgressChanged(object sender, taldario.Tools.ProgressEventArgs e)
        {
            int percent = 0;

            if (e.CurrentStep >= 0 && e.MaxSteps > 0)
            { 
                percent = (int)(((double)e.CurrentStep / (double)e.MaxSteps) * 100);
            }

            this.tspbStatus.Value = percent;
            this.tsslStatus.Text = e.Description;
        }

		/// <summary>
		/// DoWork catches exceptions inside its main try block itself, so e.Error covers only
		/// exceptions raised before that block. After an error the message is shown and the dialog
		/// stays open.
		/// </summary>
		private void bgwCreatePDF_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if(e.Cancelled)
			{
				this.Close();
				return;
			}
			if(e.Error != null)
			{
				MessageBox.Show(
					this.translator.GetFormattedTranslation(
					"Messages", 
					"Message007", 
					new object[]{e.Error.Message, e.Error.Source, e.Error.GetType().ToString(), e.Error.StackTrace}));	
				return;
			}
            // exported depends on the document's own saved flag, not merely on the worker
            // finishing.
            if (document.isSaved)
            {
                this.exported = true;
            }
			// Example: starting at 10 000 000 ticks and ending at 35 000 000 ticks gives a
			// duration of 2.5 seconds.
			this.tsDuration = new System.TimeSpan(System.DateTime.Now.Ticks).Subtract(tsStart);
			this.Close();
		}

        /// <summary>
        /// Runs on the UI thread for every ReportProgress call; UserState is always a string,
        /// either a translated message from DoWork or a description from Status.
        /// </summary>
        private void bgwCreatePDF_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            this.tspbStatus.Value = e.ProgressPercentage;
            this.tsslStatus.Text = (string)e.UserState;
        }

        /// <summary>
        /// Runs on the worker thread. Each image entry is loaded and optionally resized into a
        /// temporary file, then gets a page sized to the image or to the chosen paper; the image
        /// object is linked to that page, and finally the whole document is saved.
        /// </summary>
        private void bgwCreatePDF_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            ExportParameters exportParameters = (ExportParameters)e.Argument;
            this.bgwCreatePDF.ReportProgress(0, translator.GetFormattedTranslation("taldario.Images2PDF.ExportDialog.Text", "BuildPdf"));
            document.Title = exportParameters.Title;
            document.Author = exportParameters.Author;
            document.Subject = exportParameters.Subject;
            document.Keywords = exportParameters.Keywords;
            // The creator string is the executing assembly's name followed by its version in
            // parentheses.
            document.Creator = Assembly.GetExecutingAssembly().GetName().Name + " (Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + ")";

            document.pageLayout = exportParameters.PageLayout;
            document.pageMode = exportParameters.PageMode;

            document.useAdditionalFlateEncoding = true;
            

            // Checked once before the loop so that a cancel issued during setup skips all image
            // work.
            if (this.bgwCreatePDF.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            
            Document.Page page;
            Document.Image image;

            double pageWidth, pageHeight;

            int myPage, myImage;

            string fileName = "";

            /*
             * images saves which images are used, with their file sizes
             */
            try
            {
                //file sizes
                List<ImageDataObject> images = new List<ImageDataObject>();
                // Maps the lowercased path plus "|" plus frame index, for example "c:\scan.tif|2",
                // to the object number returned by AddPDFObject, so a frame used on several pages
                // is embedded once. Resized entries use a fresh temporary path and therefore never
                // match an earlier key.
                Dictionary<string, int> fileAlreadyAdded = new Dictionary<string, int>(); // fileName+"|"+frameIndex ; index

                for (int i = 0; i < this.images.Count; i++)
                {
                    string tempFileName;
                    int imageFrameIndex = this.images[i].frameIndex;
                    bool usedJpegReCompression = exportParameters.JPEGReCompression;

                    fileName = this.images[i].fileName;

                    bool add = false;
                    bool fileAdded = false;

                    // Size bookkeeping only; this list decides which entries contribute to
                    // imagesFileSize and does not affect the PDF content.
                    ImageDataObject myImageDataObject = new ImageDataObject(fileName.ToLower(), this.images[i].fileSize, this.images[i].frameIndex);

                    // An entry is added when no earlier entry has the same file name, compared
                    // case-insensitively. For a name already present, it is added only if the
                    // inner scan over all kept entries finds one with the same frame index.
                    foreach (ImageDataObject addedImage in images)
                    {
                        if (addedImage.fileName.Equals(fileName, System.StringComparison.CurrentCultureIgnoreCase))
                        {
                            fileAdded = true;

                            foreach (ImageDataObject addedFrame in images)
                            {
                                if (addedFrame.frameIndex.Equals(this.images[i].frameIndex))
                                {
                                    add = true;
                                    break;
                                }
                            }

                            if (add)
                                break;
                        }
                    }

                    if (!fileAdded)
                    {
                        add = true;
                    }

                    if (add) images.Add(myImageDataObject);

                    // Percent is based on entries started, for example i = 3 of 12 gives 25, so
                    // the last entry reports below 100.
                    int percent = (int)(((double)i / (double)this.images.Count) * 100);
                    this.bgwCreatePDF.ReportProgress(percent, translator.GetFormattedTranslation("taldario.Images2PDF.ExportDialog.Text", "AddImage", Path.GetFileName(fileName)));
                    {
                        // A missing file raises FileNotFoundException here, which the handler
                        // below reports using fileName.
                        System.Drawing.Image objImage = System.Drawing.Image.FromFile(fileName);
                        try
                        {
                            // Selects the page frame of a multi-frame image before Width, Height
                            // and resolutions are read.
                            objImage.SelectActiveFrame(FrameDimension.Page, this.images[i].frameIndex);
                            // Converts pixels to millimetres: pixels / dpi gives inches, and 2.54
                            // * 10 gives 25.4 mm per inch. Example: 2480 px at 300 dpi gives 8.267
                            // in, which is 210 mm.
                            pageWidth = (((double)objImage.Width) / objImage.HorizontalResolution) * 2.54 * 10.0;
                            pageHeight = (((double)objImage.Height) / objImage.VerticalResolution) * 2.54 * 10.0;

                            //image size reduction
                            if (exportParameters.ReducedResolution != 100)
                            {
                                tempFileName = Path.GetTempFileName();
                                //calculate size
                                int tempWidth = (int)((exportParameters.ReducedResolution / 100.0) * objImage.Width);
                                int tempHeight = (int)((exportParameters.ReducedResolution / 100.0) * objImage.Height);
                                Size newSize = new System.Drawing.Size(tempWidth, tempHeight);

                                System.Drawing.Size newImageSize;
                                Tools.ResizeImage(objImage, this.images[i].frameIndex, tempFileName, newSize, out newImageSize);

                                // The resized temporary file is read at frame 0; the original
                                // index is restored after the page is built.
                                this.images[i].frameIndex = 0;

                                fileName = tempFileName;
                                // Dividing by the dpi scaled by the same percentage keeps the
                                // physical size: 1240 / (300 * 0.5) = 8.267 in, still 210 mm, so
                                // only the pixel count drops.
                                pageWidth = (((double)newImageSize.Width) / ((double)objImage.HorizontalResolution * exportParameters.ReducedResolution / 100.0)) * 2.54 * 10.0;
                                pageHeight = (((double)newImageSize.Height) / ((double)objImage.VerticalResolution * exportParameters.ReducedResolution / 100.0)) * 2.54 * 10.0;
                                // The resized file is passed to Document.Image with recompression
                                // off, whatever the user's setting.
                                usedJpegReCompression = false;
                            }
                        }
                        finally
                        {
                            // Disposed even when frame selection or resizing throws, releasing the
                            // source file before the page is built from the computed sizes.
                            if (objImage != null)
                                objImage.Dispose();
                        }

                        // Fitted pages take the image's own size; a rotation of 90 or 270 swaps
                        // width and height so the page matches the turned image.
                        if (this.images[i].paperSize == PaperSize.Fitted)
                        {
                            if(this.images[i].rotation == 0 || this.images[i].rotation == 180)
                                page = new Document.Page(pageWidth, pageHeight, this.images[i].backgroundColor);
                            else
                                page = new Document.Page(pageHeight, pageWidth, this.images[i].backgroundColor);
                        }
                        else
                        {
                            page = new Document.Page(
                                Paper.Width(this.images[i].paperSize, this.images[i].paperOrientation),
                                Paper.Height(this.images[i].paperSize, this.images[i].paperOrientation), this.images[i].backgroundColor);
                        }

                        // The returned object number is what AddImageToPage uses to link the image
                        // to this page.
                        myPage = this.document.AddPDFObject(page);

                        if (!fileAlreadyAdded.ContainsKey(fileName.ToLower() + "|" + this.images[i].frameIndex.ToString()))
                        {
                            image = new Document.Image(fileName, this.images[i].frameIndex, usedJpegReCompression, exportParameters.JPEGQuality, this.images[i].rotation);
                            myImage = this.document.AddPDFObject(image);
                            fileAlreadyAdded.Add(fileName.ToLower() + "|" + this.images[i].frameIndex.ToString(), myImage);
                        }
                        else
                        {
                            myImage = fileAlreadyAdded[fileName.ToLower() + "|" + this.images[i].frameIndex.ToString()];
                        }

                        if (this.images[i].paperSize == PaperSize.Fitted)
                        {
                            if(this.images[i].rotation == 0 || this.images[i].rotation == 180)
                                this.document.AddImageToPage(myImage, myPage, 0, 0, pageWidth, pageHeight, this.images[i].cutLines, this.images[i].rotation);
                            else
                                this.document.AddImageToPage(myImage, myPage, 0, 0, pageHeight, pageWidth, this.images[i].cutLines, this.images[i].rotation);
                        }
                        else
                        {
                            double x, y, nWidth, nHeight;
                            // Borders stay at zero unless the entry enables them.
                            Borders b = new Borders(0.0f, 0.0f, 0.0f, 0.0f);
                            if (this.images[i].useBorders) b = this.images[i].borders;

                            // The image's dimensions are swapped for 90 or 270 rotation before
                            // AdjustObjectBox computes the placement box on the paper.
                            if (this.images[i].rotation == 0 || this.images[i].rotation == 180)
                                DrawingTools.AdjustObjectBox(pageWidth, pageHeight, Paper.Width(this.images[i].paperSize, this.images[i].paperOrientation), Paper.Height(this.images[i].paperSize, this.images[i].paperOrientation), out x, out y, out nWidth, out nHeight, b);
                            else
                                DrawingTools.AdjustObjectBox(pageHeight, pageWidth, Paper.Width(this.images[i].paperSize, this.images[i].paperOrientation), Paper.Height(this.images[i].paperSize, this.images[i].paperOrientation), out x, out y, out nWidth, out nHeight, b);

                            this.document.AddImageToPage(myImage, myPage, x, y, nWidth, nHeight, this.images[i].cutLines, this.images[i].rotation);
                        }
                        // Restores the caller's frame index, which the resize branch set to 0.
                        this.images[i].frameIndex = imageFrameIndex;

                        // Checked once per entry; on cancel the document is never saved and
                        // tempFilename keeps its previous value.
                        if (this.bgwCreatePDF.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }

                // While Save runs, the document's progress events arrive through Status.
                this.tempFilename = Path.GetTempFileName();
                this.pdfFileSize = document.Save(this.tempFilename);
                this.imagesFileSize = 0;
                foreach (ImageDataObject imageDataObject in images)
                {
                    this.imagesFileSize += imageDataObject.fileSize;
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show(translator.GetFormattedTranslation("Messages", "Message019", fileName), Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
			catch(System.Exception exception)
			{
                MessageBox.Show(
					translator.GetFormattedTranslation(
					"Messages", 
					"Message001", 
					new object[]{exception.Message, exception.GetType().ToString(), exception.StackTrace, exception.Source}),
					Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
        }

        /// <summary>
        /// Besides storing the translator, it overwrites the static Document.Messages strings,
        /// which therefore apply to every Document in the process. A null argument leaves
        /// everything unchanged.
        /// </summary>
        public void Translate(ITranslator translator)
        {
            if (translator != null)
            {
                this.translator = translator;
                translator.Translate(this);

                exportSettingsControl.Translate(translator);

                string pdfText = "taldario.Images2PDF.Pdf.Text";

                Document.Messages.Cancelled = translator.GetFormattedTranslation(pdfText, "Cancelled");
                Document.Messages.CatalogObject = translator.GetFormattedTranslation(pdfText, "CatalogObject");
                Document.Messages.ContentStreamObject = translator.GetFormattedTranslation(pdfText, "ContentStreamObject");
                Document.Messages.DictionaryObject = translator.GetFormattedTranslation(pdfText, "DictionaryObject");
                Document.Messages.EOF = translator.GetFormattedTranslation(pdfText, "EOF");
                Document.Messages.FileObject = translator.GetFormattedTranslation(pdfText, "FileObject");
                Document.Messages.ImageObject = translator.GetFormattedTranslation(pdfText, "ImageObject");
                Document.Messages.InfoObject = translator.GetFormattedTranslation(pdfText, "InfoObject");
                Document.Messages.Initialization = translator.GetFormattedTranslation(pdfText, "Initialization");
                Document.Messages.PageContentLink = translator.GetFormattedTranslation(pdfText, "PageContentLink");
                Document.Messages.PageImageLink = translator.GetFormattedTranslation(pdfText, "PageImageLink");
                Document.Messages.PageObject = translator.GetFormattedTranslation(pdfText, "PageObject");
                Document.Messages.PagesObject = translator.GetFormattedTranslation(pdfText, "PagesObject");
                Document.Messages.Ready = translator.GetFormattedTranslation(pdfText, "Ready");
                Document.Messages.StartXref = translator.GetFormattedTranslation(pdfText, "StartXref");
                Document.Messages.Trailer = translator.GetFormattedTranslation(pdfText, "Trailer");
                Document.Messages.Write = translator.GetTranslation(pdfText, "Write");
                Document.Messages.WriteEOF = translator.GetFormattedTranslation(pdfText, "WriteEOF");
                Document.Messages.WriteHeader = translator.GetFormattedTranslation(pdfText, "WriteHeader");
                Document.Messages.WriteStartXref = translator.GetFormattedTranslation(pdfText, "WriteStartXref");
                Document.Messages.WriteTrailer = translator.GetFormattedTranslation(pdfText, "WriteTrailer");
                Document.Messages.WriteXrefTable = translator.GetFormattedTranslation(pdfText, "WriteXrefTable");
                Document.Messages.XrefTable = translator.GetFormattedTranslation(pdfText, "XrefTable");
            }
        }

        /// <summary>
        /// Raised by the document on the worker thread; ReportProgress hands the values to
        /// bgwCreatePDF_ProgressChanged on the UI thread. Example: step 3 of 4 reports 75; MaxSteps
        /// of 0 reports 0 instead of dividing by zero.
        /// </summary>
        private void Status(object sender, taldario.Tools.ProgressEventArgs e)
        {
            int percent;
            if(e.MaxSteps > 0)
            {
                percent = (int)(((double)e.CurrentStep / (double)e.MaxSteps) * 100);
            }
            else
            {
                percent = 0;
            }

            bgwCreatePDF.ReportProgress(percent, e.Description);
        }

        /// <summary>
        /// Returns the settings as currently edited in the control, not the object passed to the
        /// constructor.
        /// </summary>
        public Images2PDFSettingsData GetExportSettings()
        {
            return this.exportSettingsControl.GetExportSettings();
        }

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The export button, progress bar and status label start disabled or hidden until a file
        /// is chosen or an export begins. WorkerReportsProgress and WorkerSupportsCancellation must
        /// stay true, because ReportProgress and CancelAsync are called on this worker.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbFileName = new System.Windows.Forms.GroupBox();
            this.btnFilename = new System.Windows.Forms.Button();
            this.txtFilename = new System.Windows.Forms.TextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tspbStatus = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.bgwCreatePDF = new System.ComponentModel.BackgroundWorker();
            this.exportSettingsControl = new ExportSettingsControl();
            this.gbFileName.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbFileName
            // 
            this.gbFileName.Controls.Add(this.btnFilename);
            this.gbFileName.Controls.Add(this.txtFilename);
            this.gbFileName.Location = new System.Drawing.Point(12, 321);
            this.gbFileName.Name = "gbFileName";
            this.gbFileName.Size = new System.Drawing.Size(537, 54);
            this.gbFileName.TabIndex = 1;
            this.gbFileName.TabStop = false;
            this.gbFileName.Text = "Filename";
            // 
            // btnFilename
            // 
            this.btnFilename.Location = new System.Drawing.Point(491, 20);
            this.btnFilename.Name = "btnFilename";
            this.btnFilename.Size = new System.Drawing.Size(41, 20);
            this.btnFilename.TabIndex = 1;
            this.btnFilename.Text = "....";
            this.btnFilename.UseVisualStyleBackColor = true;
            this.btnFilename.Click += new System.EventHandler(this.btnFilename_Click);
            // 
            // txtFilename
            // 
            this.txtFilename.Location = new System.Drawing.Point(18, 20);
            this.txtFilename.Name = "txtFilename";
            this.txtFilename.ReadOnly = true;
            this.txtFilename.Size = new System.Drawing.Size(460, 20);
            this.txtFilename.TabIndex = 0;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslStatus,
            this.tspbStatus,
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 420);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(567, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsslStatus
            // 
            this.tsslStatus.AutoSize = false;
            this.tsslStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsslStatus.Name = "tsslStatus";
            this.tsslStatus.Size = new System.Drawing.Size(250, 17);
            this.tsslStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsslStatus.Visible = false;
            // 
            // tspbStatus
            // 
            this.tspbStatus.Name = "tspbStatus";
            this.tspbStatus.Size = new System.Drawing.Size(200, 16);
            this.tspbStatus.Visible = false;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(444, 381);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(105, 36);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnExport
            // 
            this.btnExport.Enabled = false;
            this.btnExport.Location = new System.Drawing.Point(318, 381);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(105, 36);
            this.btnExport.TabIndex = 4;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // bgwCreatePDF
            // 
            this.bgwCreatePDF.WorkerReportsProgress = true;
            this.bgwCreatePDF.WorkerSupportsCancellation = true;
            this.bgwCreatePDF.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwCreatePDF_DoWork);
            this.bgwCreatePDF.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwCreatePDF_ProgressChanged);
            this.bgwCreatePDF.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwCreatePDF_RunWorkerCompleted);
            // 
            // exportSettingsControl
            // 
            this.exportSettingsControl.Location = new System.Drawing.Point(12, 12);
            this.exportSettingsControl.Name = "exportSettingsControl";
            this.exportSettingsControl.Size = new System.Drawing.Size(543, 303);
            this.exportSettingsControl.TabIndex = 5;
            // 
            // ExportDialog
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(567, 442);
            this.Controls.Add(this.exportSettingsControl);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.gbFileName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportDialog";
            this.Text = "Export";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportDialog_FormClosing);
            this.gbFileName.ResumeLayout(false);
            this.gbFileName.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Carries the settings to the worker as the RunWorkerAsync argument; btnExport_Click sets
    /// every property, so the field initializers only matter for other callers.
    /// </summary>
    public class ExportParameters
    {
        int jpegQuality = 75;
        private bool jpegReCompression;
        int reducedResolution = 50;
        string author = "";
        string keywords = "";
        string subject = "";
        string title = "";
        PageMode pageMode;
        PageLayout pageLayout;
        
        public bool JPEGReCompression { get { return jpegReCompression; } set { jpegReCompression = value; } }
        public int JPEGQuality { get { return jpegQuality; } set { jpegQuality = value; } }
        public int ReducedResolution { get { return reducedResolution; } set { reducedResolution = value; } }
        public string Author { get { return author; } set { author = value; } }
        public string Keywords { get { return keywords; } set { keywords = value; } }
        public string Subject { get { return subject; } set { subject = value; } }
        public string Title { get { return title; } set { title = value; } }
        public PageMode PageMode { get { return pageMode; } set { pageMode = value; } }
        public PageLayout PageLayout { get { return pageLayout; } set { pageLayout = value; } }
    }

    /// <summary>
    /// Per-entry record for the size total; DoWork stores the file name lowercased and compares it
    /// case-insensitively.
    /// </summary>
    class ImageDataObject
    {
        public string fileName = "";
        public long fileSize;
        public int frameIndex;

        public ImageDataObject(string fileName, long fileSize, int frameIndex)
        {
            this.fileName = fileName;
            this.fileSize = fileSize;
            this.frameIndex = frameIndex;
        }
    }
}
