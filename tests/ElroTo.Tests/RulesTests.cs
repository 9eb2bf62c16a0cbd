// Rules the jobs rest on that need no device or window.
using System;
using System.Drawing;
using System.IO;
using System.Text;
using ElroTo.Class;
using Microsoft.Win32;
using Xunit;

namespace ElroTo.Tests
{
    /// <summary>
    /// Calls the static helpers directly, with no device, window or message pump.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void PageRangeTextExpandsListsAndRanges()
        {
            Assert.Equal(new[] { 1, 3, 4, 5 }, obnovikTool.DigitalPageNumber("1,3-5"));
            // One trailing comma is dropped.
            Assert.Equal(new[] { 2, 4, 5, 6 }, obnovikTool.DigitalPageNumber("2,4-6,"));
            // getIntArrayMax returns the largest value wherever it sits, here 9 from the middle.
            Assert.Equal(9, obnovikTool.getIntArrayMax(new[] { 3, 9, 2 }));
        }

        [Fact]
        public void PageRangeTextRefusesReversedRangesLettersAndEmptyText()
        {
            // Each of these gives null rather than a partial list: a reversed range, a letter, an
            // empty item between commas, and empty text.
            Assert.Null(obnovikTool.DigitalPageNumber("6-4"));
            Assert.Null(obnovikTool.DigitalPageNumber("1,a"));
            Assert.Null(obnovikTool.DigitalPageNumber("1,,2"));
            Assert.Null(obnovikTool.DigitalPageNumber(""));
        }

        [Fact]
        public void MillisecondsBecomeAnUnpaddedLocalDate()
        {
            DateTime day = new DateTime(2013, 2, 7, 12, 0, 0, DateTimeKind.Utc);
            // The input is whole milliseconds since the Unix epoch in UTC.
            long ms = (long)(day - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            DateTime local = day.ToLocalTime();
            // The expected text comes from the same local conversion, so the test holds in any
            // time zone; months and days are not padded with zeros.
            Assert.Equal(local.Year + "-" + local.Month + "-" + local.Day, obnovikAppDef.getLinuxTime(ms));
        }

        [Fact]
        public void KeysAgreeOnlyWhenEveryByteMatches()
        {
            Assert.True(obnovikAppDef.getByteAgreement(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
            Assert.False(obnovikAppDef.getByteAgreement(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
            // Arrays of different lengths never agree, even when the shorter array is a prefix of
            // the longer one.
            Assert.False(obnovikAppDef.getByteAgreement(new byte[] { 1, 2 }, new byte[] { 1, 2, 3 }));
            // A null second key gives false instead of throwing.
            Assert.False(obnovikAppDef.getByteAgreement(new byte[] { 1 }, null));
        }

        [Fact]
        public void Md5IsTheRawDigestOfTheUtf8Bytes()
        {
            // Hex writes two lowercase digits per byte, so each expected digest is 32 digits long.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Hex(obnovikMD5.md5rawUTF8("abc")));
            // The input includes non-ASCII characters, so the digest depends on UTF-8 being the
            // encoding used.
            Assert.Equal("e649369a33d022a1fe24680bdba499a4", Hex(obnovikMD5.md5rawUTF8("1357000000000,密码")));
        }

        [Fact]
        public void CoverAndBackgroundLookupsFallBackByModel()
        {
            // Unknown indexes fall back on the first T4 set and background, but leave a T3 set empty.
            Assert.All(Books.getT4CoverImage(7), Assert.NotNull);
            Assert.All(Books.getT3CoverImage(9), Assert.NotNull);
            Assert.All(Books.getT3CoverImage(10), Assert.Null);
            // Pixel (0,0) stands in for the whole background when two backgrounds are compared.
            Assert.Equal(Books.getT4ThumidImage(0).GetPixel(0, 0), Books.getT4ThumidImage(-1).GetPixel(0, 0));
            Assert.Equal(Books.getT4ThumidImage(4).GetPixel(0, 0), Books.getT4ThumidImage(5).GetPixel(0, 0));
            Assert.NotEqual(Books.getT3ThumidImage(0).GetPixel(0, 0), Books.getT3ThumidImage(8).GetPixel(0, 0));
            Assert.Equal(Books.getT3ThumidImage(0).GetPixel(0, 0), Books.getT3ThumidImage(12).GetPixel(0, 0));
        }

        [Fact]
        public void PathDataFillsEveryContourAndBendsQuadraticsLikeBeziers()
        {
            // Two squares, each its own contour, then an arch from (110,190) over (150,110) to
            // (190,190), whose Bézier peaks at y 150.
            obnovikCreatImageBase renderer = new obnovikCreatImageBase();
            // Coordinates come as x,y pairs, and the command bytes mark where each contour begins
            // and ends.
            renderer.jz_pathdata(new float[] { 10, 10, 40, 10, 40, 40, 10, 40, 60, 10, 90, 10, 90, 40, 60, 40, 110, 190, 150, 110, 190, 190, 110, 190 },
                new byte[] { 0, 1, 1, 1, 4, 0, 1, 1, 1, 4, 0, 2, 1, 4 });
            renderer.jz_ys(Color.Black.ToArgb());
            Bitmap image = renderer.show_patadata_image(new Bitmap(200, 200));
            // The centres of both squares must be opaque, so the second contour was filled as
            // well.
            Assert.Equal(255, image.GetPixel(25, 25).A);
            Assert.Equal(255, image.GetPixel(75, 25).A);
            Assert.Equal(255, image.GetPixel(150, 170).A);
            // The quadratic's peak is 0.25·190 + 0.5·110 + 0.25·190 = 150, so y 125 stays empty. A
            // straight line to the control point would reach y 110 and fill that pixel.
            Assert.Equal(0, image.GetPixel(150, 125).A);
        }

        [Fact]
        public void DebugFileTakesMoreTextAfterItIsReadBack()
        {
            string old = Environment.CurrentDirectory;
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // The test switches the current directory to this throwaway folder and first creates a
            // subfolder named D: in it.
            Directory.CreateDirectory(Path.Combine(dir, "D:"));
            Environment.CurrentDirectory = dir;
            try
            {
                obnovikAppDef.setCreatBinFile("a");
                Assert.Equal("a", obnovikAppDef.getCreatBinFile());
                obnovikAppDef.setCreatBinFile("b");
                // The second write adds to the first instead of replacing it, so the text read
                // back is "ab".
                Assert.Equal("ab", obnovikAppDef.getCreatBinFile());
            }
            finally
            {
                // The current directory is shared by the whole process, so it is restored in
                // finally even if an assert fails.
                Environment.CurrentDirectory = old;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void FileTypeOpensWithTheProgramAndTheFileQuoted()
        {
            // The open command wraps both the program path and %1 in quotes, so paths containing
            // spaces reach the program whole.
            obnovikFile.SaveReg("/opt/elroto/ElroTo.exe", ".elroto");
            using (RegistryKey command = Registry.ClassesRoot.OpenSubKey(@"Exec\shell\open\command"))
                Assert.Equal("\"/opt/elroto/ElroTo.exe\" \"%1\"", command.GetValue(""));
        }

        private static string Hex(byte[] bytes)
        {
            // Builds lowercase hex with two digits per byte, matching the expected digests above.
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bytes) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
