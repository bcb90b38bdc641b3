/*
 * Edits the PDF part of a settings object. SetExportSettings copies its fields into the boxes,
 * lists and check boxes, and GetExportSettings writes the controls back into that same
 * PDFSettingsData and returns the held object. GetExportSettings must follow SetExportSettings, as
 * it works through the object stored there. The combo boxes hold the enum values themselves, so
 * SelectedItem casts straight back to PageLayout and PageMode.
 */
using System.Windows.Forms;
using taldario.DynamicTranslator;

namespace taldario.Images2PDF
{
    public class ExportSettingsControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set by SetExportSettings; GetExportSettings changes this very object, not a copy.
        /// </summary>
        private Images2PDFSettingsData images2PDFSettingsData;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label lblAuthor;
        private System.Windows.Forms.TextBox txtAuthor;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.Label lblKeywords;
        private System.Windows.Forms.TextBox txtKeywords;
        private System.Windows.Forms.Label lblPageLayout;
        private System.Windows.Forms.ComboBox cbPageLayout;
        private System.Windows.Forms.Label lblPageMode;
        private System.Windows.Forms.ComboBox cbPageMode;
        private System.Windows.Forms.CheckBox chkReduceImageSize;
        private System.Windows.Forms.NumericUpDown nudReduceImageSizePercentage;
        private System.Windows.Forms.CheckBox chkJpegLeaveAsOriginal;
        private System.Windows.Forms.Label lblJpegQuality;
        private System.Windows.Forms.NumericUpDown nudJpegQuality;

        public ExportSettingsControl()
        {
            InitializeComponent();
        }

        public void SetExportSettings(Images2PDFSettingsData images2PDFSettingsData)
        {
            this.images2PDFSettingsData = images2PDFSettingsData;
            Images2PDFSettingsData.PDFSettingsData pdfSettings = images2PDFSettingsData.ExportSettings.PDFSettings;
            this.txtTitle.Text = pdfSettings.title;
            this.txtAuthor.Text = pdfSettings.author;
            this.txtSubject.Text = pdfSettings.subject;
            this.txtKeywords.Text = pdfSettings.keywords;
            // The lists contain the boxed enum values, so assigning the enum selects the matching
            // item.
            this.cbPageLayout.SelectedItem = pdfSettings.pageLayout;
            this.cbPageMode.SelectedItem = pdfSettings.pageMode;
            this.chkReduceImageSize.Checked = pdfSettings.reduceImageSize;
            // Value outside Minimum..Maximum throws; this box allows 1 to 100 (100 is the
            // NumericUpDown default maximum) and the jpeg quality box 0 to 100, which the defaults
            // 50 and 75 fit.
            this.nudReduceImageSizePercentage.Value = pdfSettings.reduceImageSizePercentage;
            this.chkJpegLeaveAsOriginal.Checked = pdfSettings.jpegLeaveAsOriginal;
            this.nudJpegQuality.Value = pdfSettings.jpegQualityFactor;
        }

        public Images2PDFSettingsData GetExportSettings()
        {
            Images2PDFSettingsData.PDFSettingsData pdfSettings = this.images2PDFSettingsData.ExportSettings.PDFSettings;
            pdfSettings.title = this.txtTitle.Text;
            pdfSettings.author = this.txtAuthor.Text;
            pdfSettings.subject = this.txtSubject.Text;
            pdfSettings.keywords = this.txtKeywords.Text;
            // Each list must have a selection, which SetExportSettings provides; the cast cannot
            // handle a null SelectedItem.
            pdfSettings.pageLayout = (PageLayout)this.cbPageLayout.SelectedItem;
            pdfSettings.pageMode = (PageMode)this.cbPageMode.SelectedItem;
            pdfSettings.reduceImageSize = this.chkReduceImageSize.Checked;
            // With no decimal places set, Value holds whole numbers, so the cast loses nothing.
            pdfSettings.reduceImageSizePercentage = (int)this.nudReduceImageSizePercentage.Value;
            pdfSettings.jpegLeaveAsOriginal = this.chkJpegLeaveAsOriginal.Checked;
            pdfSettings.jpegQualityFactor = (int)this.nudJpegQuality.Value;
            return this.images2PDFSettingsData;
        }

        public void Translate(ITranslator translator)
        {
            // The translator uses this control's full type name as the section and matches child
            // controls by Name.
            translator.Translate(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lblAuthor = new System.Windows.Forms.Label();
            this.txtAuthor = new System.Windows.Forms.TextBox();
            this.lblSubject = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.lblKeywords = new System.Windows.Forms.Label();
            this.txtKeywords = new System.Windows.Forms.TextBox();
            this.lblPageLayout = new System.Windows.Forms.Label();
            this.cbPageLayout = new System.Windows.Forms.ComboBox();
            this.lblPageMode = new System.Windows.Forms.Label();
            this.cbPageMode = new System.Windows.Forms.ComboBox();
            this.chkReduceImageSize = new System.Windows.Forms.CheckBox();
            this.nudReduceImageSizePercentage = new System.Windows.Forms.NumericUpDown();
            this.chkJpegLeaveAsOriginal = new System.Windows.Forms.CheckBox();
            this.lblJpegQuality = new System.Windows.Forms.Label();
            this.nudJpegQuality = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudReduceImageSizePercentage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudJpegQuality)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(3, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(30, 13);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Title";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(130, 6);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(410, 20);
            this.txtTitle.TabIndex = 1;
            // 
            // lblAuthor
            // 
            this.lblAuthor.AutoSize = true;
            this.lblAuthor.Location = new System.Drawing.Point(3, 35);
            this.lblAuthor.Name = "lblAuthor";
            this.lblAuthor.Size = new System.Drawing.Size(38, 13);
            this.lblAuthor.TabIndex = 2;
            this.lblAuthor.Text = "Author";
            // 
            // txtAuthor
            // 
            this.txtAuthor.Location = new System.Drawing.Point(130, 32);
            this.txtAuthor.Name = "txtAuthor";
            this.txtAuthor.Size = new System.Drawing.Size(410, 20);
            this.txtAuthor.TabIndex = 3;
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new System.Drawing.Point(3, 61);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(43, 13);
            this.lblSubject.TabIndex = 4;
            this.lblSubject.Text = "Subject";
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new System.Drawing.Point(130, 58);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(410, 20);
            this.txtSubject.TabIndex = 5;
            // 
            // lblKeywords
            // 
            this.lblKeywords.AutoSize = true;
            this.lblKeywords.Location = new System.Drawing.Point(3, 87);
            this.lblKeywords.Name = "lblKeywords";
            this.lblKeywords.Size = new System.Drawing.Size(53, 13);
            this.lblKeywords.TabIndex = 6;
            this.lblKeywords.Text = "Keywords";
            // 
            // txtKeywords
            // 
            this.txtKeywords.Location = new System.Drawing.Point(130, 84);
            this.txtKeywords.Name = "txtKeywords";
            this.txtKeywords.Size = new System.Drawing.Size(410, 20);
            this.txtKeywords.TabIndex = 7;
            // 
            // lblPageLayout
            // 
            this.lblPageLayout.AutoSize = true;
            this.lblPageLayout.Location = new System.Drawing.Point(3, 113);
            this.lblPageLayout.Name = "lblPageLayout";
            this.lblPageLayout.Size = new System.Drawing.Size(66, 13);
            this.lblPageLayout.TabIndex = 8;
            this.lblPageLayout.Text = "Page layout";
            // 
            // cbPageLayout
            // 
            this.cbPageLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPageLayout.Items.AddRange(new object[] {
            PageLayout.SinglePage,
            PageLayout.OneColumn,
            PageLayout.TwoColumnLeft,
            PageLayout.TwoColumnRight});
            this.cbPageLayout.Location = new System.Drawing.Point(130, 110);
            this.cbPageLayout.Name = "cbPageLayout";
            this.cbPageLayout.Size = new System.Drawing.Size(200, 21);
            this.cbPageLayout.TabIndex = 9;
            // 
            // lblPageMode
            // 
            this.lblPageMode.AutoSize = true;
            this.lblPageMode.Location = new System.Drawing.Point(3, 140);
            this.lblPageMode.Name = "lblPageMode";
            this.lblPageMode.Size = new System.Drawing.Size(63, 13);
            this.lblPageMode.TabIndex = 10;
            this.lblPageMode.Text = "Page mode";
            // 
            // cbPageMode
            // 
            this.cbPageMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPageMode.Items.AddRange(new object[] {
            PageMode.UseNone,
            PageMode.UseOutlines,
            PageMode.UseThumbs,
            PageMode.FullScreen});
            this.cbPageMode.Location = new System.Drawing.Point(130, 137);
            this.cbPageMode.Name = "cbPageMode";
            this.cbPageMode.Size = new System.Drawing.Size(200, 21);
            this.cbPageMode.TabIndex = 11;
            // 
            // chkReduceImageSize
            // 
            this.chkReduceImageSize.AutoSize = true;
            this.chkReduceImageSize.Location = new System.Drawing.Point(6, 172);
            this.chkReduceImageSize.Name = "chkReduceImageSize";
            this.chkReduceImageSize.Size = new System.Drawing.Size(150, 17);
            this.chkReduceImageSize.TabIndex = 12;
            this.chkReduceImageSize.Text = "Reduce image size (%)";
            this.chkReduceImageSize.UseVisualStyleBackColor = true;
            // 
            // nudReduceImageSizePercentage
            // 
            this.nudReduceImageSizePercentage.Location = new System.Drawing.Point(200, 171);
            this.nudReduceImageSizePercentage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudReduceImageSizePercentage.Name = "nudReduceImageSizePercentage";
            this.nudReduceImageSizePercentage.Size = new System.Drawing.Size(60, 20);
            this.nudReduceImageSizePercentage.TabIndex = 13;
            // 
            // chkJpegLeaveAsOriginal
            // 
            this.chkJpegLeaveAsOriginal.AutoSize = true;
            this.chkJpegLeaveAsOriginal.Location = new System.Drawing.Point(6, 198);
            this.chkJpegLeaveAsOriginal.Name = "chkJpegLeaveAsOriginal";
            this.chkJpegLeaveAsOriginal.Size = new System.Drawing.Size(190, 17);
            this.chkJpegLeaveAsOriginal.TabIndex = 14;
            this.chkJpegLeaveAsOriginal.Text = "Leave JPEG images as original";
            this.chkJpegLeaveAsOriginal.UseVisualStyleBackColor = true;
            // 
            // lblJpegQuality
            // 
            this.lblJpegQuality.AutoSize = true;
            this.lblJpegQuality.Location = new System.Drawing.Point(3, 227);
            this.lblJpegQuality.Name = "lblJpegQuality";
            this.lblJpegQuality.Size = new System.Drawing.Size(67, 13);
            this.lblJpegQuality.TabIndex = 15;
            this.lblJpegQuality.Text = "JPEG quality";
            // 
            // nudJpegQuality
            // 
            this.nudJpegQuality.Location = new System.Drawing.Point(130, 224);
            this.nudJpegQuality.Name = "nudJpegQuality";
            this.nudJpegQuality.Size = new System.Drawing.Size(60, 20);
            this.nudJpegQuality.TabIndex = 16;
            // 
            // ExportSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.lblAuthor);
            this.Controls.Add(this.txtAuthor);
            this.Controls.Add(this.lblSubject);
            this.Controls.Add(this.txtSubject);
            this.Controls.Add(this.lblKeywords);
            this.Controls.Add(this.txtKeywords);
            this.Controls.Add(this.lblPageLayout);
            this.Controls.Add(this.cbPageLayout);
            this.Controls.Add(this.lblPageMode);
            this.Controls.Add(this.cbPageMode);
            this.Controls.Add(this.chkReduceImageSize);
            this.Controls.Add(this.nudReduceImageSizePercentage);
            this.Controls.Add(this.chkJpegLeaveAsOriginal);
            this.Controls.Add(this.lblJpegQuality);
            this.Controls.Add(this.nudJpegQuality);
            this.Name = "ExportSettingsControl";
            this.Size = new System.Drawing.Size(543, 303);
            ((System.ComponentModel.ISupportInitialize)(this.nudReduceImageSizePercentage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudJpegQuality)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
