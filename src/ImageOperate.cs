/*
 * Crops a rectangle out of an image file, scales it to a given output size, and writes the result
 * back over the same file as JPEG at quality 100. ResizeImageFile does the pixel work. It uses
 * GetEncoderInfo to find the JPEG codec and GetEncoderParameters to build the quality setting, and
 * neither helper keeps any state between calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace CaldaRen
{
    public class ImageOperate
    {
        /// <summary>
        /// 将原始图片进行裁剪
        /// </summary>
        /// <param name="fileName">图片路径</param>
        /// <param name="x">裁剪的起始x坐标</param>
        /// <param name="y">裁剪的起始y坐标</param>
        /// <param name="width">裁剪的区域宽度</param>
        /// <param name="height">裁剪的区域高度</param>
        /// <param name="outWidth">裁剪输出的宽度</param>
        /// <param name="outHeight">裁剪输出的高度</param>
        /// <returns></returns>
        public static string ResizeImageFile(string fileName, int x, int y, int width, int height, int outWidth, int outHeight)
        {
            //将文件读入Image对象
            System.Drawing.Image orgImage = Image.FromFile(fileName);

            //获取一个Bitmap对象实例
            Bitmap objBitmap = new Bitmap(orgImage);

            //释放原始文件资源
            orgImage.Dispose();



            // The pixels now live in objBitmap and orgImage is already disposed, so the source
            // file is released before newImage overwrites it below.
            Rectangle cutRect = new Rectangle(x, y, width, height);

            //返回指定区域的Bitmap
            Bitmap cutImage = objBitmap.Clone(cutRect, objBitmap.PixelFormat);
            objBitmap.Dispose();
            //生成新的画布指定大小

            System.Drawing.Bitmap newImage = new System.Drawing.Bitmap(outWidth, outHeight);

            //获取画布的Graphics对象
            Graphics canvas = Graphics.FromImage(newImage);

            //在生成新图像的时候使用高质量方式
            canvas.CompositingQuality = CompositingQuality.HighQuality;

            canvas.SmoothingMode = SmoothingMode.HighQuality;
            canvas.InterpolationMode = InterpolationMode.HighQualityBicubic;

            //使用新的宽、高绘制原有图像
            canvas.DrawImage(cutImage, new Rectangle(0, 0, outWidth, outHeight), new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);

            //释放Graphics资源
            canvas.Dispose();
            // DrawImage above stretches the width×height crop onto outWidth×outHeight separately
            // on each axis, so the aspect ratio is kept only if the caller makes the ratios match;
            // e.g. a 200×100 crop drawn into 100×100 halves the width but keeps the full height.
            cutImage.Dispose();

            //将新的裁剪好的图片保存到原始文件,图片类型jpeg

            newImage.Save(fileName, GetEncoderInfo("image/jpeg"), GetEncoderParameters());
            newImage.Dispose();

            // The returned path is the input path unchanged, and the file there now holds JPEG
            // data whatever its extension says.
            return fileName;
        }

        /// <summary>
        /// Scans the installed encoders in order for an exact, case-sensitive MIME type match, and
        /// returns null when none matches.
        /// </summary>
        private static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;

            //获取到所有编码器模式集合
            encoders = ImageCodecInfo.GetImageEncoders();

            //查找需要的编码器
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }

            return null;
        }


        /// <summary>
        /// 设置编码参数
        /// </summary>
        /// <returns></returns>
        private static EncoderParameters GetEncoderParameters()
        {
            //参数集合，申明有多少个参数
            EncoderParameters encoderParams = new EncoderParameters();

            long quality = 100;//指定所需的编码质量

            //本参数对象， EnCoder：质量；数组： 编码质量是可以任意指定的，例1... 100
            // 一般设置为质量最高，但当图像>1M, 建议用质量 50
            EncoderParameter encoderParam = new EncoderParameter(Encoder.Quality, new long[] { quality });

            // The parameterless EncoderParameters already holds one slot, and index 0 fills it
            // with the quality value.
            encoderParams.Param[0] = encoderParam;

            return encoderParams;
        }

    }
}
