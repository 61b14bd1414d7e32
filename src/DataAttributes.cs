using System;

/// <summary>
/// A property stored in a local table's column.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ColumnAttribute : Attribute
{
	public string columnName;
	public ColumnType columnType;
	public bool PrimaryKey;
	public bool NotNull;

	public ColumnAttribute(string columnName, ColumnType columnType)
	{
		this.columnName = columnName;
		this.columnType = columnType;
	}
}

/// <summary>
/// A class stored as a table in the named local store.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class TableAttribute : Attribute
{
	public string tableName;
	public DataBaseName database;

	public TableAttribute(string tableName, DataBaseName database)
	{
		this.tableName = tableName;
		this.database = database;
	}
}

/// <summary>
/// A property read from the server's value of that name.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class WebValueAttribute : Attribute
{
	public string webValueName;

	public WebValueAttribute(string webValueName)
	{
		this.webValueName = webValueName;
	}
}
