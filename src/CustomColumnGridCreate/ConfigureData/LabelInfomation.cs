/*
 * Builds the bubble for a grid line label from two points, its text and an extension length. It
 * makes a short leaf line and a full-circle arc, both typed LabelDrawing and both pointing back to
 * this label through LeftTopLabel, so a painter can reach the text from either shape.
 */
using System;

namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

internal class LabelInfomation
{
    private double m_bubbleExtension = SystemDefaultGridLineSetting.BubbleExtention;

    /// <summary>
    /// Valid is false when the two points fall within the fuzzy tolerance of DPoint equality. The
    /// points are copied, so later changes to the caller's points have no effect here.
    /// </summary>
    internal LabelInfomation(DPoint from, DPoint to, string text, double bubbleExtension)
    {
        if (from == to)
            Valid = false;
        else
            Valid = true;
        Frompoint = from.GetCopy();
        EdgePoint = to.GetCopy();
        m_bubbleExtension = bubbleExtension;
        Text = text;
        // The circle's radius is 1.5 text heights scaled by the annotation scale. For example, a
        // text height of 2 and a scale of 1 give a buffer of 3.
        var circleBuffer = AecColumnGridExUtilities.GetTextHeight() * 1.5 * AecColumnGridExUtilities.GetAnnotationScale();
        // The leaf line uses the extension minus the buffer. With an extension of 10 and a buffer
        // of 3 it gets 7, and the circle is centred on the end of the line built with the full 10.
        var shortLine = CalculateUtility.getExtendLine(Frompoint, EdgePoint, bubbleExtension - circleBuffer);
        // If the extension is not larger than the buffer, there is no room for a leaf, so the leaf
        // is flagged as duplicated.
        if (bubbleExtension <= circleBuffer) shortLine.ExtendAttributes.IsDuplicated = true;

        shortLine.Type = Line.LineType.LabelDrawing;
        shortLine.ExtendAttributes.LeftTopLabel = this;
        LeafLine = shortLine;
        var longLine = CalculateUtility.getExtendLine(Frompoint, EdgePoint, bubbleExtension);
        // The arc constructor takes the centre first, then a point on the circle one buffer to the
        // right, and a sweep of 2π, which closes the circle.
        var circle = new Line(longLine.EndPoint, new DPoint(longLine.EndPoint.X + circleBuffer, longLine.EndPoint.Y),
            2 * Math.PI);
        circle.ExtendAttributes.LeftTopLabel = this;
        circle.Type = Line.LineType.LabelDrawing;
        CircleLine = circle;
    }

    public DPoint Frompoint { get; set; }

    public DPoint EdgePoint { get; set; }

    public Line LeafLine { get; set; }

    public Line CircleLine { get; set; }

    public string Text { get; set; }

    public bool Valid { get; set; }

    public LabelInfomation GetCopy()
    {
        // The copy runs the constructor again, so its leaf, circle and Valid are recomputed from
        // the current text height and annotation scale.
        return new LabelInfomation(Frompoint, EdgePoint, Text, m_bubbleExtension);
    }
}
