/*
 * Resizes images with bicubic interpolation into new bitmaps and round-trips an image through an
 * in-memory encode. Scaling to a Size keeps the aspect ratio by using the smaller of the two axis
 * factors, so the result fits inside the target.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;

namespace ER.Shared.RulesProcessor.Parser
{
    class CImageSizeChanger
    {
        public static Image ScaleImage(Image imgToResize, Size size)
        {
            float factor = CountFactor(imgToResize, size);
            return ScaleImage(imgToResize, factor, factor);
        }

        public static Image ScaleImage(Image imgToResize, float factorWidth, float factorHeight)
        {
            // Casting truncates, and a side that would round to zero is forced to 1. Example: 3x3
            // scaled by 0.2 gives 0.6, so the result is 1x1.
            int width = (int)(imgToResize.Width * factorWidth);
            int height = (int)(imgToResize.Height * factorHeight);

            if (width == 0) width = 1;
            if (height == 0) height = 1;

            Bitmap b = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgToResize, 0, 0, width, height);
            }
            return b;
        }

        public static Image PutToStreamAndGetFromStream(Image image, System.Drawing.Imaging.ImageFormat imageFormat)
        {
            // The stream is left open because Image.FromStream needs it for the returned image's
            // lifetime. Rewinding to the start lets it read what Save wrote.
            MemoryStream memoryStream = new MemoryStream();

            image.Save(memoryStream, imageFormat);
            memoryStream.Position = 0;

            return Image.FromStream(memoryStream);
        }

        /// <summary>
        /// Example: a 400x200 image into 100x100 gives factors 0.25 and 0.5. The smaller one, 0.25,
        /// is used, so the result is 100x50.
        /// </summary>
        private static float CountFactor(Image imgToResize, Size size)
        {
            float factorWidth = (float)size.Width / (float)imgToResize.Width ;
            float factorHeight = (float)size.Height / (float)imgToResize.Height;
            
            float factor;
            
            if (factorHeight < factorWidth)
                factor = factorHeight;
            else
                factor = factorWidth;

            return factor;
        }
    }
}
