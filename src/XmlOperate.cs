/*
 * Converts objects of type T to and from XML text or files with XmlSerializer. The string and
 * StringBuilder readers and writers catch failures and return default(T) or empty text instead of
 * throwing. The two Serializable overloads do not catch, so exceptions from serialization or file
 * creation reach the caller. A new serializer is built on every call, and the List<T> overload
 * writes a different root element than the single-object overload, so the two file layouts differ.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace CaldaRen
{
    /// <summary> 
    /// XmlHeper类提供xml的读写操作
    /// </summary> 
    public class XmlOperate<T>
    {
        /// <summary> 
        /// 字符串反序列化xml文档 
        /// </summary> 
        /// <param name="xmlString">被反序列化的字符串</param> 
        /// <returns>序列化的对象</returns> 
        public static T Read4XmlString(string xmlString)
        {
            // Any deserialization failure, including malformed XML or a root element that does not
            // match T, is swallowed and leaves default(T), which is null for reference types.
            T t = default(T);
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                StringReader reader = new StringReader(xmlString);
                t = (T)serializer.Deserialize(reader);
                reader.Close();
            }
            catch
            { }
            return t;
        }

        /// <summary> 
        /// StringBuilder反序列化xml文档 
        /// </summary> 
        /// <param name="xmlString">被反序列化的StringBuilder</param> 
        /// <returns>序列化的对象</returns> 
        public static T Read4XmlStringBuilder(StringBuilder xmlString)
        {
            // The builder is converted to a string inside the try, so a null builder also ends in
            // the swallowed catch and returns default(T).
            T t = default(T);
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                StringReader reader = new StringReader(xmlString.ToString());
                t = (T)serializer.Deserialize(reader);
                reader.Close();
            }
            catch
            { }
            return t;
        } 
        /// <summary> 
        /// 序列化对象为xml文档 
        /// </summary> 
        /// <param name="t">需序列化的对象</param> 
        /// <returns></returns> 
        public static string Write2XmlString(T t)
        {
            // On a serialization failure the catch discards the partial text and returns an empty
            // string.
            StringBuilder strBuilder = new StringBuilder();
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                StringWriter textWriter = new StringWriter(strBuilder);
                // StringWriter reports UTF-16, so the XML declaration written here names utf-16
                // regardless of how the text is stored later.
                serializer.Serialize(textWriter, t);
                textWriter.Close();
            }
            catch (Exception)
            {
                strBuilder.Clear();
            }
            return strBuilder.ToString();
        }

        /// <summary> 
        /// 序列化对象为xml文档 
        /// </summary> 
        /// <param name="t">需序列化的对象</param> 
        /// <returns></returns> 
        public static StringBuilder Write2XmlStringBuilder(T t)
        {
            StringBuilder strBuilder = new StringBuilder();
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                StringWriter textWriter = new StringWriter(strBuilder);
                serializer.Serialize(textWriter, t);
                textWriter.Close();
            }
            catch
            {
                strBuilder.Clear();
            }
            // A failure returns an empty builder, not partial output.
            return strBuilder;
        } 
        /// <summary>
        /// 将对象序列化为XML文档
        /// </summary>
        /// <param name="model">待序列化的对象</param>
        /// <param name="savePath">文件保存路径</param>
        /// <returns></returns>
        public static bool Serializable(T model, string savePath)
        {
            // A null model returns false without touching the file; otherwise File.CreateText
            // creates or truncates savePath and writes UTF-8 text.
            if (model == null)
            {
                return false;
            }
            //实例化一个XmlSerializer对象
            XmlSerializer xs = new XmlSerializer(typeof(T));
            //写XML文件
            using (StreamWriter sw = File.CreateText(savePath))
            {
                xs.Serialize(sw, model);
            }
            return true;
        }

        /// <summary>
        /// 将对象序列化为XML文档
        /// </summary>
        /// <param name="list">待序列化的对象</param>
        /// <param name="savePath">文件保存路径</param>
        /// <returns></returns>
        public static bool Serializable(List<T> list, string savePath)
        {
            // Serializing typeof(List<T>) wraps the items under a generated ArrayOf root element,
            // so this file layout differs from the single-object overload.
            if (list == null)
            {
                return false;
            }
            //实例化一个XmlSerializer对象
            XmlSerializer xs = new XmlSerializer(typeof(List<T>));
            //写XML文件
            using (StreamWriter sw = File.CreateText(savePath))
            {
                xs.Serialize(sw, list);
            }
            return true;
        }

        /// <summary>
        /// 序列化对象为xml文档
        /// </summary>
        /// <param name="t">需序列化的对象</param>
        /// <returns></returns>
        public static string Write2XmlString(T t, Encoding encode)
        {
            // Unlike the StringWriter overload, the declaration here names encode, because the
            // serializer takes its encoding from the StreamWriter.
            string toReturn = "";
            try
            {
                MemoryStream memStream = new MemoryStream();

                XmlSerializer serializer = new XmlSerializer(typeof(T));
                // The text is written and read back in encode.
                StreamWriter sWriter = new StreamWriter(memStream, encode);
                serializer.Serialize(sWriter, t);
                // Flush pushes buffered characters into memStream; without it the reader could see
                // a truncated or empty stream.
                sWriter.Flush();

                // Rewinds to the start, because writing left the position at the end and ReadToEnd
                // would otherwise return nothing.
                memStream.Position = 0;
                // Reading with the same encoding decodes the bytes back, and the reader's
                // byte-order-mark detection drops any preamble the writer emitted.
                StreamReader sReader = new StreamReader(memStream, encode);
                toReturn = sReader.ReadToEnd();
                sReader.Dispose();
                memStream.Dispose();
            }
            catch (Exception)
            {
            }
            return toReturn;
        } 
    }

}
