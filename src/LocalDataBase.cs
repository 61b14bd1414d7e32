using System;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The game's two local SQLite stores, one file each under Application.persistentDataPath. An SQL
/// error comes out as the game's SqliteException.
/// </summary>
public class LocalDataBase
{
	private static LocalDataBase dynamicdb;
	private static LocalDataBase staticdb;

	public static LocalDataBase Dynamicdb
	{
		get { return dynamicdb ?? (dynamicdb = new LocalDataBase("dynamic.db")); }
	}

	public static LocalDataBase Staticdb
	{
		get { return staticdb ?? (staticdb = new LocalDataBase("static.db")); }
	}

	private readonly string fileName;

	private LocalDataBase(string fileName)
	{
		this.fileName = fileName;
	}

	/// <summary>
	/// The first value of the statement's result.
	/// </summary>
	public int ExecuteCount(string sql)
	{
		return Convert.ToInt32(Execute(sql, command => command.ExecuteScalar()));
	}

	public void ExecuteCreate(string sql)
	{
		Execute(sql, command => command.ExecuteNonQuery());
	}

	private object Execute(string sql, Func<SqliteCommand, object> run)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		try
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(Application.persistentDataPath, fileName)))
			{
				connection.Open();
				using (SqliteCommand command = connection.CreateCommand())
				{
					command.CommandText = sql;
					return run(command);
				}
			}
		}
		catch (Microsoft.Data.Sqlite.SqliteException e)
		{
			throw new SqliteException(e.Message);
		}
	}
}
