// Stand-in for iTextSharp.tool.xml.XMLWorkerHelper (the iText XML worker), which no registry
// serves: only the members ConvertPDF calls. The HTML is parsed by iTextSharp.LGPLv2.Core's
// HtmlWorker and its elements are added to the document.
using System.IO;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;

namespace iTextSharp.tool.xml
{
    public class XMLWorkerHelper
    {
        public static XMLWorkerHelper GetInstance()
        {
            return new XMLWorkerHelper();
        }

        /// <summary>Parses the HTML stream (read in the given encoding) into the open document. No CSS file is read.</summary>
        public void ParseXHtml(PdfWriter writer, Document doc, Stream inp, Stream inCssFile, Encoding charset)
        {
            using (StreamReader reader = new StreamReader(inp, charset ?? Encoding.UTF8))
            {
                foreach (IElement element in HtmlWorker.ParseToList(reader, null))
                {
                    doc.Add(element);
                }
            }
        }
    }
}
