/*
 * Checks the geometry helpers against small hand-built shapes: an L and a U inside a 100 by 100
 * square, plus squares and segments with easy numbers. The same outlines go to two splitters. The
 * MVector3-based splitter returns corner lists. The Point-based splitter returns rectangles, which
 * are flattened to text so that order and sizes compare as one string. The other tests cover start
 * and centre points, segment membership, lengths, angles, rotation, clockwise sorting, outline
 * tracing, point-in-polygon, parallel distance and scaling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Belvelin;
using CaldaRen;
using Xunit;

namespace CaldaRen.Tests
{
    public class GeometryTests
    {
        /// <summary>
        /// Lifts a 2D point onto the z = 0 plane, the only plane these tests use.
        /// </summary>
        private static MVector3 V(float x, float y)
        {
            return new MVector3(x, y, 0);
        }

        /// <summary>
        /// Renders rectangles in their returned order as "[x,y wW dD]", with each number rounded to
        /// two places so float noise cannot fail a comparison.
        /// </summary>
        private static string Text(IEnumerable<DRectangle> rectangles)
        {
            return string.Join(" ", rectangles.Select(r => string.Format("[{0},{1} w{2} d{3}]",
                Math.Round(r.Point.X, 2), Math.Round(r.Point.Y, 2), Math.Round(r.Width, 2), Math.Round(r.Depth, 2))));
        }

        /// <summary>
        /// The L is a bottom strip 100 wide and 40 deep, with a 40-wide arm up the left side to y =
        /// 100.
        /// </summary>
        private static readonly Point[] LOutline = { new Point(0, 0), new Point(100, 0), new Point(100, 40), new Point(40, 40), new Point(40, 100), new Point(0, 100) };
        /// <summary>
        /// The U is a 100 by 100 square with the notch from x 30 to 70 cut down to y = 30. That
        /// leaves a 30-deep base and two 30-wide legs.
        /// </summary>
        private static readonly Point[] UOutline = { new Point(0, 0), new Point(100, 0), new Point(100, 100), new Point(70, 100), new Point(70, 30), new Point(30, 30), new Point(30, 100), new Point(0, 100) };

        [Fact]
        public void GetRectangle_Variant_SplitsLOutlineIntoRectangles()
        {
            var points = LOutline.Select(p => V((float)p.X, (float)p.Y)).ToList();
            var rectangles = ComputeFigure.GetRectangle_Variant(points);
            Assert.Equal(2, rectangles.Count);
            // Each rectangle comes back as four corners, starting at its lower-left and going up
            // its left side first. The 100 by 40 strip comes before the 40 by 60 arm.
            Assert.Equal(new[] { V(0, 0), V(0, 40), V(100, 40), V(100, 0) }, rectangles[0]);
            Assert.Equal(new[] { V(0, 40), V(0, 100), V(40, 100), V(40, 40) }, rectangles[1]);
        }

        [Fact]
        public void DisassembleRect_SplitsOutlinesInAnyOrderAndRotation()
        {
            const string u = "[0,0 w100 d30] [0,30 w30 d70] [70,30 w30 d70]";
            // Walking the U forwards or backwards yields the same three pieces: the base first,
            // then the left leg, then the right leg.
            Assert.Equal(u, Text(new DisassembleRect().GetRectangle_Variant(UOutline.ToList())));
            Assert.Equal(u, Text(new DisassembleRect().GetRectangle_Variant(Enumerable.Reverse(UOutline).ToList())));
            // The U opening to the right and downwards.
            Assert.Equal("[0,0 w30 d100] [30,70 w70 d30] [30,0 w70 d30]", Text(new DisassembleRect().GetRectangle_Variant(new List<Point>
            {
                new Point(0, 0), new Point(100, 0), new Point(100, 30), new Point(30, 30),
                new Point(30, 70), new Point(100, 70), new Point(100, 100), new Point(0, 100)
            })));
            // With the opening at the bottom, the solid bar is at the top. It is listed first,
            // then the right leg, then the left one.
            Assert.Equal("[0,70 w100 d30] [70,0 w30 d70] [0,0 w30 d70]", Text(new DisassembleRect().GetRectangle_Variant(new List<Point>
            {
                new Point(0, 0), new Point(30, 0), new Point(30, 70), new Point(70, 70),
                new Point(70, 0), new Point(100, 0), new Point(100, 100), new Point(0, 100)
            })));

            const string l = "[0,0 w100 d40] [0,40 w40 d60]";
            Assert.Equal(l, Text(new DisassembleRect().GetRectangle_Variant(LOutline.ToList())));
            Assert.Equal(l, Text(new DisassembleRect().GetRectangle_Variant(Enumerable.Reverse(LOutline).ToList())));
            // This L is mirrored so its arm stands at the right. The full-height 40 by 100 piece
            // is listed first and the remaining 60 by 40 strip second.
            Assert.Equal("[60,0 w40 d100] [0,0 w60 d40]", Text(new DisassembleRect().GetRectangle_Variant(new List<Point>
            {
                new Point(0, 0), new Point(100, 0), new Point(100, 100), new Point(60, 100), new Point(60, 40), new Point(0, 40)
            })));
            Assert.Equal("[60,0 w40 d100] [0,60 w60 d40]", Text(new DisassembleRect().GetRectangle_Variant(new List<Point>
            {
                new Point(0, 60), new Point(60, 60), new Point(60, 0), new Point(100, 0), new Point(100, 100), new Point(0, 100)
            })));
            Assert.Equal("[0,60 w100 d40] [0,0 w40 d60]", Text(new DisassembleRect().GetRectangle_Variant(new List<Point>
            {
                new Point(0, 0), new Point(40, 0), new Point(40, 60), new Point(100, 60), new Point(100, 100), new Point(0, 100)
            })));

            // The plain GetRectangle gives no rectangles for two points, which enclose no area.
            Assert.Empty(new DisassembleRect().GetRectangle(new List<Point> { new Point(0, 0), new Point(1, 1) }));
        }

        [Fact]
        public void DisassembleRect_CloneCopiesTheList()
        {
            var original = new List<DRectangle> { new DRectangle { Width = 5 } };
            // Changing the copy's element must leave the original at 5, so Clone has to duplicate
            // each DRectangle, not just the list holding them.
            var copy = DisassembleRect.Clone<DRectangle>(original);
            copy[0].Width = 7;
            Assert.Equal(5, original[0].Width);
        }

        [Fact]
        public void Points_StartCentreSegmentLengthAndAngle()
        {
            var square = new List<MVector3> { V(10, 0), V(0, 0), V(0, 10), V(10, 10) };
            // The start point of this unordered square is the origin corner, not the first point
            // listed.
            Assert.Equal(V(0, 0), ComputeFigure.GetStartPoint(square));
            Assert.Equal(V(5, 5), ComputeFigure.GetCenterPoint(square));
            // A point 0.05 off the segment still counts as on it, and one a whole unit off does
            // not. (11,0) lies on the same line but past the end and is rejected too, so the check
            // is bounded by the endpoints.
            Assert.True(ComputeFigure.GetPointIsInLine(V(0, 0), V(10, 0), V(5, 0.05f)));
            Assert.False(ComputeFigure.GetPointIsInLine(V(0, 0), V(10, 0), V(5, 1)));
            Assert.False(ComputeFigure.GetPointIsInLine(V(0, 0), V(10, 0), V(11, 0)));
            Assert.Equal(5, ComputeFigure.GetLineLen(V(0, 0), V(3, 4)), 6);
            Assert.Equal(0, ComputeFigure.GetLineLen(V(1, 1), V(1, 1)));
            // Angles are in degrees, measured counterclockwise from the positive x axis and kept
            // within 0 to 360, so (1,-1) gives 315 rather than -45.
            Assert.Equal(45, ComputeFigure.GetAngleOfX(V(0, 0), V(1, 1)), 6);
            Assert.Equal(135, ComputeFigure.GetAngleOfX(V(0, 0), V(-1, 1)), 6);
            Assert.Equal(225, ComputeFigure.GetAngleOfX(V(0, 0), V(-1, -1)), 6);
            Assert.Equal(315, ComputeFigure.GetAngleOfX(V(0, 0), V(1, -1)), 6);
            // Rotating (1,0) by 90 about the origin lands on (0,1), so positive degrees turn
            // counterclockwise.
            var rotated = ComputeFigure.RotatePoint(V(1, 0), V(0, 0), 90);
            Assert.Equal(0, rotated.x, 4);
            Assert.Equal(1, rotated.y, 4);
        }

        [Fact]
        public void Outlines_SortClockwiseAndTraceTheSmallestPolygon()
        {
            // A square away from the origin sorts like the same square around it.
            var centred = new List<MVector3> { V(5, 5), V(-5, -5), V(5, -5), V(-5, 5) };
            var shifted = centred.Select(p => V(p.x + 15, p.y + 15)).ToList();
            // Sorting rearranges the list passed in rather than returning a new one.
            ComputeFigure.ClockwiseSortPoints(centred);
            ComputeFigure.ClockwiseSortPoints(shifted);
            Assert.Equal(centred.Select(p => V(p.x + 15, p.y + 15)), shifted);

            // At (30,100) the U's next corner is the turn down to (30,30), not (70,100) straight on.
            var u = Enumerable.Reverse(UOutline).Select(p => V((float)p.X, (float)p.Y)).ToList();
            // The traced outline starts at the origin and runs up the left edge first.
            Assert.Equal(new[] { V(0, 0), V(0, 100), V(30, 100), V(30, 30), V(70, 30), V(70, 100), V(100, 100), V(100, 0) },
                ComputeFigure.GetSmallestPolygon(u));
        }

        [Fact]
        public void Polygons_InsideParallelDistanceAndScaling()
        {
            var square = new List<MVector3> { V(0, 0), V(10, 0), V(10, 10), V(0, 10) };
            Assert.True(ComputeFigure.IsInPolygon(V(5, 5), square));
            Assert.False(ComputeFigure.IsInPolygon(V(15, 5), square));
            // A point on the boundary, (10,5) on the right edge, counts as inside.
            Assert.True(ComputeFigure.IsInPolygon(V(10, 5), square));

            Assert.Equal(5, ComputeFigure.GetParallelLineDistance(V(0, 0), V(10, 0), V(0, 5), V(10, 5)), 6);
            // Reversing the second segment makes the result -1, so the segments must run the same
            // way to be measured.
            Assert.Equal(-1, ComputeFigure.GetParallelLineDistance(V(0, 0), V(10, 0), V(10, 5), V(0, 5)));
            // Vertical segments work as well: x = 0 and x = 5 are 5 apart.
            Assert.Equal(5, ComputeFigure.GetParallelLineDistance(V(0, 0), V(0, 10), V(5, 0), V(5, 10)), 6);

            // For these points centred on the origin, each one moves to twice its distance: (3,4),
            // 5 away, becomes (6,8), 10 away.
            Assert.Equal(new[] { V(0, -2), V(2, 0), V(0, 2), V(-2, 0) },
                ComputeFigure.ScaleLine(new List<MVector3> { V(0, -1), V(1, 0), V(0, 1), V(-1, 0) }, 2));
            var diagonal = ComputeFigure.ScaleLine(new List<MVector3> { V(3, 4), V(-3, -4) }, 2);
            Assert.Equal(6, diagonal[0].x, 4);
            Assert.Equal(8, diagonal[0].y, 4);
            Assert.Equal(-6, diagonal[1].x, 4);
            Assert.Equal(-8, diagonal[1].y, 4);
        }
    }
}
