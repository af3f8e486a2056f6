using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using SolidFramework.Forms;
using Xunit;

namespace BelsaTra.Tests
{
    [Collection("UI")]
    public class PageTests
    {
        public PageTests()
        {
            Directory.CreateDirectory(UI.Temp);
        }

        // Job 8: Insert PDF at the selected page and Insert Image at the end; Convert then holds every page's text.
        [Fact]
        public void InsertPdfAndImageAddPagesThatConvertIncludes()
        {
            string pdf = Samples.Pdf("insert-main.pdf", "Alpha first", "Beta second");
            string other = Samples.Pdf("insert-other.pdf", "Gamma inserted");
            string image = Samples.Image("insert-scan.png", "DELTA SCANNED");
            string docx = Path.Combine(UI.Temp, "insert-main.docx");
            using (var ui = new UI(pdf))
            {
                var viewer = ui.Field<PdfViewer>("pdfViewer1");
                ui.Do(() => viewer.Thumbnails.Items[1].Selected = true);
                ui.Click("ToolStripInsertPDF");
                UI.Answer<SolidOpenFileDialog>("textBoxFileName", other);
                ui.Idle();
                ui.Do(() => viewer.Thumbnails.SelectedItems.Clear());
                ui.Click("ToolStripButtonInsertImage");
                UI.Answer<SolidOpenFileDialog>("textBoxFileName", image);
                ui.Idle();
                Assert.Equal(4, ui.Get(() => viewer.Thumbnails.Items.Count));
                ui.Click("ToolStripConvertButton");
                UI.Answer<SolidSaveFileDialog>("textBoxFileName", docx);
                UI.Assert(() => File.Exists(docx), "no .docx was written");
                ui.Idle();
            }
            string text;
            using (var document = WordprocessingDocument.Open(docx, false))
            {
                text = document.MainDocumentPart.Document.Body.InnerText;
            }
            int[] at = new[] { "Alpha", "Gamma", "Beta", "DELTA" }.Select(word => text.IndexOf(word)).ToArray();
            Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), text);
        }
    }
}
