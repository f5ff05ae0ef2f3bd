/*
 * Renders XHTML to an A4 PDF with iTextSharp's XMLWorker. ConvertHtmlToPDF reads an HTML file as
 * UTF-8 and passes its text to ConvertHtmlStringToPDF, which builds the whole PDF in memory and
 * only then writes it to filePath, replacing any existing file.
 */
using iTextSharp.text;
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace CaldaRen
{
    public class ConvertPDF
    {
        /// <summary>
        /// 将HTML文件生成为PDF文件
        /// </summary>
        /// <param name="htmlPath">HTML文件的全路径</param>
        /// <param name="filePath">生成的PDF文件全路径</param>
        public static void ConvertHtmlToPDF(string htmlPath,string filePath)
        {
            // A missing file is reported as ArgumentNullException too, while a file that exists
            // but is empty returns silently with no PDF written.
            if (string.IsNullOrEmpty(htmlPath) || !File.Exists(htmlPath))
            {
                throw new ArgumentNullException("htmlPath Is Not NUll !");
            }
            string htmlText = File.ReadAllText(htmlPath, System.Text.Encoding.UTF8);
            if (string.IsNullOrEmpty(htmlText)) 
            {
            }
            else
                ConvertHtmlStringToPDF(htmlText, filePath);
        }

        /// <summary>
        /// 将htmlstring生成为pdf文件
        /// </summary>
        /// <param name="strHtml"></param>
        /// <param name="filePath"></param>
        public static void ConvertHtmlStringToPDF(string strHtml, string filePath)
        {
            if (string.IsNullOrEmpty(strHtml))
            {
                throw new ArgumentNullException("strHtml Is Not NUll !");
            }
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath Is Not NUll !");
            }
            MemoryStream ms = new MemoryStream();
            byte[] data = Encoding.UTF8.GetBytes(strHtml);
            MemoryStream msinput = new MemoryStream(data);
            // Margins in points are left 9, right 18, top 36 and bottom 36.
            Document document = new Document(PageSize.A4, 9, 18, 36, 36);

            try
            {
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, ms);

                // Destination at the top-left corner of the page at zoom 1, used below so the
                // viewer opens on page 1.
                iTextSharp.text.pdf.PdfDestination pdfDest = new iTextSharp.text.pdf.PdfDestination(iTextSharp.text.pdf.PdfDestination.XYZ, 0, document.PageSize.Height, 1f);

                document.Open();
                //使用XMLWorkerHelper把Html parse到PDF档里
                iTextSharp.tool.xml.XMLWorkerHelper.GetInstance().ParseXHtml(writer, document, msinput, null, Encoding.UTF8);
                //设置打开文档时跳转到第一页
                iTextSharp.text.pdf.PdfAction pdfAction = iTextSharp.text.pdf.PdfAction.GotoLocalPage(1, pdfDest, writer);
                writer.SetOpenAction(pdfAction);
                // Closing the document flushes the finished PDF into ms; MemoryStream.ToArray
                // still returns the buffer after Close, so the bytes can be read afterwards.
                document.Close();
                msinput.Close();
                ms.Close();

                //输出pdf档
                using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    var data1 = ms.ToArray();
                    fs.Write(data1, 0, data1.Length);
                    fs.Close();
                }
                return;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The finally block closes the document and both streams again so they are
                // released when parsing or writing throws.
                document.Close();
                msinput.Close();
                ms.Close();
            }
        }
    }
}
