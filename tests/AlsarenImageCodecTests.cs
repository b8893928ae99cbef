/*
 * xUnit tests that build solid-colour bitmaps and run them through the encoder and decoder. They
 * check frame numbering, the recorded size, scaling of the encoded pixels, colour survival,
 * failure handling and compression. Each test that encodes creates its own encoder, so frame
 * indexes start at 0.
 */
using System;
using System.Drawing;
using Xunit;

namespace Alsaren.vCloud.Common.Vid2.Codec.Tests
{
    public class AlsarenImageCodecTests
    {
        private static Bitmap MakeBitmap(int width, int height, Color color)
        {
            var bitmap = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
            }
            return bitmap;
        }

        [Fact]
        public void EncodeNumbersFramesAndScalesTheBytes()
        {
            // With both scales at 0.5, a 101x60 bitmap keeps its recorded 101x60 but decodes to
            // 50x30. The recorded size is the source size, and 50.5 comes out as 50.
            var encoder = new AlsarenImageEncoder(0.5f, 0.5f);
            var first   = encoder.Encode(MakeBitmap(101, 60, Color.Red));
            var second  = encoder.Encode(MakeBitmap(40, 20, Color.Red));

            Assert.Equal(new[] { 0, 101, 60 }, new[] { first.Index, first.Width, first.Height });
            Assert.Equal(new[] { 1, 40, 20 }, new[] { second.Index, second.Width, second.Height });
            var decoded = new AlsarenImageDecoder().Decode(first);
            Assert.Equal(new Size(50, 30), decoded.Size);
        }

        [Fact]
        public void EncodeFailureGivesEmptyFrameAndAdvancesIndex()
        {
            // An x scale of 0.001 turns 101 pixels into 0.101, which is expected to fail; the
            // second call still gets index 1.
            var encoder = new AlsarenImageEncoder(0.001f, 1.0f);
            encoder.Encode(MakeBitmap(101, 60, Color.Red));
            var frame = encoder.Encode(MakeBitmap(101, 60, Color.Red));

            Assert.Equal(1, frame.Index);
            Assert.Empty(frame.ImageData);
        }

        [Fact]
        public void DecodeRestoresSizeAndColours()
        {
            var colour  = Color.FromArgb(200, 40, 90);
            var frame   = new AlsarenImageEncoder().Encode(MakeBitmap(64, 48, colour));
            var decoded = new AlsarenImageDecoder().Decode(frame);

            Assert.Equal(new Size(64, 48), decoded.Size);
            var pixel = decoded.GetPixel(32, 24);
            // Lossy encoding may shift each channel slightly, so every channel may differ from the
            // source by up to 8.
            Assert.InRange(pixel.R, colour.R - 8, colour.R + 8);
            Assert.InRange(pixel.G, colour.G - 8, colour.G + 8);
            Assert.InRange(pixel.B, colour.B - 8, colour.B + 8);
        }

        [Fact]
        public void DecodeOfBytesThatAreNoPictureThrows()
        {
            var frame = new AlsarenImage(0, 4, 4, new byte[] { 1, 2, 3, 4 });

            // Reading Width makes the decode happen inside the lambda; four bytes that are no
            // picture are expected to raise ArgumentException.
            Assert.Throws<ArgumentException>(() => new AlsarenImageDecoder().Decode(frame).Width);
        }

        [Fact]
        public void CompressShrinksTallFramesAndKeepsShortOnes()
        {
            var encoder    = new AlsarenImageEncoder();
            var tall       = encoder.Encode(MakeBitmap(1920, 1080, Color.Blue));
            var shortFrame = encoder.Encode(MakeBitmap(101, 60, Color.Blue));
            var bytes      = shortFrame.ImageData;

            // Compress must return the same frame. A 1920x1080 frame comes back at 853x480, since
            // 1920*480/1080 = 853.3 is cut down. A 60-pixel-high frame keeps its bytes.
            Assert.Same(tall, encoder.Compress(tall));
            Assert.Equal(new Size(853, 480), new AlsarenImageDecoder().Decode(tall).Size);
            Assert.Equal(bytes, encoder.Compress(shortFrame).ImageData);
        }
    }
}
