/*
 * Paints the grid configuration preview onto a GDI+ surface. It asks the configuration for every
 * preview line inside the visible clip bounds and then draws each line by its type. Origin markers
 * become filled squares. Grid lines become dashed lines or arcs. Labels become solid leaf lines
 * and circles with centred text. The two pens are shared across lines and get their colour and
 * dash pattern again for each line. An exception on one line is swallowed, so the remaining lines
 * are still drawn.
 */
using System;
using System.Drawing;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.PreViewClasses;

internal class PreViewPainter
{
    public enum TypeofPreview
    {
        RectanglePreview,
        RadiusPreview
    };

    private Graphics m_graphicsToDraw;
    private GridConfiguration m_config;
    /// <summary>
    /// Margin passed to GetAllLinesForPreview together with the clip bounds.
    /// </summary>
    private static int offsetMargin = 20;
    internal bool DrawPreviewOnly = false;

    public PreViewPainter(Graphics graphics, GridConfiguration config)
    {
        m_graphicsToDraw = graphics;
        m_config = config;
    }

    public Graphics Graphics => m_graphicsToDraw;

    public void Draw()
    {
        Brush brush = Brushes.Purple;
        using var penDash = new Pen(brush);
        // This pattern is replaced before any grid line is drawn, because each grid line sets its
        // own.
        penDash.DashPattern = new float[] { 5, 2, 15, 4 };

        using var penSolid = new Pen(brush);
        penSolid.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

        var allLines = m_config.GetAllLinesForPreview(Graphics.VisibleClipBounds, offsetMargin);
        foreach (var line in allLines)
            try
            {
                if (line.Type == Line.LineType.OPointDrawing)
                {
                    using var brushA = new SolidBrush(Color.FromArgb(0, 0, 255));
                    // A 12 × 12 square centred on the midpoint. A midpoint at (100,50) gives a
                    // square with its corner at (94,44).
                    Graphics.FillRectangle(brushA,
                        new Rectangle((int)line.MidPoint.X - 6, (int)line.MidPoint.Y - 6, 12, 12));
                }

                if (line.Type == Line.LineType.GridLine)
                {
                    // Lines being edited get a purple short-dash pen, and the others a dark grey
                    // long-dash pen. Both branches set colour and pattern, because the pen carries
                    // over from the previous line.
                    if (line.ExtendAttributes.IsEditing)
                    {
                        penDash.Color = Color.FromArgb(153, 51, 255);
                        penDash.DashPattern = new float[] { 3, 3, 3, 3 };
                    }
                    else
                    {
                        penDash.Color = Color.FromArgb(51, 51, 51);
                        penDash.DashPattern = new float[] { 5, 2, 15, 4 };
                    }

                    if (!line.IsArc)
                    {
                        Graphics.DrawLine(penDash, line.StartPoint.ToPoint(), line.EndPoint.ToPoint());
                    }
                    else if (line.IsArc)
                    {
                        // DrawArc takes the bounding square of the whole circle and angles in
                        // degrees. A clockwise arc is given a negative sweep, which matches how
                        // Line.EndPoint winds. A start angle of π/2 becomes 90.
                        var rect = new Rectangle((int)(line.MidPoint.X - line.R),
                            (int)(line.MidPoint.Y - line.R),
                            (int)(2 * line.R), (int)(2 * line.R));
                        if (line.ExtendAttributes.IsClockWise)
                            Graphics.DrawArc(penDash, rect,
                                (float)(line.StartAngle * 180 / Math.PI), -(float)(line.SweepAngle * 180 / Math.PI));
                        else
                            Graphics.DrawArc(penDash, rect, (float)(line.StartAngle * 180 / Math.PI),
                                (float)(line.SweepAngle * 180 / Math.PI));
                    }
                }

                if (line.Type == Line.LineType.LabelDrawing)
                {
                    if (line.ExtendAttributes.IsEditing)
                        penSolid.Color = Color.FromArgb(153, 51, 255);
                    else
                        penSolid.Color = Color.FromArgb(51, 51, 51);
                    if (line.IsArc)
                    {
                        var r = line.R;
                        if (r <= 0) continue;
                        // Reads LeftTopLabel, which LabelInfomation sets on its circle. If it is
                        // missing, the exception is swallowed and the line is skipped.
                        var content = line.ExtendAttributes.LeftTopLabel.Text;
                        // The font size grows with the radius and shrinks with the DPI. A radius
                        // of 30 at 96 DPI gives 60 / 2.88 ≈ 20.8.
                        using var font = new Font(SystemFonts.DialogFont.FontFamily,
                            (float)(r * 2 / (3 * (Graphics.DpiX / 100))), FontStyle.Regular);
                        var textWidth = (int)Graphics.MeasureString(content, font).Width;
                        var textHeight = font.Height;
                        // Takes half the measured width and height off the centre, so the text
                        // sits in the middle of the circle.
                        var dOriginPoint = new DPoint(line.MidPoint.X - textWidth / 2, line.MidPoint.Y - textHeight / 2);
                        using var textBrush = new SolidBrush(penSolid.Color);
                        Graphics.DrawString(content, font, textBrush, dOriginPoint.ToPoint());
                        var rect = new Rectangle((int)(line.MidPoint.X - r), (int)(line.MidPoint.Y - r),
                            (int)(2 * r), (int)(2 * r));
                        if (line.ExtendAttributes.IsClockWise)
                            Graphics.DrawArc(penSolid, rect,
                                (float)(line.StartAngle * 180 / Math.PI), -(float)(line.SweepAngle * 180 / Math.PI));
                        else
                            Graphics.DrawArc(penSolid, rect,
                                (float)(line.StartAngle * 180 / Math.PI), (float)(line.SweepAngle * 180 / Math.PI));
                    }
                    else
                    {
                        // Straight label parts, such as the leaf line from the grid line to the
                        // bubble.
                        Graphics.DrawLine(penSolid, line.StartPoint.ToPoint(), line.EndPoint.ToPoint());
                    }
                }
            }
            catch (Exception)
            {
            }
    }
}
