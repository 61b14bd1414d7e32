/*
 * Builds SQLite command strings by plain string concatenation and runs schema commands against one
 * of two shared databases. SQLCreate reads the TableAttribute on a type and the ColumnAttribute on
 * each of its public properties to produce a CREATE TABLE statement. The typed schema helpers
 * (CreateTable, IsHaveTable, AlterTable, AlterRemoveTable, DropTable) read the same TableAttribute
 * to pick the table name and route the SQL to LocalDataBase.Dynamicdb or LocalDataBase.Staticdb.
 * The string-only builders (insert, select, update, delete) execute nothing and just return SQL
 * for the caller to run. Keys and values are written verbatim, so callers must quote text literals
 * themselves, e.g. "'abc'".
 */
using System.Collections.Generic;
using System;
using System.Text;
using System.Reflection;
using UnityEngine;

public static class SQLiteHelper
{

    /// <summary>
    /// 获取数据表字段类型字符串命令
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private static string GetSQLTypeByColumnType(ColumnType type)
    {
        // Any ColumnType not matched below keeps the empty string, so that column is written with
        // no declared type.
        string sqlType = "";
        switch (type)
        {
            case ColumnType.INTEGER:
                // SQLite type names are case-insensitive, so "Integer" declares the same type as
                // "INTEGER".
                sqlType = "Integer";
                break;
            case ColumnType.REAL:
                sqlType = "REAL";
                break;
            case ColumnType.TEXT:
                sqlType = "TEXT";
                break;
        }
        return sqlType;
    }
    public static string SQLCreate<T>()
    {
        // T must carry a TableAttribute, and every public property must carry a ColumnAttribute,
        // because both results are dereferenced without a check.
        TableAttribute tableatt = Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute)) as TableAttribute;
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.AppendFormat("create table {0} (", tableatt.tableName);
        int count = 0;
        PropertyInfo[] propertiesInfo = typeof(T).GetProperties();
        foreach (PropertyInfo property in propertiesInfo)
        {
            ColumnAttribute column = (ColumnAttribute)Attribute.GetCustomAttribute(property, typeof(ColumnAttribute));
            string columnName = column.columnName;
            // The output is formatted as "create table name ( col TYPE [constraint] , ... );".
            string sqlColumnType = SQLiteHelper.GetSQLTypeByColumnType(column.columnType);
            strBuilder.AppendFormat(" {0} {1} ", columnName, sqlColumnType);
            // Because of the else-if, a primary key column never gets "not null", even if NotNull
            // is set.
            if (column.PrimaryKey)
            {
                strBuilder.Append(" PRIMARY KEY autoincrement ");
                // SQLite accepts AUTOINCREMENT only on an INTEGER primary key, so this case is
                // logged but the clause is still appended.
                if (column.columnType != ColumnType.INTEGER)
                {
                    Debug.LogError("primary key muse be int!!!");
                }
            }
            else if (column.NotNull)
            {
                strBuilder.Append(" not null ");
            }
            // Puts a separator after every property except the last. With three properties, count
            // 0 and 1 get " , " and count 2 gets none.
            if (count < propertiesInfo.Length - 1)
            {
                strBuilder.Append(" , ");
            }
            count++;
        }
        strBuilder.Append(");");
        return strBuilder.ToString();
    }

    /// <summary>
    /// 插入
    /// </summary>
    /// <param name="table">表名</param>
    /// <param name="values">字段键值对</param>
    /// <returns>插入命令: insert into 表(字段1，字段2） values(字段1值,字段2值)</returns>
    public static string SQLInsert(string table, Dictionary<string, string> values)
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.AppendFormat("INSERT INTO {0}(", table);
        // Both loops walk the same unmodified dictionary, so the column list and the value list
        // come out in matching order.
        Dictionary<string, string>.KeyCollection keys = values.Keys;
        foreach (string key in keys)
        {
            strBuilder.AppendFormat("{0},", key);
        }
        //remove last char ','
        strBuilder.Remove(strBuilder.Length - 1, 1);
        strBuilder.Append(") VALUES(");
        foreach (string key in keys)
        {
            // Values are copied as-is, so a text value needs its quotes inside the string, e.g.
            // "'tom'".
            strBuilder.AppendFormat("{0},", values[key]);
        }
        //remove last char ','
        strBuilder.Remove(strBuilder.Length - 1, 1);
        strBuilder.Append(");");

        return strBuilder.ToString();
    }

    /// <summary>
    /// 筛选,并返回指定数据
    /// </summary>
    /// <param name="table">表名</param>
    /// <param name="columns">选择字段</param>
    /// <param name="wheres">筛选条件</param>
    /// <returns>查询命令: select c1,c2,c3 from table where c1>0 and c2<>'1'</returns>
    public static string SQLSelect(string table, List<string> columns, Dictionary<string, string> wheres)
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append("SELECT ");
        foreach (string key in columns)
        {
            strBuilder.AppendFormat("{0},", key);
        }
        //remove last char ','
        strBuilder.Remove(strBuilder.Length - 1, 1);
        strBuilder.AppendFormat(" FROM {0} WHERE ", table);
        foreach (KeyValuePair<string, string> keyPair in wheres)
        {
            // Each condition is written as an equality joined with AND, so other operators cannot
            // be expressed through this dictionary.
            strBuilder.AppendFormat("{0}={1} AND ", keyPair.Key, keyPair.Value);
        }
        //remove last string ' AND '
        strBuilder.Remove(strBuilder.Length - 5, 5);
        strBuilder.Append(";");
        return strBuilder.ToString();
    }

    /// <summary>
    /// 筛选数据
    /// </summary>
    /// <param name="table">表名</param>
    /// <param name="wheres">筛选条件</param>
    /// <returns>查询命令: select * from table where c1>0 and c2<>'1' </returns>
    public static string SQLSelect(string table, Dictionary<string, string> wheres)
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.AppendFormat("SELECT * FROM {0} WHERE ", table);
        foreach (KeyValuePair<string, string> keyPair in wheres)
        {
            // Same equality-and-AND pattern as the column-list overload, but it selects every
            // column with *.
            strBuilder.AppendFormat("{0}={1} AND ", keyPair.Key, keyPair.Value);
        }
        //remove last string ' AND '
        strBuilder.Remove(strBuilder.Length - 5, 5);
        strBuilder.Append(";");
        return strBuilder.ToString();
    }

    /// <summary>
    /// 查询整个表字段
    /// </summary>
    /// <param name="table"></param>
    /// <returns></returns>
    public static string SQLSelect(string table)
    {
        return string.Format("SELECT * FROM {0};", table);
    }

    /// <summary>
    /// 选择指定字段,指定表所有字段数据
    /// </summary>
    /// <param name="table">表名</param>
    /// <param name="columns">选择字段</param>
    /// <returns>查询指定字段数据命令: select c1,c2,c3 from table</returns>
    public static string SQLSelect(string table, List<string> columns)
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append("SELECT ");
        foreach (string key in columns)
        {
            strBuilder.AppendFormat("{0},", key);
        }
        //remove last char ','
        strBuilder.Remove(strBuilder.Length - 1, 1);
        // Produces "SELECT c1,c2 FROM table ;". SQLite ignores the space before the semicolon.
        strBuilder.AppendFormat(" FROM {0} ", table);
        strBuilder.Append(";");
        return strBuilder.ToString();
    }

    /// <summary>
    /// 修改指定条件的列字段值
    /// </summary>
    /// <param name="table">表名</param>
    /// <param name="values">字段键值对</param>
    /// <param name="wheres">筛选条件</param>
    /// <returns>修改命令: update 表 set c1 = 1,c2 = '2' where c3<2</returns>
    public static string SQLUpdate(string table, Dictionary<string, string> values, Dictionary<string, string> wheres)
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.AppendFormat("UPDATE {0} SET ", table);
        foreach (KeyValuePair<string, string> keyPair in values)
        {
            // Assignments are separated by commas and the WHERE conditions by AND. With values
            // {hp:5} and wheres {id:1}, the result is "UPDATE t SET hp=5 WHERE id=1;".
            strBuilder.AppendFormat("{0}={1},", keyPair.Key, keyPair.Value);
        }
        //remove last char ','
        strBuilder.Remove(strBuilder.Length - 1, 1);
        strBuilder.Append(" WHERE ");
        foreach (KeyValuePair<string, string> keyPair in wheres)
        {
            strBuilder.AppendFormat("{0}={1} AND ", keyPair.Key, keyPair.Value);
        }
        //remove last string ' AND '
        strBuilder.Remove(strBuilder.Length - 5, 5);

        strBuilder.Append(";");
        return strBuilder.ToString();
    }

    /// <summary>
    /// 删除指定表字段
    /// </summary>
    /// <param name="table">表名</param>
    /// <param name="wheres">筛选条件</param>
    /// <returns></returns>
    public static string SQLDelete(string table, Dictionary<string, string> wheres)
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.AppendFormat("DELETE FROM {0} WHERE ", table);
        foreach (KeyValuePair<string, string> keyPair in wheres)
        {
            // Each equality condition narrows the delete. The statement only removes rows where
            // all the listed pairs match.
            strBuilder.AppendFormat("{0}={1} AND ", keyPair.Key, keyPair.Value);
        }
        //remove last string ' AND '
        strBuilder.Remove(strBuilder.Length - 5, 5);

        strBuilder.Append(";");
        return strBuilder.ToString();
    }

    /// <summary>
    /// 清空指定表
    /// </summary>
    /// <param name="table">表名</param>
    /// <returns></returns>
    public static string SQLDelete(string table)
    {
        StringBuilder strBuilder = new StringBuilder();
        // Having no WHERE clause makes this delete every row while keeping the table itself.
        strBuilder.AppendFormat("DELETE FROM {0}", table);

        strBuilder.Append(";");
        return strBuilder.ToString();
    }


    public static List<string> CreateStringList(params string[] listItems)
    {
        List<string> strList = new List<string>();
        foreach (string str in listItems)
        {
            strList.Add(str);
        }
        return strList;
    }

    public static Dictionary<string, string> CreateKeyValuePairs(params string[] items)
    {
        Dictionary<string, String> dictionary = new Dictionary<string, string>();
        // Reads the items as alternating key, value pairs, e.g. ("id","1","name","'a'") gives
        // {id:"1", name:"'a'"}. An odd count throws IndexOutOfRangeException on the last key, and
        // a repeated key makes Dictionary.Add throw ArgumentException.
        for (int i = 0; i < items.Length; i += 2)
        {
            dictionary.Add(items[i], items[i + 1]);
        }
        return dictionary;
    }

    /// <summary>
    /// 判断表是否存在
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static bool IsHaveTable<T>()
    {
        TableAttribute tableatt = Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute)) as TableAttribute;
        // A type without a TableAttribute is reported as having no table, and no query is run.
        if (tableatt == null)
        {
            return false;
        }
        string tableName = tableatt.tableName.ToString();
        // sqlite_master lists the schema objects of a database, so a count above zero means a
        // table with this name exists.
        string sql = string.Format("select count(*) from sqlite_master where type='table' and name='{0}';", tableName);
        DataBaseName db = tableatt.database;

        // If the database value is neither dynamicdb nor staticdb, no query runs and count stays
        // 0, so the result is false.
        int count = 0;
        if (db == DataBaseName.dynamicdb) count = LocalDataBase.Dynamicdb.ExecuteCount(sql);
        else if (db == DataBaseName.staticdb) count = LocalDataBase.Staticdb.ExecuteCount(sql);
        return count > 0;
    }


    /// <summary>
    /// 创建表
    /// </summary>
    public static void CreateTable<T>()
    {
        // Builds the SQL first, so a missing TableAttribute throws inside SQLCreate before
        // table_att is read here.
        string sql = SQLiteHelper.SQLCreate<T>();
        TableAttribute table_att = Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute)) as TableAttribute;

        // Any database value other than dynamicdb is sent to Staticdb.
        if (table_att.database == DataBaseName.dynamicdb) LocalDataBase.Dynamicdb.ExecuteCreate(sql);
        else LocalDataBase.Staticdb.ExecuteCreate(sql);
    }

    public static void CreateTable(string name, string[] col, string[] colType, DataBaseName type)
    {
        // col and colType are parallel arrays matched by index, and both need at least one
        // element. With name "t", col {"id","n"} and colType {"INTEGER","TEXT"}, the result is
        // "CREATE TABLE t(id INTEGER,n TEXT)".
        string sql = "CREATE TABLE " + name + "(" + col[0] + " " + colType[0];

        // The loop length comes from col, so colType must have at least as many entries.
        for (int i = 1; i < col.Length; i++)
        {
            sql += "," + col[i] + " " + colType[i];
        }

        sql += ")";
        if (type == DataBaseName.dynamicdb) LocalDataBase.Dynamicdb.ExecuteCreate(sql);
        else LocalDataBase.Staticdb.ExecuteCreate(sql);
        // The success message is logged after ExecuteCreate returns, whatever that call did.
        Debug.Log("创建表成功!");
    }

    public static bool AlterTable<T>(string col, string colType, string defaultValue)
    {
        TableAttribute tableatt = Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute)) as TableAttribute;
        if (tableatt == null)
        {
            Debug.Log("没有该表!");
            return false;
        }
        string tableName = tableatt.tableName.ToString();
        // defaultValue is placed verbatim after "default", so text defaults need their own quotes,
        // e.g. "'none'".
        string sql = string.Format("alter table {0} add column {1} {2} default {3};", tableName, col, colType, defaultValue);
        if (tableatt.database == DataBaseName.dynamicdb) LocalDataBase.Dynamicdb.ExecuteCreate(sql);
        else LocalDataBase.Staticdb.ExecuteCreate(sql);
        Debug.Log("插入列成功!");
        return true;
    }

    public static bool AlterRemoveTable<T>(string col)
    {
        TableAttribute tableatt = Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute)) as TableAttribute;
        if (tableatt == null)
        {
            Debug.Log("没有该表!");
            return false;
        }
        string tableName = tableatt.tableName.ToString();
        // The table name comes from the TableAttribute and the column name is written verbatim.
        string sql = string.Format("alter table {0} drop column {1};", tableName, col);
        if (tableatt.database == DataBaseName.dynamicdb) LocalDataBase.Dynamicdb.ExecuteCreate(sql);
        else LocalDataBase.Staticdb.ExecuteCreate(sql);
        Debug.Log("删除列成功!");
        return true;
    }

    public static bool DropTable<T>()
    {
        TableAttribute tableatt = Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute)) as TableAttribute;
        if (tableatt == null)
        {
            Debug.Log("没有该表!");
            return false;
        }
        string tableName = tableatt.tableName.ToString();
        // The true result only means a TableAttribute was found and the command was passed on. It
        // does not confirm the table existed.
        string sql = string.Format("drop table {0};", tableName);
        if (tableatt.database == DataBaseName.dynamicdb) LocalDataBase.Dynamicdb.ExecuteCreate(sql);
        else LocalDataBase.Staticdb.ExecuteCreate(sql);
        Debug.Log("删除表成功!");
        return true;
    }

}

/// <summary>
/// Carries only a message, which it passes on to the base Exception.
/// </summary>
public class SqliteException : Exception
{
    public SqliteException(string message)
        : base(message)
    {

    }
}
