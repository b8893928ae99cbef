/*
 * Holds one encoded frame: its sequence index, its recorded width and height, and its encoded
 * bytes.
 */
namespace Alsaren.vCloud.Common.Vid2.Codec
{
    public class AlsarenImage
    {
        public int Index { get; }

        public int Width { get; }

        public int Height { get; }

        /// <summary>
        /// Only the bytes can change after construction, and only from within this assembly.
        /// </summary>
        public byte[] ImageData { get; internal set; }

        public AlsarenImage(int index, int width, int height, byte[] imageData)
        {
            Index     = index;
            Width     = width;
            Height    = height;
            ImageData = imageData;
        }
    }
}
