/*
 * Converts objects to and from XML with XmlSerializer, either as strings or through streams and
 * files. Every reading path uses an XmlReader built by SafeReaderSettings, which prohibits DTDs
 * and clears the resolver. The methods differ in how they fail: the string and file readers and
 * the string writer return null, default or an empty string, while the stream reader and the file
 * writer let exceptions reach the caller.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CaldaRen
{
    public   class XmlUtil
    {
        /// <summary>
        /// 读取设置：禁止DTD及外部实体
        /// </summary>
        private static XmlReaderSettings SafeReaderSettings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // With Prohibit, a document that contains a DOCTYPE makes the reader throw instead of
            // parsing it.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            // A null resolver means no external resources are fetched while reading.
            settings.XmlResolver = null;
            return settings;
        }

        /// <summary>
        /// 预定义类型 定成成员全局唯一    避免修改所有反序列化方法
        /// </summary>
        /// <param name="type">因为通用 不可以预定义type</param>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static object  Deserialize( Type  type ,string xml)
        {
            try
            {
                using ( StringReader sr = new StringReader(xml))
                using (XmlReader reader = XmlReader.Create(sr, SafeReaderSettings()))
                {
                    XmlSerializer xmldes = new XmlSerializer(type);
                    return xmldes.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                // Any failure, including a null string, invalid XML, a DTD or a type that
                // XmlSerializer cannot handle, yields null, so callers must check the result.
                return null;
            }
        }


        /// <summary>
        /// Reads from the stream's current position; errors are not caught here and reach the
        /// caller.
        /// </summary>
        public static object Deserialize(Type type, Stream stream)
        {
            XmlSerializer xmldes = new XmlSerializer(type);
            using (XmlReader reader = XmlReader.Create(stream, SafeReaderSettings()))
            {
                return xmldes.Deserialize(reader);
            }
        }

        public static string Serializer(Type type, object obj)
        {
            try
            {
                MemoryStream Stream = new MemoryStream();
                XmlSerializer xml = new XmlSerializer(type);
                try
                {
                    //序列化对象
                    xml.Serialize(Stream, obj);
                }
                catch (Exception)
                {
                    // A serialization failure returns an empty string, just like any later
                    // failure, so an empty result means no usable XML was produced.
                    return string.Empty;
                }

                // Serialize leaves the position at the end, so without this rewind ReadToEnd would
                // return nothing.
                Stream.Position = 0;
                StreamReader sr = new StreamReader(Stream);
                string str = sr.ReadToEnd();

                sr.Dispose();
                Stream.Dispose();

                return str;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="obj">对象</param>
        /// <param name="xmlfilepath">存储路径</param>
        public static void XmlSerializer(object Obj, string xmlfilepath)
        {
            try
            {
                // Overwrites an existing file. Errors reach the caller.
                using (StreamWriter writer = new StreamWriter(xmlfilepath))
                {
                    // Uses the runtime type of Obj. A null Obj throws here.
                    XmlSerializer serializer = new XmlSerializer(Obj.GetType());
                    serializer.Serialize(writer, Obj);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="xmlfilepath">XML文件</param>
        public static T XmlDeserialize<T>(string xmlfilepath) 
        {
            try
            {
                Type type = typeof(T);
                XmlSerializer serializer = new XmlSerializer(type);
                // FileMode.Open throws if the file is missing, and the catch turns that into
                // default(T), which is null for reference types.
                using (FileStream fs = new FileStream(xmlfilepath, FileMode.Open))
                using (XmlReader reader = XmlReader.Create(fs, SafeReaderSettings()))
                {
                    // A root element that does not match T makes Deserialize throw, and that also
                    // ends in default(T).
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }

    }
}
