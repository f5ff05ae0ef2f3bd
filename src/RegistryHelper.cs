/*
 * Wraps Microsoft.Win32 registry access in small static helpers that all work relative to a root
 * RegistryKey supplied by the caller, such as Registry.CurrentUser. OpenSubKey is the shared entry
 * point: the checks open a key read-only, inspect it and close it, while SetRegistry creates any
 * missing path and then opens the key writable. An empty subKey path is treated as absent
 * throughout, giving false, null or no action. On their normal path the helpers close every key
 * they open, except the key OpenSubKey hands back, which the caller must close.
 */
using System;
using Microsoft.Win32;

namespace CaldaRen
{
    /// <summary>
    /// 注册表操作帮助类
    /// </summary>
    public class RegistryHelper
    {
        /// <summary>
        /// 判断是否存在指定子项
        /// </summary>
        /// <param name="registryKey">表示起始的子项节点</param>
        /// <param name="subKey">子项路径</param>
        /// <returns></returns>
        public static bool IsExistSubKey(RegistryKey registryKey, string subKey)
        {

            if (string.IsNullOrEmpty(subKey))
            {
                return false;
            }
            // Existence is tested by trying to open the key read-only; a missing key makes
            // OpenSubKey return null.
            RegistryKey regKey = OpenSubKey(registryKey, subKey);
            if (regKey == null)
            {
                return false;
            }
            regKey.Close();
            return true;
        }

        /// <summary>
        /// 判断是否存在指定的子项和名称
        /// </summary>
        /// <param name="registryKey">表示起始的子项节点</param>
        /// <param name="subKey">子项路径</param>
        /// <param name="name">设置或获取值名称</param>
        /// <returns></returns>
        public static bool IsExistName(RegistryKey registryKey, string subKey, string name)
        {
            bool result = false;
            // An empty or null name returns false before any key is opened.
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            // The key is opened twice: once inside IsExistSubKey, which closes it again, and once
            // here to read the value names.
            if (IsExistSubKey(registryKey, subKey))
            {
                //打开子项
                RegistryKey subKeyRegistryKey = OpenSubKey(registryKey, subKey);

                //获取某项中所有值名称
                var names = subKeyRegistryKey.GetValueNames();
                foreach (var nameStr in names)
                {
                    // The comparison ignores case, so asking for "Path" matches a value stored as
                    // "PATH".
                    if (string.Compare(nameStr, name, true) == 0)
                    {
                        result = true;
                        break;
                    }
                }
                subKeyRegistryKey.Close();//释放资源
            }
            return result;
        }

        /// <summary>
        /// 创建子项
        /// </summary>
        /// <param name="registryKey">表示起始的子项节点</param>
        /// <param name="subKey">子项路径</param>
        public static void CreateSubKey(RegistryKey registryKey, string subKey)
        {

            if (string.IsNullOrEmpty(subKey))
            {
                return;
            }
            //创建子项
            if (!IsExistSubKey(registryKey, subKey))
            {
                //可以用CreateSubKey方法创建子项，然后设置值

                RegistryKey regKey = registryKey.CreateSubKey(subKey);
                // RegistryKey.CreateSubKey opens an existing key or creates the whole path, so a
                // nested path such as A\B\C is made in one call. The returned key is closed at
                // once because only its existence matters here.
                regKey.Close();
            }
        }

        /// <summary>
        /// 设置注册表内容
        /// </summary>
        /// <param name="registryKey">表示起始的子项节点</param>
        /// <param name="subKey">子项路径</param>
        /// <param name="name">设置或获取值名称</param>
        /// <param name="content">注册名内容</param>
        public static bool SetRegistry(RegistryKey registryKey, string subKey, string name, object content)
        {
            // Defaults the stored kind to RegistryValueKind.String.
            return SetRegistry(registryKey, subKey, name, content, RegistryValueKind.String);
        }

        /// <summary>
        /// 设置注册表内容
        /// </summary>
        /// <param name="registryKey">表示起始的子项节点</param>
        /// <param name="subKey">子项路径</param>
        /// <param name="name">设置或获取值名称</param>
        /// <param name="registryValueKind">指定值的默认数据类型</param>
        /// <param name="content">注册名内容</param>
        public static bool SetRegistry(RegistryKey registryKey, string subKey, string name, object content, RegistryValueKind registryValueKind)
        {
            bool result = false;
            if (string.IsNullOrEmpty(subKey))
            {
                return result;
            }

            //如果子项不存在则创建子项
            if (!IsExistSubKey(registryKey, subKey))
            {
                // CreateSubKey repeats the existence test itself before creating the path.
                CreateSubKey(registryKey, subKey);
            }

            // The key is opened writable; if this yields null, nothing is written and false is
            // returned.
            RegistryKey tmpRegistryKey = OpenSubKey(registryKey, subKey, true);
            if (tmpRegistryKey == null)
            {
                return false;
            }
            try
            {
                // SetValue errors, such as content that does not suit the given kind, are turned
                // into false, and the key is closed in either case.
                tmpRegistryKey.SetValue(name, content, registryValueKind);
                result = true;
            }
            catch
            {
                result = false;
            }
            finally
            {
                tmpRegistryKey.Close();//释放资源
            }
            return result;
        }

        /// <summary>
        /// 获取注册表内容
        /// </summary>
        /// <param name="registryKey">表示起始的子项节点</param>
        /// <param name="subKey">子项路径</param>
        /// <param name="name">设置或获取值名称</param>
        /// <returns></returns>
        public static object GetRegistry(RegistryKey registryKey, string subKey, string name)
        {

            object result = null;
            if (string.IsNullOrEmpty(subKey))
            {
                return null;
            }
            // The value is read only after IsExistName confirms the name, ignoring case. A missing
            // subkey or name yields null; otherwise the object GetValue returns is passed back as
            // is, for example a string for a REG_SZ value.
            if (IsExistName(registryKey, subKey, name))
            {
                //打开子项
                RegistryKey subKeyRegistryKey = OpenSubKey(registryKey, subKey);
                if (subKeyRegistryKey != null)
                {
                    result = subKeyRegistryKey.GetValue(name);
                }
                subKeyRegistryKey.Close();//释放资源
            }
            return result;
        }

        /// <summary>
        /// 删除指定名称的子项，如果此子项中包含子项，则不能直接删除
        /// </summary>
        /// <param name="registryKey">表示起始的子项节点</param>
        /// <param name="subKey">子项路径</param>
        public static bool DeleteRegistry(RegistryKey registryKey, string subKey)
        {

            bool result = false;
            if (string.IsNullOrEmpty(subKey))
            {
                return result;
            }
            if (IsExistSubKey(registryKey, subKey))
            {

                RegistryKey regKey = OpenSubKey(registryKey, subKey);
                if (regKey != null)
                {
                    try
                    {
                        // DeleteSubKey throws when the key still has child keys, and that failure
                        // is reported as false. The read-only handle opened just above is closed
                        // in the finally block.
                        registryKey.DeleteSubKey(subKey);
                        result = true;
                    }
                    catch
                    {
                        result = false;
                    }
                    finally
                    {
                        regKey.Close();
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// 打开子项，返回子项对象（不可写入）
        /// </summary>
        /// <param name="registryKey">表示起始的子项节点</param>
        /// <param name="subKey">子项路径</param>
        /// <returns></returns>
        public static RegistryKey OpenSubKey(RegistryKey registryKey, string subKey)
        {
            // Read-only by default; the caller owns the returned key and must close it.
            return OpenSubKey(registryKey, subKey, false);
        }


        /// <summary>
        /// 打开子项，返回子项对象（可写入）
        /// </summary>
        /// <param name="registryKey">表示起始的子项节点</param>
        /// <param name="subKey">子项路径</param>
        /// <param name="writable">设置是否可写入</param>
        /// <returns></returns>
        public static RegistryKey OpenSubKey(RegistryKey registryKey, string subKey, bool writable)
        {
            if (string.IsNullOrEmpty(subKey))
            {
                return null;
            }
            RegistryKey result = null;
            // RegistryKey.OpenSubKey returns null when the path does not exist, so callers check
            // for null instead of catching an exception.
            result = registryKey.OpenSubKey(subKey, writable);
            return result;
        }
    }
}
