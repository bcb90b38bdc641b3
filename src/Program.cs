/*
 * Starts the application: each command-line file is opened only to count its page frames, and each
 * frame becomes one Image entry carrying the file's size. The list goes to an export dialog
 * translated from English.lng beside the executable. When the dialog's exported flag is set, the
 * file at tempFilename replaces the one at exportFilename.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using taldario.DynamicTranslator;

namespace taldario.Images2PDF
{
    static class Program
    {
        // the start: the image files named on the command line, one entry a frame, go to the export dialog
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            List<Image> images = new List<Image>();
            foreach (string fileName in args)
            {
                int frames;
                // FromFile keeps the file open until disposal, so the using releases it right
                // after counting.
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(fileName))
                {
                    frames = image.GetFrameCount(FrameDimension.Page);
                }
                for (int i = 0; i < frames; i++)
                {
                    images.Add(new Image(fileName, i, new FileInfo(fileName).Length));
                }
            }
            ExportDialog exportDialog = new ExportDialog(new Images2PDFSettingsData());
            exportDialog.images = images;
            exportDialog.Translate(new Translator(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "English.lng")));
            exportDialog.ShowDialog();
            if (exportDialog.exported)
            {
                // File.Delete does nothing when the file is absent, and clearing the target first
                // lets File.Move succeed.
                File.Delete(exportDialog.exportFilename);
                File.Move(exportDialog.tempFilename, exportDialog.exportFilename);
            }
        }
    }
}
