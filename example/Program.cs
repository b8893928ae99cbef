/*
 * Command-line driver that reads two scale factors and then any number of picture paths, and uses
 * one encoder and one decoder for all of them. Each picture is encoded into a frame, and the
 * frame's bytes are written beside the picture. The frame is then decoded to report its size.
 * Finally it is compressed, decoded again and written a second time.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Alsaren.vCloud.Common.Vid2.Codec.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Two scales plus at least one picture are needed; fewer arguments print the usage
            // line and exit with code 1.
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: <x scale> <y scale> <picture> [<picture> ...]");
                return 1;
            }

            // Scales are parsed with the invariant culture, so "0.5" reads the same on any locale;
            // a malformed number throws.
            var encoder = new AlsarenImageEncoder(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture));
            var decoder = new AlsarenImageDecoder();
            for (var i = 2; i < args.Length; i++)
            {
                AlsarenImage frame;
                using (var bitmap = new Bitmap(args[i]))
                {
                    frame = encoder.Encode(bitmap);
                }

                Console.WriteLine($"{args[i]}: frame {frame.Index}, recorded {frame.Width}x{frame.Height}, {frame.ImageData.Length} bytes");
                // An empty byte array marks a frame that could not be encoded, so no files are
                // written for it.
                if (frame.ImageData.Length == 0)
                {
                    Console.WriteLine($"{args[i]}: could not be encoded");
                    continue;
                }

                File.WriteAllBytes(args[i] + ".encoded.jpg", frame.ImageData);
                using (var decoded = decoder.Decode(frame))
                {
                    Console.WriteLine($"{args[i]}: decoded {decoded.Width}x{decoded.Height}");
                }

                // The lines below read frame.ImageData again, relying on Compress to replace the
                // bytes of this same frame.
                encoder.Compress(frame);
                using (var compressed = decoder.Decode(frame))
                {
                    Console.WriteLine($"{args[i]}: compressed to {frame.ImageData.Length} bytes, {compressed.Width}x{compressed.Height}");
                }
                File.WriteAllBytes(args[i] + ".compressed.jpg", frame.ImageData);
            }

            return 0;
        }
    }
}
