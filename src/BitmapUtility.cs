/*
 * Provides an extension that opens a Graphics on an image with high-quality smoothing and
 * compositing and anti-aliased text.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Alsaren.vCloud.Common.Vid2.Codec
{
    internal static class BitmapUtility
    {
        public static Graphics GetHighQualityGraphics(this Image image)
        {
            // The caller owns the returned Graphics and must dispose it.
            var g = Graphics.FromImage(image);
            g.SmoothingMode      = SmoothingMode.HighQuality;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode  = InterpolationMode.Default;
            g.TextRenderingHint  = TextRenderingHint.AntiAlias;
            return g;
        }
    }
}
