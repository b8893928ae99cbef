/*
 * Encodes Bitmaps into JPEG-backed AlsarenImage objects that carry a running sequence index,
 * resizing them first by fixed x and y factors when needed. Each Encode call advances the shared
 * index and passes the bitmap to ImageToBytes, which resizes if required and then calls
 * GetBytesFromStream for the JPEG save. Compress decodes stored bytes, re-encodes them at quality
 * 50 only when the height exceeds 480, and writes the result back through AlsarenImageUpdater.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Alsaren.IUS.Common.Log;

namespace Alsaren.vCloud.Common.Vid2.Codec
{
    public class AlsarenImageEncoder
    {
        private readonly float _xScale;
        private readonly float _yScale;
        /// <summary>
        /// Starts at -1 so the first Encode call yields index 0, and each later call yields one
        /// more.
        /// </summary>
        private int _currentIndex;
        private readonly ImageCodecInfo _codecInfo;

        public AlsarenImageEncoder(float xScale = 1.0f, float yScale = 1.0f)
        {
            _currentIndex = -1;
            _xScale       = xScale;
            _yScale       = yScale;
            // The JPEG encoder is looked up once here, and the constructor throws if the platform
            // offers none.
            _codecInfo    = ImageCodecInfo.GetImageEncoders().FirstOrDefault(x => x.FormatID == ImageFormat.Jpeg.Guid);

            if (_codecInfo == null)
            {
                throw new NullReferenceException("Can not find the encoder.");
            }
        }

        private byte[] GetBytesFromStream(Bitmap image, long compressLevel)
        {
            using (var stream = new MemoryStream())
            {
                using (var encoderParameters = new EncoderParameters(1))
                {
                    encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, compressLevel);
                    image.Save(stream, _codecInfo, encoderParameters);
                    return stream.ToArray();
                }
            }
        }
        private byte[] ImageToBytes(Bitmap image, bool newBitmapWhenDefaultScale = false, long compressLevel = 80)
        {
            try
            {
                // Sizes are truncated toward zero, so with a 0.5 scale a 1281x721 source becomes
                // 640x360.
                var x = (int)(image.Width * _xScale);
                var y = (int)(image.Height * _yScale);

                // At scale 1 the source is encoded directly unless the flag asks for a new bitmap;
                // otherwise a resized copy is made.
                if (_xScale == 1 && _yScale == 1 && !newBitmapWhenDefaultScale)
                {
                    return GetBytesFromStream(image, compressLevel);
                }

                using (var newImage = new Bitmap(image, x, y))
                {
                    return GetBytesFromStream(newImage, compressLevel);
                }
            }
            catch (Exception e)
            {
                // On any failure the error is logged and an empty array is returned, so Encode
                // still builds an AlsarenImage, just with no image data.
                Logger.WriteLineError($"Alsaren image encode error image width :{image.Width}, image height :{image.Height}, stack is {e}");
            }

            return new byte[] { };
        }

        public AlsarenImage Encode(Bitmap image)
        {
            _currentIndex++;
            // The stored width and height come from the source bitmap, not from the scaled output.
            return new AlsarenImage(_currentIndex, image.Width, image.Height, ImageToBytes(image));
        }

        public AlsarenImage Encode(Bitmap image, bool newBitmapWhenDefaultScale)
        {
            _currentIndex++;
            return new AlsarenImage(_currentIndex, image.Width, image.Height, ImageToBytes(image, newBitmapWhenDefaultScale));
        }

        public AlsarenImage Compress(AlsarenImage alsarenImage)
        {
            var bytes = alsarenImage.ImageData;
            using (var ms = new MemoryStream(bytes))
            {
                using (var img = Image.FromStream(ms))
                {
                    // Only images taller than 480 pixels are shrunk, keeping the aspect ratio; for
                    // example, a 1280x960 image gets scale 0.5 and becomes 640x480.
                    var scale = 480.0 / img.Height;
                    if (scale < 1)
                    {
                        var width  = (int)(img.Width * scale);
                        var height = (int)(img.Height * scale);
                        using (var newBitmap = new Bitmap(img, width, height))
                        {
                            using (var outputStream = new MemoryStream())
                            {

                                var jpegEncoder = ImageCodecInfo.GetImageEncoders().FirstOrDefault(x => x.FormatID == ImageFormat.Jpeg.Guid);
                                if (jpegEncoder != null)
                                {
                                    using (var encoderParameters = new EncoderParameters(1))
                                    {
                                        encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, 50L);
                                        newBitmap.Save(outputStream, jpegEncoder, encoderParameters);
                                        bytes = outputStream.ToArray();
                                    }

                                }
                            }
                        }
                    }
                }
            }

            // Bytes still hold the original data when the image was 480 pixels tall or less or no
            // JPEG encoder was found, and the same instance is returned after the update.
            new AlsarenImageUpdater(alsarenImage).Update(bytes);
            return alsarenImage;
        }
    }
}
