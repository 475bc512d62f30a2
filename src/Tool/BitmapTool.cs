/*
 * Converts WPF BitmapSource and GDI+ Bitmap images into BitmapImage by encoding them into an
 * in-memory stream and decoding that stream.
 */
using System.Text;
using System.Windows.Media.Imaging;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing;

namespace EasyPay.Tool
{
    public static class BitmapTool
    {
        public static BitmapImage BitmapSource2BitmapImage(BitmapSource bitmapSource)
        {
            //转化成流的样式放到内存中
            JpegBitmapEncoder Encoder = new JpegBitmapEncoder(); //将BitmapSource保存成jpg的流，BitmapSource转BitmapImage
            MemoryStream Ms = new MemoryStream();
            BitmapImage _Image = new BitmapImage();
            // JPEG encoding is lossy and drops any alpha channel.
            Encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
            Encoder.Save(Ms);
            // Rewinding is required; without it the image would read from the end of the stream
            // and find no data.
            Ms.Position = 0;
            _Image.BeginInit();
            _Image.StreamSource = Ms;
            _Image.EndInit();
            return _Image;
        }


        /// <summary>
        /// 扩展方法 Bitmap can set to form's background image and this method can also be transformed to BitmapImage
        /// </summary>
        public static BitmapImage ToBitmapImage(this Bitmap bmp)
        {
            MemoryStream ms = new MemoryStream();
            // PNG keeps transparency and is lossless, unlike the JPEG path above.
            bmp.Save(ms, ImageFormat.Png);
            ms.Position = 0;
            BitmapImage bmpImage = new BitmapImage();
            bmpImage.BeginInit();//BeginInit和EndInit之间进行多个更改以避免将属性设置彼此依赖的情况
            bmpImage.StreamSource = ms;
            bmpImage.EndInit();
            return bmpImage;
        }
    }
}
