/*
 * Exercises the image and document output helpers by reading their results back. A QR code is
 * written to a stream and decoded as a bitmap, then a logo is stamped onto it. Other checks cover
 * plain resizing, cropping a file in place, and HTML rendered to PDF and inspected with
 * iTextSharp.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using CaldaRen;
using Xunit;

namespace CaldaRen.Tests
{
    public class OutputTests
    {
        [Fact]
        public void QRCode_IsWrittenAndStampedWithALogo()
        {
            using (var ms = new MemoryStream())
            {
                Assert.True(ConvertQRCode.GetQRCode("https://example.test/order/42", ms, 4));
                // The stream must be rewound before the Bitmap reads it, since writing left the
                // position at its end.
                ms.Position = 0;
                using (var code = new Bitmap(ms))
                {
                    // The code is written as JPEG, so the colour checks that follow use thresholds
                    // rather than exact values.
                    Assert.Equal(ImageFormat.Jpeg.Guid, code.RawFormat.Guid);
                    // The modules fill a square grid of 4-pixel modules plus two quiet modules on each side.
                    Assert.Equal(code.Width, code.Height);
                    Assert.Equal(0, code.Width % 4);
                    Assert.True(code.GetPixel(1, 1).GetBrightness() > 0.9f);
                    // Two quiet modules of 4 pixels put the first code module at pixel 8. (9,9)
                    // lies inside that module, the dark corner of the top-left finder pattern,
                    // while (1,1) is quiet-zone white.
                    Assert.True(code.GetPixel(8 + 1, 8 + 1).GetBrightness() < 0.2f);

                    string logo = Path.Combine(TestDir.New(), "logo.png");
                    using (var red = new Bitmap(20, 10))
                    {
                        using (Graphics g = Graphics.FromImage(red))
                        {
                            g.Clear(Color.Red);
                        }
                        red.Save(logo, ImageFormat.Png);
                    }
                    using (var stamped = ConvertQRCode.CombinImage(new Bitmap(code), logo, 30))
                    {
                        // The code is square, so Width/2 serves for both coordinates of the
                        // centre, where the red logo must show.
                        Color centre = ((Bitmap)stamped).GetPixel(stamped.Width / 2, stamped.Width / 2);
                        Assert.True(centre.R > 200 && centre.G < 60 && centre.B < 60);
                    }
                }
            }

            // A 10 by 20 image comes out exactly 30 by 15, so the aspect ratio is not kept.
            using (var resized = ConvertQRCode.KiResizeImage(new Bitmap(10, 20), 30, 15))
            {
                Assert.Equal(new Size(30, 15), resized.Size);
            }
        }

        [Fact]
        public void ImageOperate_CropsAndResizesInPlace()
        {
            string file = Path.Combine(TestDir.New(), "photo.jpg");
            using (var image = new Bitmap(100, 50))
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.Blue, 50, 0, 50, 50);
                }
                image.Save(file, ImageFormat.Jpeg);
            }
            // Takes the 50 by 50 region starting at x = 50, which is the blue half, and scales it
            // to 20 by 20. The result is written back over the same path, and that path is
            // returned.
            Assert.Equal(file, ImageOperate.ResizeImageFile(file, 50, 0, 50, 50, 20, 20));
            using (var result = new Bitmap(file))
            {
                Assert.Equal(new Size(20, 20), result.Size);
                Color c = result.GetPixel(10, 10);
                Assert.True(c.B > 200 && c.R < 60);
            }
        }

        [Fact]
        public void ConvertPDF_WritesHtmlAsPdf()
        {
            string dir = TestDir.New();
            string html = Path.Combine(dir, "page.html");
            File.WriteAllText(html, "<html><body><p>Cabinet 600 x 1200</p><table><tr><td>side</td><td>2</td></tr></table></body></html>", Encoding.UTF8);
            string pdf = Path.Combine(dir, "page.pdf");
            ConvertPDF.ConvertHtmlToPDF(html, pdf);
            string text = Encoding.ASCII.GetString(File.ReadAllBytes(pdf));
            Assert.StartsWith("%PDF-", text);
            // Besides the header, the file must carry an /OpenAction entry.
            Assert.Contains("/OpenAction", text);
            var reader = new iTextSharp.text.pdf.PdfReader(pdf);
            // Page 1's content stream must hold both the paragraph and the table cell as
            // text-showing operators.
            string page = Encoding.ASCII.GetString(reader.GetPageContent(1));
            reader.Close();
            Assert.Contains("(Cabinet 600 x 1200)Tj", page);
            Assert.Contains("(side)Tj", page);

            // A missing input file, an empty HTML string and an empty output path all raise
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => ConvertPDF.ConvertHtmlToPDF(Path.Combine(dir, "missing.html"), pdf));
            Assert.Throws<ArgumentNullException>(() => ConvertPDF.ConvertHtmlStringToPDF("", pdf));
            Assert.Throws<ArgumentNullException>(() => ConvertPDF.ConvertHtmlStringToPDF("<p>x</p>", ""));
        }
    }
}
