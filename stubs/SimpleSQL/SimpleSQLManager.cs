// Stand-in for SimpleSQL (SQLite for Unity): a SimpleSQLManager component and its table attributes,
// handing the work on to sqlite-net (SQLite.SQLiteConnection, package sqlite-net-pcl).
using System.IO;
using UnityEngine;

namespace SimpleSQL
{
	// sqlite-net finds [Ignore] through inheritance; it reads the key attributes by exact type, so
	// these only mark the rows for readers (nothing in the game creates or writes tables). [Ignore]
	// also goes on fields, which sqlite-net never maps anyway.
	public class PrimaryKeyAttribute : SQLite.PrimaryKeyAttribute { }
	public class AutoIncrementAttribute : SQLite.AutoIncrementAttribute { }
	public class UniqueAttribute : SQLite.UniqueAttribute { }
	[System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field)]
	public class IgnoreAttribute : SQLite.IgnoreAttribute { }

	/// <summary>
	/// Opens the database file databaseName inside overrideBasePath on first use, and again when
	/// overrideBasePath has changed since.
	/// </summary>
	public class SimpleSQLManager : MonoBehaviour
	{
		public string overrideBasePath = "";
		public string databaseName = "OpenPoseDataBytes.bytes";

		SQLite.SQLiteConnection connection;
		string connectionPath;

		string DatabasePath { get { return Path.Combine(overrideBasePath ?? "", databaseName); } }

		SQLite.SQLiteConnection Connection
		{
			get
			{
				string path = DatabasePath;
				if (connection != null && connectionPath != path) Close();
				if (connection == null)
				{
					connection = new SQLite.SQLiteConnection(path, SQLite.SQLiteOpenFlags.ReadWrite | SQLite.SQLiteOpenFlags.FullMutex);
					connectionPath = path;
				}
				return connection;
			}
		}

		/// <summary>All rows of T's table (named after the class), read as they are enumerated.</summary>
		public SQLite.TableQuery<T> Table<T>() where T : new()
		{
			return Connection.Table<T>();
		}

		public void Close()
		{
			if (connection != null) connection.Close();
			connection = null;
		}

		public void Dispose()
		{
			if (connection != null) connection.Dispose();
			connection = null;
		}
	}
}
