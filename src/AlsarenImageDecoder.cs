using System.Drawing;
using System.IO;

namespace Alsaren.vCloud.Common.Vid2.Codec
{
    public class AlsarenImageDecoder
    {
        /// <summary>
        /// Expects ImageData to hold a complete encoded picture such as a JPEG; other bytes make
        /// the Bitmap constructor throw.
        /// </summary>
        private Bitmap AlsarenImageToImage(AlsarenImage image)
        {
            // The Bitmap reads from its stream for as long as it lives, so the stream is not disposed here.
            var stream = new MemoryStream(image.ImageData);
            return new Bitmap(stream);
        }

        public Bitmap Decode(AlsarenImage image)
        {
            return AlsarenImageToImage(image);
        }
    }
}
