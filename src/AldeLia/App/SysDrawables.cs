/*
 * Builds shared GDI+ drawing assets: colors parsed from hex strings, previous and next button
 * bitmaps for the reader, and page counter bitmaps. Each nav button is a solid 120×36 rectangle
 * from CreateButton, with an arrow image from the resources drawn on top. The four nav bitmaps are
 * static fields, built once when the class is first used. The page counter bitmap is built fresh
 * on each call, with the text centered.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using AldeLia.Properties;

namespace AldeLia.App
{
    public class SysDrawables
    {
        /// <summary>
        /// Static but not const, so it can be reassigned; CreateReaderPageCounterText reads it on
        /// every call.
        /// </summary>
        public static string DEF_SYS_FONT_NAME = "Calibri";

        // -- Colors --

        public static Color COLOR_PRIMARY = MakeColor("#1e88e5");

        public static Color COLOR_LIGHT_GRAY = MakeColor("#dadada");

        public static Color COLOR_BLUE_CONTROLS = MakeColor("#448aff");

        /// <summary>
        /// Static initializers run in declaration order, so the colors must stay above this line;
        /// if moved below, this initializer would read Color.Empty.
        /// </summary>
        public static Bitmap DRAWABLE_READER_NAV_PREV_NORMAL = CreateReaderNavPrevDrawable(COLOR_BLUE_CONTROLS);

        public static Bitmap DRAWABLE_READER_NAV_NEXT_NORMAL = CreateReaderNavNextDrawable(COLOR_BLUE_CONTROLS);

        /// <summary>
        /// The hover variants use COLOR_PRIMARY. All four bitmaps are single shared instances, so
        /// disposing one breaks it for every user.
        /// </summary>
        public static Bitmap DRAWABLE_READER_NAV_PREV_HOVER = CreateReaderNavPrevDrawable(COLOR_PRIMARY);

        public static Bitmap DRAWABLE_READER_NAV_NEXT_HOVER = CreateReaderNavNextDrawable(COLOR_PRIMARY);

        // -- Colors operations --

        public static Color MakeColor(long value)
        {
            // A value below 0x1000000 fits in 24 bits and is read as plain RGB, so an opaque alpha
            // is added: 0x1e88e5 becomes 0xff1e88e5. Larger values are taken to carry their own
            // alpha in the top byte.
            var longValue = value < 0x1000000 ? value + 0xff000000 : value;
            // The int cast keeps the low 32 bits, so 0xff1e88e5 becomes a negative int that
            // FromArgb reads as alpha 0xff and RGB 0x1e88e5.
            return Color.FromArgb((int) longValue);
        }

        public static Color MakeColor(string value)
        {
            // TrimStart removes every leading '#', so "#1e88e5" and "1e88e5" parse the same; a
            // non-hex string makes long.Parse throw.
            var hexValue = value.TrimStart('#');
            return MakeColor(long.Parse(hexValue, NumberStyles.HexNumber));
        }

        
        // -- Drawables creation routines -- 

        public static Bitmap CreateCircle(int size, Color color)
        {
            var bmp = new Bitmap(size, size);
            using (var g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (var brush = new SolidBrush(Color.Transparent))
                {
                    g.FillRectangle(brush, 0, 0, size, size);
                }
                using (var brush = new SolidBrush(color))
                {
                    g.FillEllipse(brush, 0, 0, size, size);
                }
            }
            bmp.MakeTransparent();
            return bmp;
        }

        public static Bitmap CreateButton(int width, int height, Color color)
        {
            var bmp = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (var brush = new SolidBrush(color))
                {
                    g.FillRectangle(brush, 0, 0, width, height);
                }
            }
            // The fill covers every pixel and stays; callers draw the arrow on top afterwards.
            return bmp;
        }

        public static Bitmap CreateReaderNavPrevDrawable(Color color)
        {
            var width = 120;
            var height = 36;
            // CreateButton fills every pixel, so the arrow is drawn over an opaque background.
            var bmp = CreateButton(width, height, color);
            var imgSource = Resources.ic_keyboard_arrow_left_white_18dp_2x;
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // Drawn at x=30, y=0 with no target size given; the next button uses x=32 instead.
                g.DrawImage(imgSource, new PointF(30, 0));
            }
            return bmp;
        }

        public static Bitmap CreateReaderNavNextDrawable(Color color)
        {
            var width = 120;
            var height = 36;
            var bmp = CreateButton(width, height, color);
            var imgSource = Resources.ic_keyboard_arrow_right_white_18dp_2x;
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.DrawImage(imgSource, new PointF(32, 0));
            }
            return bmp;
        }

        public static Bitmap CreateReaderPageCounterText(string text, int width, int height)
        {
            var bmp = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bmp))
            {
                using (var backBrush = new SolidBrush(Color.White))
                {
                    g.FillRectangle(backBrush, 0, 0, width, height);
                }
                using (var textBrush = new SolidBrush(Color.Black))
                {
                    using (var font = new Font(DEF_SYS_FONT_NAME, 18))
                    {
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        g.TextRenderingHint = TextRenderingHint.AntiAlias;

                        // Centering example: width 120, height 36 and a measured size of 40×30
                        // give (40, 3). Text wider than the bitmap gets a negative x and is cut
                        // off on both sides.
                        var sz = g.MeasureString(text, font);
                        var pos = new PointF((width - sz.Width) / 2f, (height - sz.Height) / 2f);
                        g.DrawString(text, font, textBrush, pos);
                    }
                }
            }
            return bmp;
        }

    }
}
