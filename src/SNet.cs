using System;
using System.Windows;
using System.Windows.Controls;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CaldaRen
{
    /// <summary>
    /// 网络类型枚举
    /// </summary>
    public enum ResultType
    {
        /// <summary>
        /// 字符串类型
        /// </summary>
        String,
        /// <summary>
        /// 流数据类型
        /// </summary>
        Byte,
    }

    /// <summary>
    /// 网络回应Cookies类型
    /// </summary>
    public enum ResultCookieType
    {
        /// <summary>
        /// 字符串类型
        /// </summary>
        String,
        /// <summary>
        /// Cookie数组类型
        /// </summary>
        CookieCollection,
    }

    /// <summary>
    /// 网络连接方式枚举
    /// </summary>
    public enum PostDataType
    {
        ///<summary>Post类型</summary>
        String,
        ///<summary>数据流类型</summary>
        Byte,
        ///<summary>本地路径类型</summary>
        FilePath
    }
}
