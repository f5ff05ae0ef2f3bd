/*
 * Extension and helper methods for lists and reflected properties. The Distinct overloads wrap
 * keySelector, and optionally a key comparer, in a CommonEqualityComparer and hand it to LINQ's
 * Distinct. The property helpers look the name up on the compile-time type T and log any exception
 * to logPath through Log.Log2File instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Dynamic;

namespace CaldaRen
{
    public static class CollectionExtensions
    {
        public static IEnumerable<T> Distinct<T, V>( this IEnumerable<T> source,
                    Func<T, V> keySelector )
        {
            return source.Distinct(new CommonEqualityComparer<T, V>(keySelector));
        }

        public static IEnumerable<T> Distinct<T, V>(this IEnumerable<T> source,
                    Func<T, V> keySelector, IEqualityComparer<V> comparer)
        {
            return source.Distinct(new CommonEqualityComparer<T, V>(keySelector, comparer));
        }
    
        /// <summary>
	    /// 把一个List拆分成多个List
	    /// </summary>
	    /// <typeparam name="T"></typeparam>
	    /// <param name="objs"></param>
	    /// <param name="spliteNum"></param>
	    /// <returns></returns>
        public static List<List<T>> SpliteList<T>(this List<T> objs, int spliteNum)
	    {
		    // A null list, an empty list or a chunk size below 1 all give an empty outer list,
		    // never null.
		    List<List<T>> objsList=new List<List<T>>();
            if (objs == null)
            {
                return objsList;
            }
		    else if(objs.Count==0 || spliteNum<1)
		    {
			    return objsList;
		    }
		    else
		    {
			    // num counts the items in the current chunk, and a new chunk opens only when
			    // another item arrives, so no chunk is left empty; five items with spliteNum 2
			    // give [a,b],[c,d],[e].
			    int num=0;
			    List<T> subObjs=new List<T>();
			    objsList.Add(subObjs);
			    for(int i=0;i<objs.Count;i++)
			    {
				    if(num>=spliteNum)
				    {
					    subObjs=new List<T>();
					    objsList.Add(subObjs);
					    num=0;
				    }
				    subObjs.Add(objs[i]);
				    num++;
			    }
			    return objsList;
		    }
	    }

        /// <summary>
        /// 集合判空
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objs"></param>
        /// <returns></returns>
        public static Boolean IsNullOrEmpty<T>(this  List<T> objs)
        {
            if (objs == null)
            {
                return true;
            }
            return !objs.Any();
        }


        /// <summary>  
        /// 反射获取属性的值  
        /// </summary>  
        /// <param name="entity">实体对象</param>  
        /// <param name="proName">属性名称</param>  
        /// <returns>属性值</returns>  
        public static object GetPropertyValue<T>(T entity,string proName,string logPath)
        {
            // If proName matches no public property of T, p is null and GetValue throws; the
            // exception is logged and null returned, which callers cannot tell from a property
            // whose value is null.
            object obj = null;
            Type type = typeof(T);
            try
            {                
                PropertyInfo p = type.GetProperty(proName);//获取当前属性对象  
                obj = p.GetValue(entity, null);//获取属性值  

            }
            catch (Exception ex) 
            {
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", logPath);
            }           
            return obj;
        }  

        /// <summary>  
        /// 反射设置属性的值  
        /// </summary>  
        /// <param name="entity">实体对象</param>  
        /// <param name="proName">属性名称</param>  
        /// <param name="value">属性值</param>  
        public static void SetPropertyValue<T>(T entity,string proName, object value,string logPath)
        {
            // Any failure, such as an unknown name or a value of the wrong type, is logged and
            // swallowed, so the caller gets no sign that the set failed.
            Type type = typeof(T);//获得实体类型  
            try
            {
                PropertyInfo p = type.GetProperty(proName);//获取当前属性对象  
                p.SetValue(entity, value, null);//给属性赋值  

            }
            catch (Exception ex) 
            {
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", logPath);
            }
          
        }
    }
}
