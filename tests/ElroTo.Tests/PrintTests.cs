// The print window's preview and printing through the CUPS queue PDF (cups-pdf), whose jobs land
// as PDF files in ~/PDF.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElroTo.Class;
using ElroTo.Controls;
using Xunit;
using static ElroTo.Tests.StartTests;

namespace ElroTo.Tests
{
    /// <summary>
    /// Each test fills its own T4V1 device, registered by FolderDb. Finished print jobs are counted
    /// as the new PDF files in PdfFolder.
    /// </summary>
    public class PrintTests : IDisposable
    {
        readonly Device device = new Device("T4V1");
        /// <summary>
        /// The cups-pdf output folder under the user's HOME.
        /// </summary>
        static readonly string PdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

        public PrintTests()
        {
            obnovikAppDef.mUSBList.Clear();
            obnovikAppDef.mUSBList.Add(new obnovikUSB { mUSBMode = "T4V1", mUSBPath = device.FolderDb, mDriver = "/" });
        }

        public void Dispose()
        {
            obnovikAppDef.mUSBList.Clear();
            device.Dispose();
        }

        /// <summary>
        /// Fills the fresh device, then opens and closes a main window only to take row 0's Books.
        /// Row 0 is the notebook just filled, because the device starts empty.
        /// </summary>
        Books Book(string title, int pages)
        {
            Device.Script("fill", device.FolderDb, title, pages.ToString());
            obnovikMainForm main = new obnovikMainForm();
            main.Show();
            Books book = ((obnovikWidgetListItem[])Field(main, "obnovikListItem"))[0].getBooks();
            Close(main);
            return book;
        }

        static string[] Pdfs()
        {
            // Returns an empty array while the folder does not yet exist, so a count taken before
            // the first job is 0.
            return Directory.Exists(PdfFolder) ? Directory.GetFiles(PdfFolder, "*.pdf") : new string[0];
        }

        static int Pages(string pdf)
        {
            Process p = Process.Start(new ProcessStartInfo("pdfinfo", "\"" + pdf + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string info = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            // Takes the "Pages:" line of pdfinfo's output; Substring(6) skips that six-character
            // label before the number is parsed.
            return int.Parse(info.Split('\n').First(l => l.StartsWith("Pages:")).Substring(6).Trim());
        }

        [Fact]
        public void PreviewFollowsArrowsPageBoxAndRange()
        {
            obnovikPrint print = new obnovikPrint(Book("会议记录本", 5), 0);
            print.Show();
            // The current page, page 1 of a sample notebook, holds a red stroke.
            Bitmap preview = (Bitmap)((PictureBox)Field(print, "picImage")).Image;
            // Scans every pixel of the preview for the exact stroke colour.
            Assert.Contains(Enumerable.Range(0, preview.Width * preview.Height), i => preview.GetPixel(i % preview.Width, i / preview.Width).ToArgb() == Color.FromArgb(192, 57, 43).ToArgb());

            // Switches the window to range mode; setting textInput then parses "1,3-5" into 1, 3,
            // 4, 5, and the total shows as "/4".
            Call(print, "obnovikWidgetRadioButton3_argClick");
            ((TextBox)Field(print, "textInput")).Text = "1,3-5";
            Assert.Equal(new[] { 1, 3, 4, 5 }, Field(print, "mPrintPageNumber"));
            Assert.Equal("/4", ((Label)Field(print, "lalAllPageNumber")).Text);
            // One step right moves to the second of the four listed pages, shown as "2".
            Call(print, "picBtnRight_Click", print, EventArgs.Empty);
            Assert.Equal("2", ((TextBox)Field(print, "txtPageNumber")).Text);
            ((TextBox)Field(print, "txtPageNumber")).Text = "4";
            // The page box counts from 1 and mPageNumber counts from 0, so typing "4" gives 3.
            Assert.Equal(3, Field(print, "mPageNumber"));
            // Empty text clears the preview and the page list without a message.
            ((TextBox)Field(print, "textInput")).Text = "";
            Assert.Null(((PictureBox)Field(print, "picImage")).Image);
            // The page list becomes an empty array, not null.
            Assert.Empty((int[])Field(print, "mPrintPageNumber"));
            print.Dispose();
        }

        [Fact]
        public void RangeFourToASheetPrintsTwoCopiesAndTheDialogClosesItself()
        {
            // This test needs a CUPS queue named PDF.
            Assert.Contains("PDF", System.Drawing.Printing.PrinterSettings.InstalledPrinters.Cast<string>());
            Books book = Book("会议记录本", 5);
            string[] before = Pdfs();
            // Four pages fit onto one sheet, and two copies give the two PDF pages checked below.
            obnovikPrintProgress progress = new obnovikPrintProgress(new[] { 1, 3, 4, 5 }, 2, 4, "PDF", false, book);
            progress.Show();
            // The progress dialog disposes itself once the job is done.
            Assert.True(Pump(() => progress.IsDisposed, 10000));
            Assert.True(Pump(() => Pdfs().Length > before.Length, 20000));
            // Exactly one new PDF must have appeared.
            string pdf = Pdfs().Except(before).Single();
            // pdfinfo can fail or report a wrong count while cups-pdf is still writing the file,
            // so this retries until the count reads 2.
            Assert.True(Pump(() => { try { return Pages(pdf) == 2; } catch { return false; } }, 10000));

            // A printer that cannot be had stops the job with a message.
            progress = new obnovikPrintProgress(new[] { 1 }, 1, 1, "NoSuchPrinter", false, book);
            // Dismissing closes the message boxes shown during the call and returns them; exactly
            // one must appear.
            Assert.Single(Dismissing(() => { progress.Show(); Pump(() => progress.IsDisposed, 10000); }));
        }

        [Fact]
        public void SheetsPlaceEachPageBelowItsTitleStrip()
        {
            using (Device t3 = new Device("T3V1"))
            {
                Device.Script("fill", t3.FolderDb, "课堂笔记", "2");
                obnovikAppDef.mUSBList.Clear();
                obnovikAppDef.mUSBList.Add(new obnovikUSB { mUSBMode = "T3V1", mUSBPath = t3.FolderDb, mDriver = "/" });
                obnovikMainForm main = new obnovikMainForm();
                main.Show();
                Books book = ((obnovikWidgetListItem[])Field(main, "obnovikListItem"))[0].getBooks();
                Close(main);

                // One page to a sheet: the page keeps the size it was rendered at, 54 pixels down.
                Bitmap sheet = Sheet(book, new[] { 1 }, 1);
                // The renderer is set to 542×646 with a scale taken from the book's draw size, and
                // page 1 is rendered alone. Its lowest drawn row must sit 53 to 55 px higher than
                // on the sheet.
                obnovikCreatImageT4.setSize(542, 646);
                obnovikCreatImageT4.setMaxtri(542 / book.BookDrawWidth, 646 / book.BookDrawHeight);
                Pages page = null;
                Assert.InRange(Bottom(sheet) - Bottom(obnovikCreatImageT4.getBitmapByPageNumber(book, 1, ref page)), 53, 55);

                // A page number the book lacks leaves its slot empty.
                Assert.NotNull(Sheet(book, new[] { 1, 9 }, 2));
            }
        }

        static Bitmap Sheet(Books book, int[] pages, int style)
        {
            Bitmap sheet = null;
            StartPrintImage printer = new StartPrintImage();
            // argChange delivers each finished sheet, and the lambda keeps the last one.
            printer.argChange += (n, bitmap) => sheet = bitmap;
            printer.startPrint(pages, 1, style, false, book);
            // Returns null if no sheet arrives within 10 s.
            Pump(() => sheet != null, 10000);
            return sheet;
        }

        /// <summary>The lowest row that holds a drawn pixel.</summary>
        static int Bottom(Bitmap bitmap)
        {
            // Scans upward from the bottom row and returns the first row holding a pixel that is
            // not fully transparent, or -1 for a blank bitmap.
            for (int y = bitmap.Height - 1; y >= 0; y--)
                for (int x = 0; x < bitmap.Width; x++)
                    if (bitmap.GetPixel(x, y).A != 0) return y;
            return -1;
        }

        [Fact]
        public void CancelStopsAPrintJob()
        {
            Books book = Book("长篇", 30);
            string[] before = Pdfs();
            // 30 pages, one to a sheet, with the last argument set to true.
            obnovikPrintProgress progress = new obnovikPrintProgress(Enumerable.Range(1, 30).ToArray(), 1, 1, "PDF", true, book);
            progress.Show();
            // Waits until at least one page has been sent before cancelling.
            Assert.True(Pump(() => ((ProgressBar)Field(progress, "progressBar1")).Value >= 1, 10000));
            Call(progress, "btnEsc_Click", progress, EventArgs.Empty);
            // Pressing the cancel button disposes the dialog at once.
            Assert.True(progress.IsDisposed);
            Pump(() => false, 5000);
            int printed = Pdfs().Length - before.Length;
            // 1 to 29 new PDFs means the job stopped after starting but before all 30 pages were
            // printed.
            Assert.InRange(printed, 1, 29);
        }
    }
}
