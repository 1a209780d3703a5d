/*
 * Supplies the shared look of the widgets as static properties: four Verdana fonts at point sizes
 * and a palette of solid colors for backgrounds, gradients, borders, text, lines and buttons.
 * Every getter builds its value again on each read, so nothing is cached or shared between
 * callers. PZControlPainter and PZButton read from it while painting, for example BorderDark and
 * BorderLight for a 3D frame and ForegroundDark for the focus rectangle.
 */
using System.Drawing;

namespace Jalnelin.Widgets
{
    public class Colors
    {
        /// <summary>
        /// Each read constructs a new Font object, so the caller owns the returned font and it is
        /// released only when that caller disposes it. Reading one of these properties inside a
        /// paint handler creates a new font on every paint.
        /// </summary>
        public static Font FontHeading
        { 
            get { return new Font("Verdana", 11F, FontStyle.Bold, GraphicsUnit.Point); } 
        }
        public static Font FontText
        { 
            get { return new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Point); } 
        }
        public static Font FontCaption
        { 
            get { return new Font("Verdana", 10F, FontStyle.Bold, GraphicsUnit.Point); } 
        }
        public static Font FontButton
        { 
            get { return new Font("Verdana", 11F, FontStyle.Bold, GraphicsUnit.Point); } 
        }

        /// <summary>
        /// Color is a value type, so each getter hands out an independent copy built from opaque
        /// RGB components by FromArgb.
        /// </summary>
        public static Color BackgroundLight
        { 
            get {return Color.FromArgb(247, 247, 247); }
        }
        /// <summary>
        /// Returns the same RGB components as BorderDark, but the two are separate properties, so a
        /// change to one does not carry over to the other.
        /// </summary>
        public static Color BackgroundDark
        { 
            get {return Color.FromArgb(142, 178, 178); }
        }

        /// <summary>
        /// The Start and End pairs are the two ends of a gradient; which end lands where depends on
        /// the angle given to the brush.
        /// </summary>
        public static Color BackgroundGradientLightStart
        { 
            get {return Color.FromArgb(244, 244, 244); }
        }
        public static Color BackgroundGradientLightEnd
        { 
            get {return Color.FromArgb(238, 240, 239); }
        }

        public static Color BackgroundGradientDarkStart
        { 
            get {return Color.FromArgb(190, 215, 212); }
        }
        public static Color BackgroundGradientDarkEnd
        { 
            get {return Color.FromArgb(227, 236, 235); }
        }

        public static Color Border
        { 
            get {return Color.FromArgb(106, 156, 157); }
        }
        public static Color BorderDark
        { 
            get {return Color.FromArgb(142, 178, 178); }
        }
        public static Color BorderLight
        { 
            get {return Color.FromArgb(225, 233, 235); }
        }

        public static Color ForegroundDark
        { 
            get {return Color.FromArgb(90, 163, 172); }
        }
        public static Color ForegroundLight
        { 
            get {return Color.FromArgb(158, 180, 177); }
        }
        public static Color ForegroundText
        { 
            get {return Color.FromArgb(41, 113, 128); }
        }
        public static Color ForegroundCaption
        { 
            get {return Color.FromArgb(33, 134, 144); }
        }

        public static Color LineColorLight
        { 
            get {return Color.FromArgb(214, 230, 230); }
        }
        public static Color LineColorDark
        { 
            get {return Color.FromArgb(192, 218, 218); }
        }

        public static Color ButtonBackgroundColorStart
        { 
            get {return Color.FromArgb(98, 160, 188); }
        }

        public static Color ButtonBackgroundColorEnd
        { 
            get {return Color.FromArgb(116, 188, 208); }
        }

        /// <summary>
        /// Every channel of the mouse-over pair is higher than the matching channel of the normal
        /// pair, so the hover gradient is the lighter one.
        /// </summary>
        public static Color ButtonBackgroundColorStartMouseOver
        { 
            get {return Color.FromArgb(175, 219, 234); }
        }
        public static Color ButtonBackgroundColorEndMouseOver
        { 
            get {return Color.FromArgb(220, 246, 253); }
        }

        public static Color ButtonForegroundColor
        { 
            get {return Color.White; }
        }
        public static Color ButtonForegroundColorMouseOver
        { 
            get {return Color.FromArgb(101, 166, 193); }
        }
        public static Color ButtonForegroundShaddow
        { 
            get {return Color.FromArgb(113, 165, 173); }
        }
    }
}
