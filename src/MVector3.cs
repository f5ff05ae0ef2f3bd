/*
 * A mutable point of three floats with componentwise addition and exact value equality.
 */
namespace Belvelin
{
    /// <summary>
    /// 三维点/向量（ComputeFigure 的坐标类型），按值比较
    /// </summary>
    public struct MVector3
    {
        public float x;
        public float y;
        public float z;

        public MVector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// 原点 (0,0,0)
        /// </summary>
        public static MVector3 Zero
        {
            get { return new MVector3(0, 0, 0); }
        }

        public static MVector3 operator +(MVector3 a, MVector3 b)
        {
            return new MVector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is MVector3))
            {
                return false;
            }
            MVector3 other = (MVector3)obj;
            // Comparison is exact, so points reached by different float arithmetic can compare
            // unequal. A point with a NaN component is not even equal to itself, since NaN == NaN
            // is false.
            return x == other.x && y == other.y && z == other.z;
        }

        public override int GetHashCode()
        {
            // Shifting y and z before the XOR makes it less likely that points with swapped
            // components hash alike.
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        }
    }
}
