/*
 * Opens the export dialog on given settings and images, reaches its private controls by
 * reflection, and clicks buttons from the Shown event because ShowDialog blocks until the dialog
 * closes; the checks then read the exported temporary file, the returned settings or the
 * translated texts. The assembly attribute makes xUnit run these tests one at a time, so only one
 * modal dialog is open at once.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using taldario.DynamicTranslator;
using taldario.Tools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace taldario.Images2PDF.Tests
{
    public class ExportDialogTests
    {
        public static T Field<T>(object owner, string name)
        {
            // The name must be a non-public instance field of the owner's runtime type; otherwise
            // GetField returns null and calling GetValue on it throws.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void ExportWritesOnePageAnEntryWithTheSettings()
        {
            Images2PDFSettingsData settings = new Images2PDFSettingsData();
            settings.ExportSettings.PDFSettings.title = "T(1)";
            settings.ExportSettings.PDFSettings.pageLayout = PageLayout.TwoColumnLeft;
            settings.ExportSettings.PDFSettings.reduceImageSize = true;
            ExportDialog dialog = new ExportDialog(settings);
            dialog.Translate(new Translator("English.lng"));
            Image photo = new Image("photo.jpg", 0, new FileInfo("photo.jpg").Length);
            photo.paperSize = PaperSize.A4;
            photo.rotation = 90;
            photo.useBorders = true;
            photo.borders = new Borders(10, 20, 10, 20);
            dialog.images = new List<Image> { photo, new Image("pages.tif", 0, 786), new Image("pages.tif", 1, 786) };
            Button export = Field<Button>(dialog, "btnExport");
            // The test relies on the dialog closing itself once the export is done, since only
            // then does ShowDialog return.
            dialog.Shown += delegate { export.Enabled = true; export.PerformClick(); };
            dialog.ShowDialog();

            Assert.True(dialog.exported);
            string pdf = File.ReadAllText(dialog.tempFilename, Encoding.GetEncoding(28591));
            // Three images, two of them frames 0 and 1 of one TIFF, must give three pages, and the
            // A4 photo page gets 595.276 × 841.89 points.
            Assert.Contains("/Count 3 ", pdf);
            Assert.Contains("/MediaBox [0 0 595.276 841.89]", pdf);
            // 80 / 100 inch × 72 = 57.6 and 30 / 100 inch × 72 = 21.6.
            Assert.Contains("/MediaBox [0 0 57.6 21.6]", pdf); // the TIFF's second page, 80 x 30 pixels at 100 dpi: halved pixels keep the page size
            // The title set as "T(1)" is written as a hex string rather than a literal one.
            Assert.Contains("/Title <FEFF0054002800310029>", pdf);
            Assert.Contains("/PageLayout /TwoColumnLeft", pdf);
            Assert.Contains("/Width 100 /Height 50", pdf);
        }

        [Fact]
        public void CancelClosesTheIdleDialogWithoutExporting()
        {
            ExportDialog dialog = new ExportDialog(new Images2PDFSettingsData());
            // With no export running, Cancel must close the dialog with DialogResult.Cancel and
            // leave exported false.
            dialog.Shown += delegate { Field<Button>(dialog, "btnCancel").PerformClick(); };
            Assert.Equal(DialogResult.Cancel, dialog.ShowDialog());
            Assert.False(dialog.exported);
        }

        [Fact]
        public void EditsComeBackFromTheDialogAndTheGivenSettingsStayUnchanged()
        {
            Images2PDFSettingsData given = new Images2PDFSettingsData();
            // The dialog is never shown; the edits go straight into the settings control's private
            // fields.
            ExportDialog dialog = new ExportDialog(given);
            ExportSettingsControl control = Field<ExportSettingsControl>(dialog, "exportSettingsControl");
            Field<TextBox>(control, "txtTitle").Text = "Edited";
            Field<ComboBox>(control, "cbPageLayout").SelectedItem = PageLayout.OneColumn;
            Field<CheckBox>(control, "chkReduceImageSize").Checked = true;

            // GetExportSettings reads the edited controls back, while the object given to the
            // constructor keeps its defaults, an empty title, SinglePage and no size reduction, so
            // the edits do not reach it.
            Images2PDFSettingsData.PDFSettingsData edited = dialog.GetExportSettings().ExportSettings.PDFSettings;
            Assert.Equal("Edited", edited.title);
            Assert.Equal(PageLayout.OneColumn, edited.pageLayout);
            Assert.True(edited.reduceImageSize);
            Assert.Equal("", given.ExportSettings.PDFSettings.title);
            Assert.Equal(PageLayout.SinglePage, given.ExportSettings.PDFSettings.pageLayout);
            Assert.False(given.ExportSettings.PDFSettings.reduceImageSize);
        }

        [Fact]
        public void TranslatorGivesTheShippedTexts()
        {
            Translator translator = new Translator("English.lng");
            ExportDialog dialog = new ExportDialog(new Images2PDFSettingsData());
            GroupBox fileName = Field<GroupBox>(dialog, "gbFileName");
            Label title = Field<Label>(Field<ExportSettingsControl>(dialog, "exportSettingsControl"), "lblTitle");
            // Blanking the texts first means the asserted values can only come from the language
            // file.
            dialog.Text = fileName.Text = title.Text = "";
            // The label checked below sits inside the settings control, so the translation must
            // reach nested controls too.
            dialog.Translate(translator);

            Assert.Equal("Export", dialog.Text);
            Assert.Equal("File name", fileName.Text);
            Assert.Equal("Title", title.Text);
            Assert.Equal("Writing the {0}...", Document.Messages.Write);
            // A key missing from the section comes back unchanged as the text.
            Assert.Equal("NoSuchKey", translator.GetTranslation("Messages", "NoSuchKey"));
            Assert.Equal("The file a.jpg was not found.", translator.GetFormattedTranslation("Messages", "Message019", "a.jpg"));
            // The file's \n sequences become real line breaks when it is loaded, so the message
            // shows a blank line before the first argument.
            Assert.StartsWith("The PDF could not be created.\n\n1\n", translator.GetFormattedTranslation("Messages", "Message001", 1, 2, 3, 4));
        }
    }
}
