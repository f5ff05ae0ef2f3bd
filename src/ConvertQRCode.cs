/*
 * Builds QR code images and decorates them. GetQRCode encodes text with medium error correction
 * and writes a JPEG into a caller-supplied stream. CombinImage loads a logo from a file path,
 * scales it to a square through KiResizeImage, and paints it in the centre of an existing image,
 * changing that image in place. KiResizeImage stretches any image into a new bitmap of a given
 * size.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using Gma.QrCodeNet.Encoding;
using Gma.QrCodeNet.Encoding.Windows.Render;

namespace CaldaRen
{
    /// <summary>
    /// 获取条形码
    /// </summary>
    public class ConvertQRCode
    {
        #region 转换条码
        /// <summary>
        /// 转换条码
        /// </summary>
        /// <param name="strContent">转换成二维码内容</param>
        /// <param name="ms">转换的条码</param>
        /// <returns></returns>
        public static bool GetQRCode(string strContent, MemoryStream ms,int moduleSize = 12)
        {
            // Medium error correction gives more data capacity than Q or H, but tolerates fewer
            // covered modules, such as those under a centred logo.
            ErrorCorrectionLevel elevel = Gma.QrCodeNet.Encoding.ErrorCorrectionLevel.M; //由底到高分为 L<M<Q<H
            //单位不为行列数而是以线段为单位
            //moudleSize，表示二维码内的每个黑白的宽度。也是放大倍数 越大越清晰条码越大
            //QuietZoneModules 表示二维码内边框宽度 为白
            string text = strContent;//二维码内容
            // Two white modules of border on each side make the image (matrix width + 4) ×
            // moduleSize pixels wide, e.g. a 25-module matrix at the default 12 gives 348 px.
            Gma.QrCodeNet.Encoding.Windows.Render.QuietZoneModules quietZoneModules = Gma.QrCodeNet.Encoding.Windows.Render.QuietZoneModules.Two; //设置二维码距边框的宽度 
            QrEncoder qrEncoder = new Gma.QrCodeNet.Encoding.QrEncoder(elevel);
            Gma.QrCodeNet.Encoding.QrCode qrCode;
            // TryEncode reports failure instead of throwing when the text cannot be encoded, e.g.
            // when it is too long for level M. The method then returns false and writes nothing to
            // ms.
            if (qrEncoder.TryEncode(text, out qrCode))
            {
                Gma.QrCodeNet.Encoding.Windows.Render.GraphicsRenderer gRenderer = new Gma.QrCodeNet.Encoding.Windows.Render.GraphicsRenderer(new Gma.QrCodeNet.Encoding.Windows.Render.FixedModuleSize(moduleSize, quietZoneModules));
                // The caller owns ms and reads the JPEG from it after this returns.
                gRenderer.WriteToStream(qrCode.Matrix, System.Drawing.Imaging.ImageFormat.Jpeg, ms);
            }
            else
            {
                return false;
            }
            return true;
        }
        #endregion
        #region 条码贴图
        /// <summary>
        /// 条码贴图
        /// </summary>
        /// <param name="imgBack">生成的条码</param>
        /// <param name="destImg">要贴的图(如公司，物料图标，或没有图标)</param>
        /// <returns></returns>
        public static System.Drawing.Image CombinImage(System.Drawing.Image imgBack, string destImg,int resizeValue=65)
        {
            // A missing or unreadable file throws out of this method before imgBack is touched.
            System.Drawing.Image img = System.Drawing.Image.FromFile(destImg);        //照片图片 

            // Only a logo that is not already resizeValue × resizeValue is resized. The original
            // is disposed at once, which also releases the file that FromFile keeps locked.
            if (img.Height != resizeValue || img.Width != resizeValue)
            {
                System.Drawing.Image orgImg = img;
                img = KiResizeImage(img, resizeValue, resizeValue);
                orgImg.Dispose();
            }

            Graphics g = Graphics.FromImage(imgBack);
            // The background is redrawn onto itself and the logo is drawn on top. Both offsets use
            // imgBack.Width, so the logo is vertically centred only on a square image, as a QR
            // image is. For example, width 348 and logo 65 give 174 − 32 = 142 for both.
            g.DrawImage(imgBack, 0, 0, imgBack.Width, imgBack.Height);

            //计算上距离：（总宽度-图片宽度）/2==上边距和左边距
            g.DrawImage(img, imgBack.Width / 2 - img.Width / 2, imgBack.Width / 2 - img.Width / 2, img.Width, img.Height);
            // The Graphics and the logo are released here; imgBack is returned as the same
            // instance and stays with the caller.
            g.Dispose();
            img.Dispose();
            GC.Collect();
            return imgBack;
        }
        #endregion
        #region resize图片
        /// <summary>
        /// resize图片
        /// </summary>
        /// <param name="bmp">图片</param>
        /// <param name="newW">修改图宽度</param>
        /// <param name="newH">修改图高度</param>
        /// <returns></returns>
        public static System.Drawing.Image KiResizeImage(System.Drawing.Image bmp, int newW, int newH)
        {
            try
            {
                // The whole source rectangle is drawn into a new newW × newH bitmap, stretching it
                // without keeping the aspect ratio. Both the source and the returned bitmap remain
                // for the caller to dispose.
                System.Drawing.Image b = new Bitmap(newW, newH);
                Graphics g = Graphics.FromImage(b);
                // 插值算法的质量
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(bmp, new Rectangle(0, 0, newW, newH), new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
                g.Dispose();
                return b;
            }
            catch
            {
                // Any failure, such as a zero or negative size, yields null rather than an
                // exception.
                return null;
            }
        }
        #endregion
    }
}
