// Stand-in for Gma.QrCodeNet.Encoding (QrCode.Net), which no registry serves: only the members
// ConvertQRCode calls. Encoding is done by the QRCoder package; the modules are drawn with
// System.Drawing at the module size and quiet zone asked for.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using QRCoder;

namespace Gma.QrCodeNet.Encoding
{
    /// <summary>Error correction level, from low to high: L &lt; M &lt; Q &lt; H.</summary>
    public enum ErrorCorrectionLevel
    {
        L,
        M,
        Q,
        H
    }

    /// <summary>The dark (true) and light modules of a QR code, without quiet zone.</summary>
    public class BitMatrix
    {
        private readonly bool[,] modules;

        public BitMatrix(bool[,] modules)
        {
            this.modules = modules;
        }

        public int Width
        {
            get { return modules.GetLength(0); }
        }

        public bool this[int i, int j]
        {
            get { return modules[i, j]; }
        }
    }

    public class QrCode
    {
        public QrCode(BitMatrix matrix)
        {
            Matrix = matrix;
        }

        public BitMatrix Matrix { get; private set; }
    }

    public class QrEncoder
    {
        /// <summary>QRCoder adds a quiet zone of this many modules on each side; it is removed here.</summary>
        private const int QRCoderQuietZone = 4;

        private readonly ErrorCorrectionLevel errorCorrectionLevel;

        public QrEncoder(ErrorCorrectionLevel errorCorrectionLevel)
        {
            this.errorCorrectionLevel = errorCorrectionLevel;
        }

        /// <summary>Encodes the text; false when it cannot be encoded (null or too long).</summary>
        public bool TryEncode(string content, out QrCode qrCode)
        {
            qrCode = null;
            if (content == null)
            {
                return false;
            }
            try
            {
                QRCodeGenerator.ECCLevel level = (QRCodeGenerator.ECCLevel)Enum.Parse(typeof(QRCodeGenerator.ECCLevel), errorCorrectionLevel.ToString());
                using (QRCodeGenerator generator = new QRCodeGenerator())
                using (QRCodeData data = generator.CreateQrCode(content, level))
                {
                    int size = data.ModuleMatrix.Count - 2 * QRCoderQuietZone;
                    bool[,] modules = new bool[size, size];
                    for (int row = 0; row < size; row++)
                    {
                        for (int column = 0; column < size; column++)
                        {
                            modules[column, row] = data.ModuleMatrix[row + QRCoderQuietZone][column + QRCoderQuietZone];
                        }
                    }
                    qrCode = new QrCode(new BitMatrix(modules));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace Gma.QrCodeNet.Encoding.Windows.Render
{
    /// <summary>Width of the white border, in modules.</summary>
    public enum QuietZoneModules
    {
        Zero = 0,
        Two = 2,
        Four = 4
    }

    /// <summary>Each module is drawn as a square of a fixed number of pixels.</summary>
    public class FixedModuleSize
    {
        public FixedModuleSize(int moduleSize, QuietZoneModules quietZoneModules)
        {
            ModuleSize = moduleSize;
            QuietZoneModules = quietZoneModules;
        }

        public int ModuleSize { get; private set; }

        public QuietZoneModules QuietZoneModules { get; private set; }
    }

    public class GraphicsRenderer
    {
        private readonly FixedModuleSize sizeCalculator;

        public GraphicsRenderer(FixedModuleSize sizeCalculator)
        {
            this.sizeCalculator = sizeCalculator;
        }

        /// <summary>Draws the matrix (black on white) and saves it to the stream in the given format.</summary>
        public void WriteToStream(BitMatrix matrix, ImageFormat imageFormat, Stream stream)
        {
            int moduleSize = sizeCalculator.ModuleSize;
            int quietZone = (int)sizeCalculator.QuietZoneModules;
            int pixels = (matrix.Width + 2 * quietZone) * moduleSize;
            using (Bitmap bitmap = new Bitmap(pixels, pixels))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                for (int i = 0; i < matrix.Width; i++)
                {
                    for (int j = 0; j < matrix.Width; j++)
                    {
                        if (matrix[i, j])
                        {
                            graphics.FillRectangle(Brushes.Black, (i + quietZone) * moduleSize, (j + quietZone) * moduleSize, moduleSize, moduleSize);
                        }
                    }
                }
                bitmap.Save(stream, imageFormat);
            }
        }
    }
}
