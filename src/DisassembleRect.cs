/*
 * Splits a right-angled outline given by 6 or 8 corner points into rectangles, each a corner Point
 * with a Width and a Depth. GetRectangle_Variant runs the whole path. It orders the raw points
 * into a walk around the outline and turns that walk to start on a chosen edge. It then rotates
 * the points about the origin in quarter turns until the first edge runs toward larger X, passes
 * them to GetRectangle, and rotates the rectangles back, correcting their corners and sides. Y
 * grows downward, since GetOrientation calls a rise in Y "down".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
namespace CaldaRen
{
    /// <summary>
    /// Has no fields, so every result depends only on the arguments; the ordering helpers do remove
    /// items from the list they are handed.
    /// </summary>
    public class DisassembleRect
    {
        #region "Published Function"
        /// <summary>
        /// 主函数
        /// </summary>
        public List<DRectangle> GetRectangle(List<Point> pointList)
        {
            // Any count other than 6 or 8 falls through and returns this empty list, not null.
            List<DRectangle> rectangleList = new List<DRectangle>();
            if (pointList.Count == 6)
            {
                rectangleList = GetRectangle_1Basic(pointList);
            }
            else if (pointList.Count == 8)
            {
                rectangleList = GetRectangle_2Basic(pointList);
            }
            return rectangleList;
        }
        /// <summary>
        /// Expects an L-shaped walk from the top-left corner whose first edge goes toward larger X;
        /// candidate one cuts across at p3.Y, candidate two cuts down at p3.X. Example:
        /// (0,0),(10,0),(10,5),(4,5),(4,12),(0,12) gives 10x5 and 4x7 against 4x12 and 6x5, so
        /// areas 50 and 28 against 48 and 30.
        /// </summary>
        public List<DRectangle> GetRectangle_1Basic(List<Point> pointList)
        {
            #region "第一种"
            List<DRectangle> rectangleList1 = new List<DRectangle>();
            rectangleList1.Add(new DRectangle() { Point = new Point(pointList[0].X, pointList[0].Y), Width = pointList[1].X - pointList[0].X, Depth = pointList[2].Y - pointList[1].Y });
            rectangleList1.Add(new DRectangle() { Point = new Point(pointList[0].X, pointList[3].Y), Width = pointList[3].X - pointList[0].X, Depth = pointList[4].Y - pointList[3].Y });

            List<DRectangle> rectangleList2 = new List<DRectangle>();
            rectangleList2.Add(new DRectangle() { Point = new Point(pointList[0].X, pointList[0].Y), Width = pointList[3].X - pointList[0].X, Depth = pointList[5].Y - pointList[0].Y });
            rectangleList2.Add(new DRectangle() { Point = new Point(pointList[3].X, pointList[0].Y), Width = pointList[1].X - pointList[3].X, Depth = pointList[2].Y - pointList[1].Y });
            #endregion

            #region "查出面积最大的判断"
            // Sorting by area and taking the first yields the largest rectangle in each candidate,
            // so the choice rests on the biggest piece, not the total; in the example 50 beats 48.
            var area1 = rectangleList1.OrderByDescending(i => i.Width * i.Depth).Select(i => i.Width * i.Depth).FirstOrDefault();
            var area2 = rectangleList2.OrderByDescending(i => i.Width * i.Depth).Select(i => i.Width * i.Depth).FirstOrDefault();
            // On equal largest areas the first candidate wins.
            return area1 >= area2 ? rectangleList1 : rectangleList2;
            #endregion
        }
        /// <summary>
        /// Expects an eight-point walk from the top-left corner with the first edge toward larger
        /// X, and tries four cuts of three rectangles each. Example U:
        /// (0,0),(10,0),(10,8),(7,8),(7,4),(3,4),(3,8),(0,8) gives largest pieces of 40, 24, 28 and
        /// 28, so the first list (10x4, 3x4, 3x4) is returned.
        /// </summary>
        public List<DRectangle> GetRectangle_2Basic(List<Point> pointList)
        {
            #region "第一种"
            List<DRectangle> rectangleList1 = new List<DRectangle>();
            rectangleList1.Add(new DRectangle() { Point = new Point(pointList[0].X, pointList[0].Y), Width = pointList[1].X - pointList[0].X, Depth = pointList[4].Y - pointList[1].Y });
            rectangleList1.Add(new DRectangle() { Point = new Point(pointList[0].X, pointList[5].Y), Width = pointList[5].X - pointList[0].X, Depth = pointList[6].Y - pointList[5].Y });
            rectangleList1.Add(new DRectangle() { Point = new Point(pointList[4].X, pointList[4].Y), Width = pointList[2].X - pointList[3].X, Depth = pointList[3].Y - pointList[4].Y });

            List<DRectangle> rectangleList2 = new List<DRectangle>();
            rectangleList2.Add(new DRectangle() { Point = new Point(pointList[0].X, pointList[0].Y), Width = pointList[5].X - pointList[0].X, Depth = pointList[7].Y - pointList[0].Y });
            rectangleList2.Add(new DRectangle() { Point = new Point(pointList[5].X, pointList[0].Y), Width = pointList[4].X - pointList[5].X, Depth = pointList[5].Y - pointList[0].Y });
            rectangleList2.Add(new DRectangle() { Point = new Point(pointList[4].X, pointList[0].Y), Width = pointList[2].X - pointList[3].X, Depth = pointList[2].Y - pointList[1].Y });

            List<DRectangle> rectangleList3 = new List<DRectangle>();
            rectangleList3.Add(new DRectangle() { Point = new Point(pointList[0].X, pointList[0].Y), Width = pointList[5].X - pointList[0].X, Depth = pointList[7].Y - pointList[0].Y });
            rectangleList3.Add(new DRectangle() { Point = new Point(pointList[5].X, pointList[0].Y), Width = pointList[1].X - pointList[5].X, Depth = pointList[5].Y - pointList[0].Y });
            rectangleList3.Add(new DRectangle() { Point = new Point(pointList[4].X, pointList[4].Y), Width = pointList[2].X - pointList[3].X, Depth = pointList[2].Y - pointList[4].Y });

            List<DRectangle> rectangleList4 = new List<DRectangle>();
            rectangleList4.Add(new DRectangle() { Point = new Point(pointList[0].X, pointList[0].Y), Width = pointList[4].X - pointList[0].X, Depth = pointList[4].Y - pointList[0].Y });
            rectangleList4.Add(new DRectangle() { Point = new Point(pointList[0].X, pointList[5].Y), Width = pointList[5].X - pointList[0].X, Depth = pointList[6].Y - pointList[5].Y });
            rectangleList4.Add(new DRectangle() { Point = new Point(pointList[4].X, pointList[0].Y), Width = pointList[2].X - pointList[3].X, Depth = pointList[2].Y - pointList[1].Y });
            #endregion

            #region "查出面积最大的判断"
            var area1 = rectangleList1.OrderByDescending(i => i.Width * i.Depth).Select(i => i.Width * i.Depth).FirstOrDefault();
            var area2 = rectangleList2.OrderByDescending(i => i.Width * i.Depth).Select(i => i.Width * i.Depth).FirstOrDefault();
            var area3 = rectangleList3.OrderByDescending(i => i.Width * i.Depth).Select(i => i.Width * i.Depth).FirstOrDefault();
            var area4 = rectangleList4.OrderByDescending(i => i.Width * i.Depth).Select(i => i.Width * i.Depth).FirstOrDefault();
            // Sorting then reversing puts the largest of the four maxima first.
            var list = new List<double>() { area1, area2, area3, area4 };
            list.Sort();
            list.Reverse();

            // Exact double equality holds because the compared values are the same computed
            // numbers; ties go to the lower-numbered candidate.
            if (list.FirstOrDefault() == area1)
                return rectangleList1;
            else if (list.FirstOrDefault() == area2)
                return rectangleList2;
            else if (list.FirstOrDefault() == area3)
                return rectangleList3;
            else
                return rectangleList4;
            #endregion
        }
        /// <summary>
        /// Rotates a point about a pivot by moving it along the chord between it and its image; a
        /// point at the origin comes back unchanged with the angle not negated. Example: (10,0)
        /// about (0,0) by π/2 gives chord −14.142, aTotal π/4, and lands on (0,10).
        /// </summary>
        private Tuple<Point, double> RotateFunc(Point rectangleAngle, Point point, double rotateAngle)
        {
            //── 点的逆向旋转
            //    对于点的旋转，因为跟坐标轴是对称的，因此可以把逆时针旋转理解为顺时针旋转  
            //    顺时针旋转计算也是如此  
            //旋转公式：  
            //(x1, y1)  
            //(x2, y2)  
            //angle  
            //x2 = x1 * cos(angle) - y1 * sin(angle);  
            //x3 = x1 * sin(angle) + y1 * cos(angle);  
            //利用上面的旋转公式可以计算得：  
            //    x2 > x1  
            //y2 > y1逆时针旋转  
            //y2 < y1顺时针旋转  
            //    x2 < x1  
            //y2 > y1顺时针旋转  
            //y2 < y1逆时针旋转  
            if (rectangleAngle.X == 0 && rectangleAngle.Y == 0)
                return new Tuple<Point, double>(rectangleAngle, rotateAngle);
            else
            {
                // The angle is negated before use, and the negated value is what is returned in
                // Item2; callers here only read Item1.
                rotateAngle = -rotateAngle;
                var distance = Math.Sqrt(Math.Pow(rectangleAngle.X - point.X, 2) + Math.Pow(rectangleAngle.Y - point.Y, 2));
                // Chord length is 2·sin(θ/2)·r, the straight distance from the point to its
                // rotated position; a negative angle makes it negative, which flips the move.
                var movingDistance = 2 * Math.Sin(rotateAngle / 2) * distance;
                Point finalPoint;
                // The four branches split on which side of the pivot the point lies; a point level
                // with the pivot divides by zero, and Atan of the resulting infinity gives π/2
                // while Atan of zero gives 0.
                if (rectangleAngle.Y >= point.Y)
                {
                    if (rectangleAngle.X >= point.X)
                    {
                        //x2 > x1逆时针旋转  
                        //y2 < y1顺时针旋转 
                        var tanA = Math.Atan(Math.Abs(rectangleAngle.X - point.X) / Math.Abs(rectangleAngle.Y - point.Y));
                        // The chord leaves the point at half the rotation angle plus the point's
                        // own bearing, so the sine and cosine of aTotal split it into X and Y
                        // moves.
                        var aTotal = 0.5 * rotateAngle + tanA;
                        #region "横竖轴的移动"
                        var intY = movingDistance * Math.Sin(aTotal);
                        var intX = movingDistance * Math.Cos(aTotal);
                        #endregion
                        finalPoint = new Point()
                        {
                            X = rectangleAngle.X + intX,
                            Y = rectangleAngle.Y - intY
                        };
                    }
                    else
                    {
                        //y2 < y1顺时针旋转
                        var tanA = Math.Atan(Math.Abs(rectangleAngle.Y - point.Y) / Math.Abs(rectangleAngle.X - point.X));
                        var aTotal = 0.5 * rotateAngle + tanA;
                        #region "横竖轴的移动"
                        var intY = movingDistance * Math.Cos(aTotal);
                        var intX = movingDistance * Math.Sin(aTotal);
                        #endregion
                        finalPoint = new Point() { X = rectangleAngle.X + intX, Y = rectangleAngle.Y + intY };
                    }
                }
                else
                {
                    if (rectangleAngle.X >= point.X)
                    {
                        //y2 < y1逆时针旋转  
                        var tanA = Math.Atan(Math.Abs(rectangleAngle.Y - point.Y) / Math.Abs(rectangleAngle.X - point.X));
                        var aTotal = 0.5 * rotateAngle + tanA;
                        #region "横竖轴的移动"
                        var intY = movingDistance * Math.Cos(aTotal);
                        var intX = movingDistance * Math.Sin(aTotal);
                        #endregion
                        finalPoint = new Point()
                        {
                            X = rectangleAngle.X - intX,
                            Y = rectangleAngle.Y - intY
                        };
                    }
                    else
                    {
                        //y2 > y1顺时针旋转
                        var tanA = Math.Atan(Math.Abs(rectangleAngle.X - point.X) / Math.Abs(rectangleAngle.Y - point.Y));
                        var aTotal = 0.5 * rotateAngle + tanA;
                        #region "横竖轴的移动"
                        var intY = movingDistance * Math.Sin(aTotal);
                        var intX = movingDistance * Math.Cos(aTotal);
                        #endregion
                        finalPoint = new Point()
                        {
                            X = rectangleAngle.X - intX,
                            Y = rectangleAngle.Y + intY
                        };
                    }
                }
                // Only this branch returns the negated angle; the origin shortcut returns it as
                // passed.
                return new Tuple<Point, double>(finalPoint, rotateAngle);
            }
        }
        public List<DRectangle> GetRectangle_Variant(List<Point> pointList)
        {
            #region "Pre-Proccess"
            // PointListSetOrder_2 removes each point once it is placed, so it gets a copy and the
            // caller's list stays as it was.
            pointList = PointListSetOrder_2(pointList.ToList());
            // Only 8- and 6-point walks are realigned; other counts go on as ordered and
            // GetRectangle then returns an empty list.
            if (pointList.Count == 8)
                pointList = Pre_Proccess(pointList);
            else if (pointList.Count == 6)
                pointList = Pre_Proccess2(pointList);
            // Rotations pivot on the origin, and points at the origin stay fixed, as a true
            // rotation would leave them.
            Point zero = new Point(0, 0);
            #endregion
            #region "Basic"
            List<Point> newPointList = new List<Point>();
            // First edge already runs toward larger X, so the points can be decomposed without
            // rotating.
            if (pointList[0].X < pointList[1].X)
            {
                return GetRectangle(pointList);
            }
            else if (pointList[0].Y > pointList[1].Y)
            {
                // First edge runs toward smaller Y; turning each point by π/2 maps (x,y) toward
                // (−y,x), e.g. (10,0) to (0,10), so that edge runs toward larger X.
                foreach (var i in pointList)
                {
                    newPointList.Add(RotateFunc(i, zero, Math.PI / 2).Item1);
                }
                var rectList = GetRectangle(newPointList);
                #region "旋转回去"
                foreach (var i in rectList)
                {
                    // Rotating by −π/2 undoes the turn, e.g. (0,10) back to (10,0), but only for
                    // the stored corner.
                    i.Point = RotateFunc(i.Point, zero, -Math.PI / 2).Item1;
                }
                #endregion
                #region "纠正错误"
                // After the turn back the stored corner is the largest-Y one and the sides are
                // swapped, so Width and Depth trade places and Y moves up by the new Depth to
                // reach the smallest-X, smallest-Y corner.
                for (var i = 0; i < rectList.Count; i++)
                {
                    var rect = rectList[i];
                    var x = rect.Width;
                    rect.Width = rect.Depth;
                    rect.Depth = x;
                    rect.Point = new Point(rect.Point.X, rect.Point.Y - rect.Depth);
                }
                #endregion
                return rectList;
            }
            else if (pointList[0].X > pointList[1].X)
            {
                foreach (var i in pointList)
                    newPointList.Add(RotateFunc(i, zero, Math.PI).Item1);
                var rectList = GetRectangle(newPointList);
                #region "旋转回去"
                foreach (var i in rectList)
                    i.Point = RotateFunc(i.Point, zero, -Math.PI).Item1;
                #endregion
                #region "纠正错误"
                foreach (var i in rectList)
                {
                    // A half turn carries back the opposite corner, so both the Width and the
                    // Depth are subtracted.
                    i.Point = new Point(i.Point.X - i.Width, i.Point.Y - i.Depth);
                }
                #endregion
                return rectList;
            }
            else if (pointList[0].Y < pointList[1].Y)
            {
                foreach (var i in pointList)
                    newPointList.Add(RotateFunc(i, zero, -Math.PI / 2).Item1);
                var rectList = GetRectangle(newPointList);
                #region "旋转回去"
                foreach (var i in rectList)
                    i.Point = RotateFunc(i.Point, zero, Math.PI / 2).Item1;
                #endregion
                #region "纠正错误"
                foreach (var i in rectList)
                {
                    var x = i.Width;
                    i.Width = i.Depth;
                    i.Depth = x;
                    // After this quarter turn the stored corner is the largest-X one, so the sides
                    // swap and X moves left by the new Width.
                    i.Point = new Point(i.Point.X - i.Width, i.Point.Y);
                }
                #endregion
                return rectList;
            }
            // Reached when the first two points share a position, since every other case meets one
            // branch.
            return null;
            #endregion
        }
        /// <summary>
        /// 将8个点的坐标重新排列，
        /// 使列表从只出现一次的方向的那条边开始
        /// </summary>
        private List<Point> Pre_Proccess(List<Point> pointlist)
        {
            // Copies the points and repeats the first at the end, so the eight directions include
            // the closing edge from the last point back to the first.
            List<Point> newpointList = new List<Point>();
            List<Point> newerpointList = new List<Point>();
            foreach (var i in pointlist)
                newpointList.Add(new Point(i.X, i.Y));
            newpointList.Add(new Point(pointlist.FirstOrDefault().X, pointlist.FirstOrDefault().Y));
            List<Orientation> orientationlist = new List<Orientation>();
            for (var i = 0; i < newpointList.Count - 1; i++)
            {
                orientationlist.Add(GetOrientation(newpointList[i], newpointList[i + 1]));
            }
            var upCount = orientationlist.Where(i => i == Orientation.up).Count();
            var downCount = orientationlist.Where(i => i == Orientation.down).Count();
            var LeftCount = orientationlist.Where(i => i == Orientation.Left).Count();
            var rightCount = orientationlist.Where(i => i == Orientation.right).Count();
            // If no direction occurs exactly once, start stays 0 and the walk keeps its order; up,
            // down, left and right are checked in that order.
            int start = 0;
            if (upCount == 1)//判断一次
            {
                start = orientationlist.IndexOf(Orientation.up);
            }
            else if (downCount == 1)
            {
                start = orientationlist.IndexOf(Orientation.down);
            }
            else if (LeftCount == 1)
            {
                start = orientationlist.IndexOf(Orientation.Left);
            }
            else if (rightCount == 1)
            {
                start = orientationlist.IndexOf(Orientation.right);
            }
            // Turns the walk so the once-only edge comes first. In the U example the counts are
            // right 1, down 2, left 3 and up 2, so start is 0.
            newerpointList.AddRange(pointlist.GetRange(start, pointlist.Count - start));
            newerpointList.AddRange(pointlist.GetRange(0, start));
            return newerpointList;
        }
        /// <summary>
        /// 根据坐标确定好关键点应该进入列表的顺序
        /// </summary>
        public List<Point> PointListSetOrder_2(List<Point> pointList)
        {
            // The count is read before any removal, because the loop below runs count−2 times
            // while the list shrinks.
            int count = pointList.Count;
            List<Point> newPointList = new List<Point>();
            #region "第一个点必定是左上角"
            // Smallest X first, then smallest Y, picks the top-left corner of a shape whose
            // leftmost edge is vertical.
            Point LeftUpPoint = pointList.OrderBy(i => i.X).ThenBy(i => i.Y).FirstOrDefault();
            newPointList.Add(LeftUpPoint);
            // Removes the first equal point by value and changes the list passed in, which is why
            // GetRectangle_Variant hands over a copy.
            pointList.Remove(LeftUpPoint);
            #endregion

            #region "根据左上角的点，确定接下的第二个点应该是横向的（左上角的点与后面的点Y值相同）还是纵向的（左上角的点与后面的点X值相同），"
            // Nearest point on the same row toward larger X; with none, FirstOrDefault yields the
            // default Point (0,0).
            Point p2 = pointList.Where(i => i.Y == LeftUpPoint.Y).OrderBy(i => i.X).FirstOrDefault();
            HorizontalOrVertical H_VOrientation = GetTwoPoint_HorizontalOrVertical(LeftUpPoint, p2);
            newPointList.Add(p2);
            pointList.Remove(p2);
            #endregion

            #region "循环匹配，与上一个点满足条件距离最短的（横向 或 纵向）"
            for (var i = 0; i < count - 2; i++)
            {
                //根据上一步计算出来的HorizontalOrVertical 得出新点的同一坐标				
                Point newP = pointList.Where(p => (p.X == newPointList.Last().X || p.Y == newPointList.Last().Y) && GetTwoPoint_HorizontalOrVertical(p, newPointList.Last()) != H_VOrientation).OrderBy(p => GetDistance(p, newPointList.Last())).FirstOrDefault();
                H_VOrientation = GetTwoPoint_HorizontalOrVertical(newP, newPointList.Last());
                newPointList.Add(newP);
                pointList.Remove(newP);
            }
            #endregion

            return newPointList;
        }
        /// <summary>
        /// 根据两点判断之间的关系是横向的还是纵向的，还是重合的
        /// </summary>
        private HorizontalOrVertical GetTwoPoint_HorizontalOrVertical(Point point1, Point point2)
        {
            // Identical points are TheSame, points sharing one coordinate are Vertical or
            // Horizontal, and points sharing neither are Stagger.
            if (point1.X == point2.X)
            {
                if (point1.Y != point2.Y)
                    return HorizontalOrVertical.Vertical;
                else return HorizontalOrVertical.TheSame;
            }
            else
            {
                if (point1.Y == point2.Y)
                    return HorizontalOrVertical.Horizontal;
                return HorizontalOrVertical.Stagger;

            }
        }
        /// <summary>
        /// Applicable for 6 Points Conditions
        /// </summary>
        private List<Point> Pre_Proccess2(List<Point> pointlist)
        {
            // Turns the 6-point walk to begin at the top-left corner, found by smallest X then
            // smallest Y; IndexOf takes the first match.
            Point _point = pointlist.OrderBy(i => i.X).ThenBy(i => i.Y).FirstOrDefault();
            int index = pointlist.IndexOf(_point);
            List<Point> newpointList = new List<Point>();
            List<Point> newpointList2 = pointlist.GetRange(index, pointlist.Count - index);
            newpointList.AddRange(newpointList2);
            List<Point> newpointList3 = pointlist.GetRange(0, index);
            newpointList.AddRange(newpointList3);
            int start = 0;
            // An upward second edge means the walk starts two places early, so the start moves
            // back two positions.
            if (GetOrientation(newpointList[1], newpointList[2]) == Orientation.up)
                start = newpointList.Count - 2;
            else if (GetOrientation(newpointList[1], newpointList[2]) == Orientation.down)
            {
                // For a downward second edge, a following move toward larger X moves the start
                // back one position. Otherwise the closing edge is compared with the second edge
                // by squared length to choose offset 0 or 1.
                if (GetOrientation(newpointList[2], newpointList[3]) == Orientation.right)
                    start = newpointList.Count - 1;
                else
                    if (GetDistance(newpointList.Last(), newpointList.FirstOrDefault()) > GetDistance(newpointList[1], newpointList[2]))
                        start = 0;
                    else start = 1;
            }
            List<Point> List = new List<Point>();
            // The same rotate-by-start step as in Pre_Proccess; a start of 0 leaves the order
            // unchanged.
            List.AddRange(newpointList.GetRange(start, pointlist.Count - start));
            List.AddRange(newpointList.GetRange(0, start));
            return List;
        }
        /// <summary>
        /// 根据坐标确定好关键点应该进入列表的顺序
        /// 这个情况是只有六个点的顺序确定
        /// </summary>
        public List<Point> PointListSetOrder(List<Point> pointList)
        {
            // Orders six points as GetRectangle_1Basic expects and removes them from the list
            // passed in. It takes the first match in list order rather than the nearest, and Find
            // yields a default (0,0) Point when nothing matches.
            List<Point> newPointList = new List<Point>();
            #region "第一个点必定是左上角"
            Point LeftUpPoint = pointList.OrderBy(i => i.X).ThenBy(i => i.Y).FirstOrDefault();
            newPointList.Add(LeftUpPoint);
            pointList.Remove(LeftUpPoint);
            #endregion

            #region "第二个点其及其它点的遍历"
            Point p2 = pointList.Find(p => p.Y == LeftUpPoint.Y);
            newPointList.Add(p2);
            pointList.Remove(p2);
            // Four more steps after the first two corners give exactly six points.
            for (var i = 0; i < 4; i++)
            {
                Point p3 = pointList.Find(p => p.X == newPointList.Last().X || p.Y == newPointList.Last().Y);
                newPointList.Add(p3);
                pointList.Remove(p3);
            }
            #endregion
            return newPointList;
        }
        /// <summary>
        /// 获取两点之间距离的平方
        /// </summary>
        private double GetDistance(Point point1, Point point2)
        {
            // Squared distance is enough here, because it is only used to compare and order
            // lengths.
            return Math.Pow(point1.X - point2.X, 2) + Math.Pow(point1.Y - point2.Y, 2);
        }
        /// <summary>
        /// 方向的枚举像是纵坐标和横坐标的变化意向
        /// </summary>
        private Orientation GetOrientation(Point point1, Point point2)
        {
            // The order of tests matters: any rise in X reports right even if Y changes too, and
            // identical points fall through to up.
            if (point1.X < point2.X) return Orientation.right;
            if (point1.Y < point2.Y) return Orientation.down;
            if (point1.X > point2.X) return Orientation.Left;
            return Orientation.up;
        }
        #endregion
        /// <summary>
        /// 通用Clone克隆函数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="List"></param>
        /// <returns>克隆后列表</returns>
        public static List<T> Clone<T>(object List)
        {
            // Returns null when the argument is not a List<T>; otherwise it makes a deep copy by a
            // JSON round trip, so only what the serializer writes and reads is carried over.
            List<T> source = List as List<T>;
            if (source == null)
                return null;
            string json = JsonConvert.SerializeObject(source);
            return JsonConvert.DeserializeObject(json, source.GetType()) as List<T>;
        }
    }
}
