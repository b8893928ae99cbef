/*
 * Wraps one frame and swaps its encoded bytes through the internal setter, leaving its index and
 * size unchanged.
 */
namespace Alsaren.vCloud.Common.Vid2.Codec
{
    public class AlsarenImageUpdater
    {
        private readonly AlsarenImage _image;

        public AlsarenImageUpdater(AlsarenImage image)
        {
            _image = image;
        }

        public void Update(byte[] imageData)
        {
            _image.ImageData = imageData;
        }
    }
}
