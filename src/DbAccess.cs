using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// SQLite access to one database file, one instance per file. A relative path is taken under
/// Application.persistentDataPath. The connection opens on first use and stays open until
/// CloseSqlConnection.
/// </summary>
public class DbAccess
{
	private static readonly Dictionary<string, DbAccess> instances = new Dictionary<string, DbAccess>();

	private readonly string path;
	private SqliteConnection connection;

	private DbAccess(string path)
	{
		this.path = path;
	}

	public static DbAccess GetInstance(string path, string name)
	{
		if (string.IsNullOrEmpty(path))
		{
			path = name + ".sqdb";
		}
		path = Path.GetFullPath(Path.Combine(Application.persistentDataPath, path));
		DbAccess db;
		if (!instances.TryGetValue(path, out db))
		{
			db = new DbAccess(path);
			instances[path] = db;
		}
		return db;
	}

	private SqliteConnection Open()
	{
		if (connection == null)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
		}
		if (connection.State != System.Data.ConnectionState.Open)
		{
			connection.Open();
		}
		return connection;
	}

	/// <summary>
	/// Closes the connection and any reader still open on it.
	/// </summary>
	public void CloseSqlConnection()
	{
		if (connection != null)
		{
			connection.Dispose();
			connection = null;
		}
	}

	/// <summary>
	/// The caller closes the reader.
	/// </summary>
	public SqliteDataReader ExecuteQuery(string sql)
	{
		SqliteCommand command = Open().CreateCommand();
		command.CommandText = sql;
		return command.ExecuteReader();
	}

	public int ExecuteNonQuery(string sql, params SqliteParameter[] parameters)
	{
		using (SqliteCommand command = Open().CreateCommand())
		{
			command.CommandText = sql;
			if (parameters != null)
			{
				command.Parameters.AddRange(parameters);
			}
			return command.ExecuteNonQuery();
		}
	}

	/// <summary>
	/// Throws if the table already exists.
	/// </summary>
	public int CreateTable(string name, string[] columns, string[] columnTypes)
	{
		if (columns.Length != columnTypes.Length)
		{
			throw new ArgumentException("columns and columnTypes differ in length");
		}
		string cols = string.Join(", ", columns.Select((c, i) => Quote(c) + " " + columnTypes[i]));
		return ExecuteNonQuery("CREATE TABLE " + Quote(name) + " (" + cols + ")");
	}

	/// <summary>
	/// Inserts one row and returns the number of rows added: 1, or 0 when a unique index already
	/// holds the same key.
	/// </summary>
	public int InsertIntoSpecific(string tableName, string[] columns, string[] values)
	{
		if (columns.Length != values.Length)
		{
			throw new ArgumentException("columns and values differ in length");
		}
		string sql = "INSERT INTO " + Quote(tableName) + " (" + string.Join(", ", columns.Select(Quote)) + ") VALUES ("
			+ string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")";
		SqliteParameter[] parameters = values.Select((v, i) => new SqliteParameter("@p" + i, (object)v ?? DBNull.Value)).ToArray();
		try
		{
			return ExecuteNonQuery(sql, parameters);
		}
		catch (SqliteException e) when (e.SqliteErrorCode == 19)
		{
			// SQLITE_CONSTRAINT
			return 0;
		}
	}

	private static string Quote(string identifier)
	{
		return "\"" + identifier.Replace("\"", "\"\"") + "\"";
	}
}
