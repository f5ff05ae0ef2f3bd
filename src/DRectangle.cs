/*
 * Plain data holder: a WPF point plus a width and a depth, with no logic.
 */
namespace CaldaRen
{
    /// <summary>
    /// 地面玻璃矩形计算类
    /// </summary>
    public class DRectangle
    {
        public System.Windows.Point Point { get; set; }
        public double Width { get; set; }

        public double Depth { get; set; }
    }
}
