/*
 * Converts between loosely typed data (dictionaries, lists and primitives) and data classes by
 * reflection. The two Prase methods map keys onto public properties through ColumnAttribute or
 * WebValueAttribute names, recursing through arrays and nested classes; ParseClassToJson goes the
 * other way and uses ColumnAttribute names only. A type counts as a data class when it is not an
 * enum and has no namespace or one beginning with "DataValue".
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public static class ValueTool
{
    /// <summary>
    /// 将数据库的值转换成相应的类对象
    /// </summary>
    /// <typeparam name="T">类型</typeparam>
    /// <param name="baseValue">某个值</param>
    public static T PraseLocalToClass<T>(object baseValue)
    {
        // A null input yields default(T), so null for classes and zero for numbers, without
        // touching reflection.
        if (baseValue != null)
            return (T) ParseJsonToClass<ColumnAttribute>(typeof (T), baseValue);
        return default(T);
    }

    /// <summary>
    /// 将网络数据转换成相应的类对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="baseValue"></param>
    /// <returns></returns>
    public static T PraseWebToClass<T>(object baseValue)
    {
        if (baseValue != null)
            return (T) ParseJsonToClass<WebValueAttribute>(typeof (T), baseValue);
        return default(T);
    }
    /// <summary>
    /// 将Json数据转换成相应的类对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="targetType">目标类型</param>
    /// <param name="baseValue">JSON格式的值</param>
    /// <returns></returns>
    private static object ParseJsonToClass<T>(Type targetType, object baseValue) where T : Attribute
    {
        if (targetType.IsArray)
        {
            // Arrays need an IList input; each element is converted to the element type, e.g.
            // int[] from [1, "2"] gives {1, 2}.
            var temp = (IList) baseValue;
            var rv = (Array) Activator.CreateInstance(targetType, temp.Count);
            for (int i = 0; i < rv.Length; i++)
                rv.SetValue(ParseJsonToClass<T>(targetType.GetElementType(), temp[i]), i);
            return rv;
        }
        if (!targetType.IsEnum && (targetType.Namespace == null || targetType.Namespace.StartsWith("DataValue")))
        {
            var rv = Activator.CreateInstance(targetType);
            var publicProperties = targetType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            // Data classes need an IDictionary input; otherwise this cast throws
            // InvalidCastException.
            var hash = (IDictionary) baseValue;

            foreach (var pro in publicProperties)
            {
                // Properties without the attribute are skipped and keep whatever the parameterless
                // constructor set.
                var dataIn = (T) Attribute.GetCustomAttribute(pro, typeof (T), false);
                if (dataIn != null)
                {
                    string keyName = (typeof(T) == typeof(ColumnAttribute))
                        ? ((dataIn as ColumnAttribute).columnName)
                        : ((dataIn as WebValueAttribute).webValueName);

                    // A missing key or a null value leaves the property untouched instead of
                    // assigning null.
                    if (hash.Contains(keyName) && hash[keyName] != null)
                        pro.SetValue(rv, ParseJsonToClass<T>(pro.PropertyType, hash[keyName]), null);
                }
            }
            return rv;
        }
        // Checks run in order: int? matches none of the exact types, then reaches the Nullable
        // case and recurses on int.
        if (targetType.IsValueType || targetType.Equals(typeof (string)))
        {
            if (targetType.Equals(typeof (Int16)))
                return Convert.ToInt16(baseValue);
            if (targetType.Equals(typeof (Int32)))
                return Convert.ToInt32(baseValue);
            if (targetType.Equals(typeof (Int64)))
                return Convert.ToInt64(baseValue);
            if (targetType.Equals(typeof (float)))
                return Convert.ToSingle(baseValue);
            if (targetType.Equals(typeof (double)))
                return Convert.ToDouble(baseValue);
            if (targetType.Equals(typeof (bool)))
                return Convert.ToBoolean(baseValue);
            if (targetType.Equals(typeof (byte)))
                return Convert.ToByte(baseValue);
            if (targetType.Equals(typeof (string)))
                return baseValue.ToString();
            if (targetType.Equals(typeof (DateTime)))
                return Convert.ToDateTime(baseValue);
            // Enum.ToObject needs an integral value, so an enum stored as its name string throws
            // ArgumentException.
            if (targetType.IsEnum)
                return Enum.ToObject(targetType, baseValue);
            if (Nullable.GetUnderlyingType(targetType) != null)
                return ParseJsonToClass<T>(Nullable.GetUnderlyingType(targetType), baseValue);
            if (targetType.IsPrimitive || targetType.Equals(typeof (decimal))) //char、decimal等其余基础类型
                return Convert.ChangeType(baseValue, targetType);
        }
        else if (targetType.Equals(typeof (ArrayList))) //对集合类型的一些特殊处理
        {
            // Makes a shallow copy; a null or empty input gives a new empty ArrayList.
            var baseList = (IList) baseValue;
            if (baseList == null || baseList.Count == 0)
                return new ArrayList();
            return new ArrayList(baseList);
        }

        // Other types, such as List<T> or value types outside the cases above, come back as null.
        return null;
    }

    /// <summary>
    /// 将类对象转换成Json对象
    /// </summary>
    /// <param name="bValue">类对象</param>
    /// <returns>json值</returns>
    public static object ParseClassToJson(object bValue)
    {
        if (bValue == null)
            return null;

        var tragetType = bValue.GetType();
        if (tragetType.IsArray)
        {
            // An empty array gives null rather than an empty list, so parsing it back leaves that
            // property at its default.
            if (((Array) bValue).Length == 0)
                return null;

            IList list = new ArrayList();
            for (int i = 0; i < ((Array) bValue).Length; i++)
            {
                list.Add(ParseClassToJson(((Array) bValue).GetValue(i)));
            }
            return list;
        }

        if (!tragetType.IsEnum && (tragetType.Namespace == null || tragetType.Namespace.StartsWith("DataValue")))
        {
            // Keys are ColumnAttribute names even for web types; Hashtable.Add throws if two
            // properties share a column name.
            IDictionary hashs = new Hashtable();
            var publicProperties = tragetType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            ColumnAttribute dataIn = null;

            foreach (var pro in publicProperties)
            {
                dataIn = (ColumnAttribute)Attribute.GetCustomAttribute(pro, typeof(ColumnAttribute), false);
                if (dataIn != null)
                {
                    // Null property values are kept as null entries under their key.
                    hashs.Add(dataIn.columnName, ParseClassToJson(pro.GetValue(bValue, null)));
                }
            }
            return hashs;
        }

        // Enums and other value types outside DataValue, strings, ArrayList and BitArray are
        // returned as given; anything else, such as List<T>, gives null.
        if (tragetType.IsValueType || tragetType.Equals(typeof(string)) 
            || tragetType.Equals(typeof(ArrayList))
            || tragetType.Equals(typeof(BitArray)))
        {
            return bValue;
        }
        return null;
    }
}
