/*
 * Extension methods that attach a Paint handler to a control, so that it draws fixed gray
 * separator lines on every repaint. The About variant draws the same lines except the vertical one
 * at x=374. Registration and drawing both swallow any exception, so a failure just leaves the
 * control without lines.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace NsfToPstConvertor
{
    static class StaticExtensionClass
    {

        #region DrawBorderOnFocused

        public static void DrawBorderOnFocused(this Control control)
        {
            try
            {
                // The throw happens inside the try, so the empty catch absorbs it and a null
                // control is silently ignored.
                if (control == null)
                    throw new ArgumentNullException("control");
                // Each call adds another handler, so calling this twice on one control draws the
                // lines twice per paint.
                control.Paint += new PaintEventHandler(OnControlPaint);
            }
            catch { }
        }


        public static void OnControlPaint(object sender, PaintEventArgs e)
        {
            try
            {
                Control control = (Control)sender;
                Graphics g = e.Graphics;
                RectangleF r = e.Graphics.ClipBounds;
                SolidBrush b = new SolidBrush(Color.DimGray);
                Pen p = new Pen(b, 1f);
                // Coordinates are fixed pixels in the control's own space, whatever its size. The
                // vertical lines run from y=15 to y=60, and the horizontal ones at y=5 and y=70
                // span x=0 to 1350.
                g.DrawLine(p, 85, 15, 85, 60);
                g.DrawLine(p, 181, 15, 181, 60);
                g.DrawLine(p, 278, 15, 278, 60);
                g.DrawLine(p, 374, 15, 374, 60);
                g.DrawLine(p, 0, 5, 1350, 5);
                g.DrawLine(p, 0, 70, 1350, 70);
                p.Dispose();
                b.Dispose();
            }
            catch { }
        }

        #endregion

        #region DrawBorderOnFocusedAbout

        public static void DrawBorderOnFocusedAbout(this Control control)
        {
            try
            {
                if (control == null)
                    throw new ArgumentNullException("control");
                control.Paint += new PaintEventHandler(OnControlPaintAbout);
            }
            catch { }
        }

        public static void OnControlPaintAbout(object sender, PaintEventArgs e)
        {
            try
            {
                Control control = (Control)sender;
                Graphics g = e.Graphics;
                RectangleF r = e.Graphics.ClipBounds;
                SolidBrush b = new SolidBrush(Color.DimGray);
                Pen p = new Pen(b, 1f);
                g.DrawLine(p, 85, 15, 85, 60);
                g.DrawLine(p, 181, 15, 181, 60);
                g.DrawLine(p, 278, 15, 278, 60);
                g.DrawLine(p, 0, 5, 1350, 5);
                g.DrawLine(p, 0, 70, 1350, 70);
                p.Dispose();
                b.Dispose();
            }
            catch { }
        }

        #endregion

    }
}
