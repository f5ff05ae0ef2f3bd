/*
 * Adds an extension that returns a deep copy of any object using the DeepCloner library.
 */
using Force.DeepCloner;

namespace CaldaRen
{
    public static class DeepCopyExtension
    {
        /// <summary>
        /// 深拷贝对象（由 DeepCloner 完成）
        /// </summary>
        public static T DeepCopyByExpressionTree<T>(this T original)
        {
            return original.DeepClone();
        }
    }
}
