/*
 * Static 2D geometry helpers for MVector3 points, working on x and y only: they measure segments,
 * take angles from the X axis, test whether a point lies on a segment or inside a polygon, sort
 * points around their mean, scale them about it, and trace right-angled outlines. GetLineLen is
 * the base measure: GetAngleOfX uses it for headings, and those headings drive the corner walk in
 * GetSmallestPolygon and the parallel test in GetParallelLineDistance. GetPointIsInLine serves as
 * the edge test in IsInPolygon, and GetCenterPoint supplies the pivot for ScaleLine.
 * GetRectangle_Variant passes the points to DisassembleRect and rounds what comes back with
 * ToRound. The class holds no state; ClockwiseSortPoints reorders its argument in place, while the
 * others build new lists or return the input list itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belvelin;
using System.Windows.Controls;
using System.Collections;
using System.Windows;

namespace CaldaRen
{
    public static class ComputeFigure
    {
        //保留两位小数
        private static float ToRound(double single)
        {
            // Math.Round uses its default round-half-to-even rule here, so 3.14159 becomes 314 and
            // then 3.14, and 0.125 becomes 12.5, then 12, then 0.12.
            var n = (int)Math.Round(single * 100);
            return (float)((float)n / 100.0);
        }

        //弧度转角度
        public static double ToDegree(double radian)
        {
            // Divides by the size of one degree in radians, so PI/2 gives 90.
            return radian / (Math.PI / 180.0);
        }

        //角度转弧度
        public static double ToRadian(double degree)
        {
            return degree * (Math.PI / 180.0);
        }


        /// <summary>
        /// Takes the smallest y first and, among points with exactly that y, the smallest x, so of
        /// (2,0), (1,0) and (0,3) it returns (1,0); an empty list makes Min throw.
        /// </summary>
        public static MVector3 GetStartPoint(List<MVector3> points) //取得开始点
        {
            float startY = points.Min(d => d.y);
            List<MVector3> li = points.FindAll(d => d.y == startY);
            float startX = li.Min(d => d.x);//如有多个则取X最小的                                 
            return li.Find(d => d.x == startX && d.y == startY);//取得最小点            
        }

        /// <summary>
        /// Sums the points and divides x and y by the count, setting z to 0; an empty list divides
        /// by a zero count.
        /// </summary>
        public static MVector3 GetCenterPoint(List<MVector3> points) //取得中心
        {
            MVector3 p0 = MVector3.Zero;
            foreach (MVector3 p in points)
            {
                p0 += p;
            }
            return new MVector3(p0.x / points.Count, p0.y / points.Count, 0);
        }

        /// <summary>
        /// Projects checkPoint onto the segment with a dot product, rejects feet of the
        /// perpendicular beyond either end, then accepts if the point is within range of that foot;
        /// for (0,0)-(10,0) and (5,0.05), d is 50, len2 is 100, the foot is (5,0) and the gap is
        /// 0.05, so the result is true.
        /// </summary>
        public static bool GetPointIsInLine(MVector3 startPoint, MVector3 endPoint, MVector3 checkPoint,float range = 0.1f)
        {
            //check point是否位于线段内
            float d = (endPoint.x - startPoint.x) * (checkPoint.x - startPoint.x) + (endPoint.y - startPoint.y) * (checkPoint.y - startPoint.y);
            if (d < 0) return false;//判断使用向量的点乘积公式
            float len2 = (endPoint.x - startPoint.x) * (endPoint.x - startPoint.x) + (endPoint.y - startPoint.y) * (endPoint.y - startPoint.y);
            if (d > len2) return false;//判断使用向量点乘积公式
            // r is the fraction of the way along the segment to the foot; a zero-length segment
            // gives 0/0, a NaN distance, and therefore false.
            float r = d / len2;
            //求两点之间的点坐标
            float px = startPoint.x + (endPoint.x - startPoint.x) * r;
            float py = startPoint.y + (endPoint.y - startPoint.y) * r;
            //当斜率相同时，再判斷与起始点间的距离差不差，如果相近就当作有落在线段上了，然后回传true，否则回传false
            float s = (float)Math.Sqrt((checkPoint.x - px) * (checkPoint.x - px) + (py - checkPoint.y) * (py - checkPoint.y));
            if (s <= range)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Computes max * sqrt((min/max)^2 + 1), which equals the Euclidean length without squaring
        /// large differences; for differences 3 and 4 that is 4 * sqrt(1.5625) = 5. The early
        /// return keeps max from being 0 in the division.
        /// </summary>
        public static double GetLineLen(MVector3 startPoint, MVector3 endPoint) //取得线长
        {
            if (startPoint.Equals(endPoint))
            {
                return 0;
            }
            double a = Math.Abs(startPoint.x - endPoint.x);
            double b = Math.Abs(startPoint.y - endPoint.y);
            double min = Math.Min(a, b);
            double max = Math.Max(a, b);
            double c1 = min / max;
            return Math.Sqrt(c1 * c1 + 1) * max;
        }

        /// <summary>
        /// Returns the heading in degrees, counter-clockwise from +X in a y-up frame: acos covers 0
        /// to 180 when y does not fall, and the +PI branch covers the lower half, so (0,-1) gives
        /// 90+180 = 270 and (1,-1) gives 135+180 = 315. Zero-length segments give 0.
        /// </summary>
        public static double GetAngleOfX(MVector3 startPoint, MVector3 endPoint) //取线和X轴的夹角
        {
            double line = ComputeFigure.GetLineLen(startPoint, endPoint);//线长度
            if (line <= 0)
            {
                return 0;
            }
            else
            {
                double x1 = endPoint.x - startPoint.x;//左右
                double y1 = endPoint.y - startPoint.y;//上下
                if (y1 >= 0)
                    return ComputeFigure.ToDegree(Math.Acos(x1 / line));
                else
                    return ComputeFigure.ToDegree(Math.Acos(-x1 / line) + Math.PI);
            }
        }

        /// <summary>
        /// The division is on floats, so a vertical segment yields infinity and equal points yield
        /// NaN instead of throwing.
        /// </summary>
        public static double GetSlope(MVector3 startPoint, MVector3 endPoint) //取得线的斜率
        {
            return (endPoint.y - startPoint.y) / (endPoint.x - startPoint.x);
        }

        /// <summary>
        /// Negating the angle in a clockwise-form matrix gives a counter-clockwise turn for
        /// positive degrees in a y-up frame: (1,0) turned 90 about the origin lands at about (0,1).
        /// z is carried over unchanged.
        /// </summary>
        public static MVector3 RotatePoint(MVector3 position, MVector3 rotatePoint, double rotateAngle)
        {
            var realRota = -rotateAngle * Math.PI / 180.0;
            var endX = (position.x - rotatePoint.x) * Math.Cos(realRota) + (position.y - rotatePoint.y) * Math.Sin(realRota) + rotatePoint.x;
            var endY = -(position.x - rotatePoint.x) * Math.Sin(realRota) + (position.y - rotatePoint.y) * Math.Cos(realRota) + rotatePoint.y;
            return new MVector3((float)endX, (float)endY, position.z);
        }

        /// <summary>
        /// Returns true when startPoint must be moved after endPoint; ClockwiseSortPoints swaps
        /// neighbours on true.
        /// </summary>
        private static bool PointCmp(MVector3 startPoint, MVector3 endPoint, MVector3 centerPoint) //排序比较运算
        {
            // Any point right of the centre (x >= centre x) sorts after any point left of it.
            if (startPoint.x - centerPoint.x >= 0 && endPoint.x - centerPoint.x < 0)
                return true;
            if (startPoint.x - centerPoint.x == 0 && endPoint.x - centerPoint.x == 0)
                return startPoint.y > endPoint.y;
            // Convert.ToInt32 rounds the cross product to the nearest integer, so cross products
            // smaller than 0.5 in size count as collinear and fall through to the distance check;
            // a negative value moves endPoint ahead.
            int det = Convert.ToInt32((startPoint.x - centerPoint.x) * (endPoint.y - centerPoint.y) - (endPoint.x - centerPoint.x) * (startPoint.y - centerPoint.y));//利用向量叉乘
            if (det < 0)
                return true;
            if (det > 0)
                return false;
            // For points in line with the centre, the nearer one stays first because the squared
            // distances are compared.
            double d1 = (startPoint.x - centerPoint.x) * (startPoint.x - centerPoint.x) + (startPoint.y - centerPoint.y) * (startPoint.y - centerPoint.y);//待排序S
            double d2 = (endPoint.x - centerPoint.x) * (endPoint.x - centerPoint.x) + (endPoint.y - centerPoint.y) * (endPoint.y - centerPoint.y);//已排序S
            return d1 > d2;
        }

        /// <summary>
        /// The centre is computed once before sorting, and the bubble sort makes O(n²) PointCmp
        /// calls while reordering the caller's list.
        /// </summary>
        public static void ClockwiseSortPoints(List<MVector3> points) //顺时针排序
        {
            // 计算中心点
            MVector3 centerPoint;//中心点
            centerPoint = new MVector3();
            double x1 = 0, y1 = 0;
            for (int i = 0; i < points.Count; i++)
            {
                x1 += points[i].x;
                y1 += points[i].y;
            }
            // The centre is the mean of the points. An empty list gives NaN.
            centerPoint.x = (float)(x1 / points.Count);
            centerPoint.y = (float)(y1 / points.Count);

            //冒泡排序
            for (int i = 0; i < points.Count - 1; i++)
            {
                for (int j = 0; j < points.Count - i - 1; j++)
                {
                    if (ComputeFigure.PointCmp(points[j], points[j + 1], centerPoint))
                    {
                        MVector3 p = points[j];
                        points[j] = points[j + 1];
                        points[j + 1] = p;
                    }
                }
            }
        }
        /// <summary>
        /// 求最小多边形（不含有任何直线）
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static List<MVector3> GetSmallestPolygon(List<MVector3> points)
        {
            // An empty input returns the same list instance.
            if (points.Count < 1)
            {
                return points;
            }
            //对点进行顺长排序
            List<MVector3> DD = new List<MVector3>();
            // Orders candidates by x and then by y, so DD[0] is the lowest point of the leftmost
            // column and becomes the starting corner.
            var cc = points.GroupBy(d => d.x).OrderBy(d => d.Key);
            foreach (var item in cc)
            {
                foreach (var item1 in item.OrderBy(d => d.y))
                {
                    DD.Add(item1);
                }
            }
            //起始点
            MVector3 Q0 = DD[0];
            //逆时针转动准备值
            double cw = 0;
            //转动时准备移除点
            MVector3 Q = MVector3.Zero;
            //转动逆时针角度
            double angle = 0;
            //转动线长
            double len = 0;
            // HH collects corners in walk order. The start point is never removed from DD, so it
            // can be chosen again, which closes the outline and ends the loop without adding it
            // twice.
            List<MVector3> HH = new List<MVector3>();

            //1-> 90  90->180   180->270  270->340
            do
            {
                if (DD.Count == 0)
                {
                    return points;
                }
                HH.Add(Q0);
                // Resetting Q and len each step lets the first qualifying candidate be taken, and
                // lets an unchanged Q show that no candidate was found.
                Q = Q0;
                angle = 0;
                len = 0;

                //第一点
                if (cw == 0)
                {
                    // The first step accepts only points at exactly 90 degrees, straight up, and
                    // keeps the nearest one; setting cw to that angle sends every later step to
                    // the turning branch.
                    foreach (var item in DD)
                    {
                        if (item.Equals(Q0))
                        {
                            continue;
                        }
                        var ang = ComputeFigure.GetAngleOfX(Q0, item);
                        //3.求直角点
                        if (ang != 90)
                        {
                            continue;
                        }
                        //2.求转过的弧度，需最小
                        var len2 = ComputeFigure.GetLineLen(Q0, item);
                        if (len2 < len || len == 0)
                        {
                            Q = item;
                            len = len2;
                            angle = ang;
                            cw = ang;
                        }
                    }
                    // A dead end at any step returns the input list unchanged rather than a
                    // partial outline.
                    if (Q.Equals(Q0))
                    {
                        return points;
                    }
                }
                else
                {
                    foreach (var item in DD)
                    {
                        // Each later step skips the point it just came from. It then takes the
                        // nearest point reached by a left or right turn of 90 degrees. Float angles
                        // must match exactly, so the trace relies on axis-aligned coordinates.
                        if (HH[HH.Count - 2].Equals(item))
                        {
                            continue;
                        }
                        //1.求下一点是否为直角
                        var ang = ComputeFigure.GetAngleOfX(Q0, item);
                        // Headings must be exact multiples of 90, that is 0, 90, 180 or 270.
                        if (ang % 90 != 0)
                        {
                            continue;
                        }
                        //2.求转过的弧度，需最小
                        var cwrad = ComputeFigure.GetAngleOfX(HH[HH.Count - 2], Q0);
                        // cha compares the new heading with the incoming one; a multiple of 180
                        // means going straight on or turning back, so only quarter turns remain.
                        var cha = Math.Abs(ang - cwrad);
                        if (cha % 180 == 0)//须转弯（向左或向右），直行或折返跳过
                        {
                            continue;
                        }
                        //3.求直角点
                        var len2 = ComputeFigure.GetLineLen(Q0, item);
                        // Among the allowed turns, the nearest point becomes the next corner.
                        if (len2 < len || len == 0)
                        {
                            Q = item;
                            len = len2;
                            angle = ang;
                        }
                    }
                    if (Q.Equals(Q0))
                    {
                        return points;
                    }
                }
                //4.找到点后，在DD移除
                DD.Remove(Q);
                Q0 = Q;
            } while (!Q0.Equals(HH[0]));
            // For corners (0,0), (0,2), (2,2), (2,0) whose angles come out as exact multiples of
            // 90, the walk goes up, right, down, then left back to (0,0), and returns those four
            // points.
            return HH;
        }

        /// <summary>
        /// Converts to WPF points, lets DisassembleRect split the shape into rectangles, and
        /// returns each rectangle as four corners.
        /// </summary>
        public static List<List<MVector3>> GetRectangle_Variant(List<MVector3> points)
        {
            var vv = new List<List<MVector3>>();
            List<System.Windows.Point> DD = new List<System.Windows.Point>();
            foreach (var item in points)
            {
                DD.Add(new System.Windows.Point(item.x, item.y));
            }
            DisassembleRect DC = new DisassembleRect();
            var cc = DC.GetRectangle_Variant(DD);
            // A null result from DisassembleRect becomes an empty list.
            if (cc == null)
            {
                return vv;
            }
            // Sorts rectangles by X, treating X values within 0.0001 as equal, and then by Y.
            cc.Sort((item1, item2) => Math.Abs(item1.Point.X - item2.Point.X) > 0.0001 ? Comparer.Default.Compare(item1.Point.X, item2.Point.X)
                : Comparer.Default.Compare(item1.Point.Y, item2.Point.Y));
            foreach (DRectangle draw in cc)
            {
                var ss = new List<MVector3>();
                // Corners run from (X,Y) up to (X,Y+Depth), across to (X+Width,Y+Depth) and down
                // to (X+Width,Y). Each term is rounded on its own before adding, so X 1.004 with
                // Width 2.004 gives 1.00+2.00 = 3.00, not the 3.01 that rounding the sum would
                // give.
                ss.Add(new MVector3(ToRound(draw.Point.X), ToRound(draw.Point.Y), 0));
                ss.Add(new MVector3(ToRound(draw.Point.X), ToRound(draw.Point.Y) + ToRound(draw.Depth), 0));
                ss.Add(new MVector3(ToRound(draw.Point.X) + ToRound(draw.Width), ToRound(draw.Point.Y) + ToRound(draw.Depth), 0));
                ss.Add(new MVector3(ToRound(draw.Point.X) + ToRound(draw.Width), ToRound(draw.Point.Y), 0));
                vv.Add(ss);
            }
            return vv;
        }

        /// <summary>
        /// Moves each point along its line from the centroid to scale times its distance and
        /// returns a new list with z set to 0; the input is left as it is.
        /// </summary>
        public static List<MVector3> ScaleLine(List<MVector3> points, float scale) //等比缩放
        {
            //求倍率：需按照原始比例求倍
            List<MVector3> poinst = new List<MVector3>();
            MVector3 center = GetCenterPoint(points);

            float x = 0;
            float y = 0;
            double len = 0;

            double xp = 0, hyp = 0, rate = 0, cdy = 0;
            MVector3 st = MVector3.Zero;
            for (int i = 0; i < points.Count; i++)
            {
                st = points[i];
                len = GetLineLen(center, st);
                if (st.x > center.x && st.y > center.y)//第一项限
                {
                    // xp is len over the x offset, hyp the scaled distance, rate the scaled x
                    // offset and cdy the scaled y offset. For a point 3 right and 4 above the
                    // centre with scale 2: len 5, xp 5/3, hyp 10, rate 6, cdy sqrt(100-36) = 8, so
                    // it lands 6 right and 8 above.
                    xp = len / (st.x - center.x);
                    hyp = len * scale;
                    rate = hyp / xp;
                    cdy = Math.Sqrt(hyp * hyp - rate * rate);
                    poinst.Add(new MVector3( center.x + (float)rate, center.y + (float)cdy, 0));
                }
                else if (st.x == center.x && st.y > center.y)
                {
                    x = st.x;
                    y = center.y + (float)len * scale;
                    poinst.Add(new MVector3(x, y, 0));
                }
                else if (st.x < center.x && st.y > center.y)//第二项限
                {
                    xp = len / (center.x - st.x);
                    hyp = len * scale;
                    rate = hyp / xp;
                    cdy = Math.Sqrt(hyp * hyp - rate * rate);
                    poinst.Add(new MVector3(center.x - (float)rate, center.y + (float)cdy, 0));
                }
                else if (st.x < center.x && st.y == center.y)
                {
                    x = center.x - (float)len * scale;
                    y = st.y;
                    poinst.Add(new MVector3(x, y, 0));
                }
                else if (st.x < center.x && st.y < center.y)//第三项限
                {
                    xp = len / (center.x - st.x);
                    hyp = len * scale;
                    rate = hyp / xp;
                    cdy = Math.Sqrt(hyp * hyp - rate * rate);
                    poinst.Add(new MVector3(center.x - (float)rate, center.y - (float)cdy, 0));
                }
                else if (st.x == center.x && st.y < center.y)
                {
                    x = st.x;
                    y = center.y - (float)len * scale;
                    poinst.Add(new MVector3(x, y, 0));
                }
                else if (st.x > center.x && st.y < center.y)//第四项限
                {
                    xp = len / (st.x - center.x);
                    hyp = len * scale;
                    rate = hyp / xp;
                    cdy = Math.Sqrt(hyp * hyp - rate * rate);
                    poinst.Add(new MVector3(center.x + (float)rate, center.y - (float)cdy, 0));
                }
                else if (st.x > center.x && st.y == center.y)
                {
                    x = center.x + (float)len * scale;
                    y = st.y;
                    poinst.Add(new MVector3(x, y, 0));
                }
                else
                {
                    // A point exactly at the centre stays where it is.
                    x = st.x;
                    y = st.y;
                    poinst.Add(new MVector3(x, y, 0));
                }
            }
            return poinst;
        }

        /// <summary>
        /// Returns -1 unless both headings are exactly equal, so segments drawn in opposite
        /// directions (0 and 180) also give -1. Otherwise it measures from the midpoint of the
        /// first segment to the infinite line through the second.
        /// </summary>
        public static double GetParallelLineDistance(MVector3 startPoint1, MVector3 endPoint1, MVector3 startPoint2, MVector3 endPoint2)
        {
            if (GetAngleOfX(startPoint1, endPoint1) != GetAngleOfX(startPoint2, endPoint2))//判断是否为平行线
                return -1;
            MVector3 midPos = new MVector3((startPoint1.x + endPoint1.x) / 2.0f, (startPoint1.y + endPoint1.y) / 2.0f, 0);
            double dx = startPoint2.x - endPoint2.x;
            if (dx == 0)//处理分母为0的情况
            {
                // When the second line is vertical, the gap is the difference of the x values.
                return Math.Abs(startPoint2.x - midPos.x);
            }
            else
            {
                // Puts the second line in the form y = a·x + b and uses the point-line distance
                // formula; with the line through (0,0) and (4,0) and midpoint (2,3), a and b are 0
                // and the result is 3.
                var a = (startPoint2.y - endPoint2.y) / dx;
                var b = startPoint2.y - startPoint2.x * a;
                return Math.Abs(a * midPos.x - midPos.y + b) / Math.Sqrt(a * a + 1);
            }
        }

        /// <summary>
        /// 判断点是否落在多边形内(多边形为仿墙体数据定义模式)
        /// </summary>
        /// <param name="checkPoint">检查点</param>
        /// <param name="polygonPoints">多边形范围坐标数组</param>
        /// <returns>返回点是否位于多边形内布尔值</returns>
        public static bool IsInPolygon(MVector3 checkPoint, List<MVector3> polygonPoints)
        {
            // Casts a ray toward +X and counts the edges it crosses, wrapping from the last vertex
            // to the first; an odd count means inside. Failing that, any point within 1 unit of an
            // edge's span counts as inside. An empty polygon gives false.
            int counter = 0;
            int num = polygonPoints.Count;
            float x;
            int i;

            for (i = 0; i < num; i++)
            {
                MVector3 p1 = polygonPoints[i];
                MVector3 p2 = polygonPoints[(i + 1) % num];

                // Horizontal edges are skipped, and the half-open y range counts a vertex shared
                // by two edges only once.
                if (p1.y == p2.y)
                    continue;
                if (checkPoint.y < Math.Min(p1.y, p2.y))
                    continue;
                if (checkPoint.y >= Math.Max(p1.y, p2.y))
                    continue;
                // x is where the edge meets the horizontal line through checkPoint; only crossings
                // to its right count. For the square (0,0)-(10,10) and (5,5), only the edge at x
                // 10 counts, so counter is 1.
                x = (checkPoint.y - p1.y) * (p2.x - p1.x) / (p2.y - p1.y) + p1.x;
                if (x > checkPoint.x)
                    counter++;
            }

            bool inres = counter % 2 == 1;
            if (inres)
            {
                return true;
            }

            //判断是否落在边缘线上
            for (i = 0; i < num; i++)
            {
                MVector3 p1 = polygonPoints[i];
                MVector3 p2 = polygonPoints[(i + 1) % num];

                // With tolerance 1, (10.5,5) is accepted against that square: its foot on edge
                // (10,0)-(10,10) is (10,5) and the gap is 0.5.
                if (GetPointIsInLine(p1, p2, checkPoint, 1))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
