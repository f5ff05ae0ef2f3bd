/*
 * Static helpers that move data between shapes: lists of objects to and from DataTables through
 * public properties, JSON and XML text or files to objects, objects to JSON, deep copies, and
 * Unix-epoch time conversions. Most methods swallow failures and return null, an empty string or
 * default(T), so callers must check results instead of catching exceptions. Converting a DataTable
 * to a list goes through the DataRow overload, which maps each row with
 * ConvertToModel<T>(DataRow). The JSON writers share reference-loop and reference-preserving
 * settings, and the XML readers turn off DTD processing and external resolution.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Newtonsoft.Json;
using System.Reflection;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace CaldaRen
{
    // ==============================================================
    // 
    // 功能描述：List与DataTable相互转换
    // 
    // ===============================================================
    public class ConvertCollection
    {
        #region IList<T>转换为DataTable

        /// <summary>
        /// 将集合类转换成DataTable
        /// </summary>
        /// <param name="list">集合</param>
        /// <returns></returns>
        public static DataTable ConvertToDataTable<T>(IList<T> list)
        {
            // A null or empty list yields null rather than an empty table, unlike the overload
            // that takes a table name.
            if (list == null || list.Count < 1)
            {
                return null;
            }

            PropertyInfo[] propertyInfos = typeof(T).GetProperties();
            DataTable result = new DataTable();
            // Columns come from T's public properties with their declared names and types (a
            // Nullable<T> as its underlying type), so extra properties of a runtime subtype are left out.
            result.Columns.AddRange(propertyInfos.Select(p => new DataColumn(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType)).ToArray());
            if (list.Count() > 0)
                for (int i = 0; i < list.Count(); i++)
                {
                    // Each row's values are read in propertyInfos order so they line up with the
                    // columns. LoadDataRow with true accepts the row, so it is left Unchanged
                    // rather than Added.
                    System.Collections.ArrayList tempList = new System.Collections.ArrayList();
                    foreach (PropertyInfo propertyInfo in propertyInfos)
                    {
                        object obj = propertyInfo.GetValue(list.ElementAt(i), null);
                        tempList.Add(obj);
                    }
                    object[] array = tempList.ToArray();
                    result.LoadDataRow(array, true);
                }
            return result;
        }

        /// <summary>
        /// Unlike the overload above, this one always returns a table with the given name. With no
        /// items, the columns come from T's declared properties, and the table has no rows.
        /// </summary>
        public static DataTable ConvertToDataTable<T>(IList<T> list, string tablename)
        {
            DataTable result = new DataTable();
            result.TableName = tablename;

            if (list == null || list.Count < 1)
            {
                PropertyInfo[] propertyInfos = typeof(T).GetProperties();

                DataColumn[] dataColumns = propertyInfos.Select(p => new DataColumn(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType)).ToArray();

                result.Columns.AddRange(dataColumns);

                return result;
            }

            PropertyInfo[] propertys = null;

            foreach (T t in list)
            {
                DataRow tempRow;

                // Columns are built once from the runtime type of the first item, not from T.
                // Every later item must therefore have all of the first item's properties.
                if (propertys == null)
                {
                    propertys = t.GetType().GetProperties();

                    foreach (PropertyInfo prop in propertys)
                    {
                        Type columnType = prop.PropertyType;

                        // A Nullable<X> property becomes an X column, because DataColumn does not
                        // take Nullable types. A null value is written as DBNull below.
                        if (columnType.IsGenericType && columnType.GetGenericTypeDefinition() == typeof(Nullable<>))

                        {
                            columnType = columnType.GetGenericArguments()[0];
                        }

                        result.Columns.Add(new DataColumn(prop.Name, columnType));
                    }
                }

                tempRow = result.NewRow();


                foreach (PropertyInfo prop in propertys)
                {
                    tempRow[prop.Name] = prop.GetValue(t, null) == null ? DBNull.Value : prop.GetValue(t, null);
                }
                result.Rows.Add(tempRow);
            }
            return result;
        }
        #endregion

        #region DataTable转换为List<T>
        /// <summary>
        /// 泛型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static IList<T> ConvertToIList<T>(string jsonStr)
        {
            try
            {
                // Empty text, malformed JSON and JSON that is not an array all come back as null.
                if (string.IsNullOrEmpty(jsonStr))
                {
                    return null;
                }
                IList<T> jsonObj = JsonConvert.DeserializeObject<IList<T>>(jsonStr);

                jsonStr = null;

                return jsonObj;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A missing path or file gives null. The file's root must be the one XmlSerializer uses
        /// for List&lt;T&gt;. Unlike the single-model reader, parse errors here are not caught and
        /// reach the caller.
        /// </summary>
        public static IList<T> ConvertXMLToIList<T>(string xmlPath)
        {
            IList<T> result = null;
            if (string.IsNullOrEmpty(xmlPath))
            {
                return result;
            }
            if (!File.Exists(xmlPath))
            {
                return result;
            }

            XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
            using (StreamReader reader = File.OpenText(xmlPath))
            using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                result = (IList<T>)serializer.Deserialize(xmlReader);
            }
            return result;
        }

        /// <summary>
        /// 将DataTable转换为List<T>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dataTable"></param>
        /// <returns></returns>
        public static IList<T> ConvertToIList<T>(DataTable dataTable)
        {
            if (dataTable == null)
            {
                return null;
            }

            // Rows are copied into a list for the DataRow overload. An empty table yields an empty
            // list, not null.
            List<DataRow> rows = new List<DataRow>();

            foreach (DataRow row in dataTable.Rows)
            {
                rows.Add(row);
            }

            return ConvertToIList<T>(rows);
        }

        /// <summary>
        /// 将DataRow列表转换为List<T>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="rows"></param>
        /// <returns></returns>
        public static IList<T> ConvertToIList<T>(IList<DataRow> rows)
        {
            IList<T> list = null;

            if (rows == null)
            {
                return list;
            }

            list = new List<T>();

            // Each row becomes one item even when its mapping fails partway, so the result has
            // exactly as many items as there are rows.
            foreach (DataRow row in rows)
            {
                T item = ConvertToModel<T>(row);

                list.Add(item);
            }
            return list;
        }
        #endregion

        #region 实体类转换成 T
        /// <summary>
        /// 泛型实体转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static T ConvertToModel<T>(string jsonStr)
        {
            T t = default(T);
            // Empty text and malformed JSON both yield default(T): null for reference types and
            // the zero value for value types.
            if (string.IsNullOrEmpty(jsonStr))
            {
                return t;
            }
            try
            {
                T obj = JsonConvert.DeserializeObject<T>(jsonStr);

                jsonStr = null;

                return obj;
            }
            catch (System.Exception)
            {

                return t;
            }
        }

        public static T ConvertXMLToModel<T>(string xmlPath)
        {
            T result = default(T);
            if (string.IsNullOrEmpty(xmlPath))
            {
                return result;
            }
            try
            {
                // A missing file is not an error, and the result stays default(T). Any read or
                // parse failure is also swallowed and gives default(T).
                if (File.Exists(xmlPath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    using (StreamReader reader = File.OpenText(xmlPath))
                    using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                    {
                        result = (T)serializer.Deserialize(xmlReader);
                    }
                }
                xmlPath = null;

                return result;
            }
            catch (System.Exception)
            {

                return result;
            }
        }

        /// <summary>
        /// 将DataTable的DataRow转换为实体类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T ConvertToModel<T>(DataRow row)
        {
            T item = default(T);

            if (row == null)
            {
                return item;
            }

            try
            {
                // T needs a public parameterless constructor. Without one, the exception is caught
                // and default(T) is returned.
                item = Activator.CreateInstance<T>();

                foreach (DataColumn column in row.Table.Columns)
                {
                    // A column without a property of the same name is skipped, and DBNull is set
                    // as null. Any other failure ends the mapping, and the item is returned with
                    // only the earlier columns set.
                    PropertyInfo property = item.GetType().GetProperty(column.ColumnName);
                    if (property == null)
                    {
                        continue;
                    }

                    object value = row[column.ColumnName];

                    // No conversion is done beyond what reflection itself allows. A value of an
                    // unrelated type, such as a string column for an int property, throws and ends
                    // the mapping.
                    property.SetValue(item, value == DBNull.Value ? null : value, null);
                }

                return item;
            }
            catch (System.Exception)
            {
                return item;
            }

        }


        #endregion

        #region 格式化Json对象
        /// <summary>
        /// 格式化Jsons对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string ConvertToFormatJson<T>(T model)
        {
            if (model == null)
            {
                return null;
            }
            // A null model gives null, and a serialization failure gives an empty string, so
            // callers can tell the two cases apart.
            try
            {
                // With PreserveReferencesHandling.Objects, each object gets an $id member and
                // repeated objects become $ref entries. Other JSON readers see these extra
                // members.
                return JsonConvert.SerializeObject(model, Newtonsoft.Json.Formatting.Indented,
                new JsonSerializerSettings
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,//解决自引用的循环引用
                    PreserveReferencesHandling = PreserveReferencesHandling.Objects//保持对象引用，当反序列化的时候能够自动对象找回其引用
                });
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 将对象序列化为JSON格式
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string ConvertToJson<T>(T model)
        {
            if (model == null)
            {
                return null;
            }
            try
            {
                return JsonConvert.SerializeObject(model, Newtonsoft.Json.Formatting.None,
               new JsonSerializerSettings
               {
                   ReferenceLoopHandling = ReferenceLoopHandling.Ignore,//解决自引用的循环引用
                   PreserveReferencesHandling = PreserveReferencesHandling.Objects//保持对象引用，当反序列化的时候能够自动对象找回其引用
               });
            }
            catch (System.Exception ex)
            {
                // Of the JSON writers, only this one logs the failure before returning an empty
                // string.
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", "");
                return "";
            }
        }

        /// <summary>
        /// 格式化Json对象（用于对象构造Json对象「map和array不需要格式化」）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ConvertToJson(object value)
        {
            if (value == null)
            {
                return null;
            }
            try
            {
                // Overload resolution picks this method only when the argument's static type is
                // object. Any other type binds to ConvertToJson<T>(T), which keeps null members
                // instead of dropping them.
                return JsonConvert.SerializeObject(value, Newtonsoft.Json.Formatting.None,
                new JsonSerializerSettings
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,//解决自引用的循环引用
                    PreserveReferencesHandling = PreserveReferencesHandling.Objects,//保持对象引用，当反序列化的时候能够自动对象找回其引用
                    NullValueHandling = NullValueHandling.Ignore,
                });
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 将List<T>对象序列化为JSON格式
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string ConvertToJson<T>(IList<T> list)
        {
            // An empty list gives null, the same as a null list.
            if (list == null || list.Count < 1)
            {
                return null;
            }
            try
            {
                return JsonConvert.SerializeObject(list, Newtonsoft.Json.Formatting.None,
                new JsonSerializerSettings
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,//解决自引用的循环引用
                    PreserveReferencesHandling = PreserveReferencesHandling.Objects,//保持对象引用，当反序列化的时候能够自动对象找回其引用
                    NullValueHandling = NullValueHandling.Ignore,//忽略null字段
                });
            }
            catch (System.Exception)
            {
                return "";
            }
        }
        #endregion

        #region 克隆实体
        /// <summary>
        /// 克隆实体对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        public static T DeepClone<T>(T model)
        {
            return model.DeepCopyByExpressionTree();
        }

        /// <summary>
        /// 克隆实体对象集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<T> DeepClone<T>(List<T> list)
        {
            // A null list gives an empty list. Items whose copy is null are left out, so the
            // result can be shorter than the input.
            if (list == null)
            {
                return new List<T>();
            }

            List<T> newList = new List<T>();
            foreach (var item in list)
            {
                T newItem = DeepClone<T>(item);
                if (newItem != null)
                {
                    newList.Add(newItem);
                }
            }
            return newList;
        }
        /// <summary>
        /// 深度克隆对象（序列化实现）
        /// 如果序列化DataTable对象时出现异常，表示该对象默认没有支持序列化，在对象上加上[Serializable]特性就可以了
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        public static T DeepCloneSeria<T>(T model)
        {
            try
            {
                using (Stream serializationStream = new MemoryStream())
                {
                    IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Serialize(serializationStream, model);
                    // Serialize leaves the stream positioned at its end, so it is rewound before
                    // the copy is read back.
                    serializationStream.Seek(0, SeekOrigin.Begin);
                    return ((T)formatter.Deserialize(serializationStream));
                }
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Gives null on any failure. This includes a list whose runtime type is not List&lt;T&gt;,
        /// such as an array, because the deserialized copy keeps that type and the cast to
        /// List&lt;T&gt; fails.
        /// </summary>
        public static List<T> DeepCloneSeria<T>(IList<T> list)
        {
            try
            {
                using (Stream serializationStream = new MemoryStream())
                {
                    IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Serialize(serializationStream, list);
                    serializationStream.Seek(0, SeekOrigin.Begin);
                    return ((List<T>)formatter.Deserialize(serializationStream));
                }
            }
            catch
            {
                return null;
            }
        }
        #endregion
        #region 特殊格式转换
        /// <summary>
        /// 去除GUID字符串中的短线
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static string ConvertGuid(string guid)
        {
            // A null input throws. Only hyphens are removed, and any braces stay.
            return guid.Replace("-", "");
        }
        #endregion

        #region 时间格式的转换

        /// <summary>
        /// long转换为datetime
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static DateTime ConvertLongToDateTime(long d)
        {
            // The epoch start is treated as UTC and moved to local time, so the result is local.
            // Appending four zeros multiplies the milliseconds by 10,000 to get 100-ns ticks. For
            // example, d = 1500 gives 15000000 ticks, which is 1.5 seconds after the epoch.
            DateTime time = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));

            long lTime = long.Parse(d + "0000");

            TimeSpan toNow = new TimeSpan(lTime);

            return time.Add(toNow);
        }

        /// <summary>
        /// 时间转换为秒数
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static long ConvertDataTimeToLong(DateTime dt)
        {
            DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            TimeSpan toNow = dt.Subtract(dtStart);
            long l = toNow.Ticks;
            // Dropping the last four digits turns ticks into whole milliseconds, and the division
            // gives whole seconds. For example, 2.5 s is 25000000 ticks, which becomes "2500",
            // then 2500, then 2.
            l = long.Parse(l.ToString().Substring(0, l.ToString().Length - 4));
            return l / 1000;
        }
        /// <summary>
        /// 时间转换为毫秒数
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string ConvertDatetimeToTicks(DateTime dt)
        {
            DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            // The tick difference divided by 10,000 gives whole milliseconds since the local-time
            // epoch, returned as text. For example, 1.5 s is 15000000 ticks, which gives "1500".
            return ((dt.Ticks - dtStart.Ticks) / 10000).ToString();
        }
        #endregion

        #region xml转换为json数据
        /// <summary>
        /// xml转换为json数据
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static string ConvertXmlToJson(string xml)
        {
            string jsonString = "";
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                // Null or invalid XML is caught below, and the empty string is returned.
                // SerializeXmlNode writes the root element as the top-level property of the JSON.
                xmldoc.LoadXml(xml);
                jsonString = JsonConvert.SerializeXmlNode(xmldoc);
            }
            catch { };
            return jsonString;
        }
        #endregion
    }
}
