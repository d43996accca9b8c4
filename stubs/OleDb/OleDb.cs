// Stands in for System.Data.OleDb (Jet/Access), which throws under Mono: the members the program calls,
// handing the work to SQLite through Mono.Data.Sqlite. Jet SQL that SQLite does not take is translated here.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public enum OleDbType { Char = 129 }

	public delegate void OleDbRowUpdatedEventHandler(object sender, OleDbRowUpdatedEventArgs e);

	public sealed class OleDbException : System.Runtime.InteropServices.ExternalException
	{
		internal OleDbException(Exception inner) : base(inner.Message, inner) { }

		internal static T Run<T>(Func<T> f)
		{
			try { return f(); }
			catch (SqliteException e) { throw new OleDbException(e); }
		}
	}

	public sealed class OleDbConnection
	{
		internal readonly SqliteConnection Inner;
		private readonly string connStr;

		public OleDbConnection(string connectionString)
		{
			connStr = connectionString;
			// Only the Data Source is kept; a relative file is taken beside the program.
			Match m = Regex.Match(connectionString, @"Data Source\s*=\s*([^;]+)", RegexOptions.IgnoreCase);
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m.Groups[1].Value.Trim());
			Inner = new SqliteConnection("Data Source=" + file + ";FailIfMissing=True");
		}

		public string ConnectionString { get { return connStr; } }
		public ConnectionState State { get { return Inner.State; } }
		public void Open() { OleDbException.Run(() => { Inner.Open(); return 0; }); }
		public void Close() { Inner.Close(); }

		internal static string Translate(string sql)
		{
			sql = Regex.Replace(sql, @"SELECT\s+@@IDENTITY", "SELECT last_insert_rowid()", RegexOptions.IgnoreCase);
			return Regex.Replace(sql, @"(?<![\[""\w])Index(?![\]""\w])", "[Index]");
		}
	}

	public sealed class OleDbParameter
	{
		internal readonly SqliteParameter Inner = new SqliteParameter();
		internal string Name;
		public object Value { get { return Inner.Value; } set { Inner.Value = value; } }
	}

	public sealed class OleDbParameterCollection
	{
		private readonly SqliteCommand cmd;
		private readonly List<OleDbParameter> list = new List<OleDbParameter>();
		internal OleDbParameterCollection(SqliteCommand cmd) { this.cmd = cmd; }

		// OLE DB binds by position: the inner parameters stay unnamed, in the order added.
		public OleDbParameter AddWithValue(string parameterName, object value)
		{
			OleDbParameter p = new OleDbParameter { Name = parameterName, Value = value };
			list.Add(p);
			cmd.Parameters.Add(p.Inner);
			return p;
		}

		public OleDbParameter Add(string name, OleDbType dataType, int size, string sourceColumn)
		{
			OleDbParameter p = AddWithValue(name, null);
			// The given OleDbType is ignored and the parameter is always a string, unlike OleDb,
			// which types it from dataType.
			p.Inner.DbType = DbType.String;
			p.Inner.Size = size;
			p.Inner.SourceColumn = sourceColumn;
			return p;
		}

		/// <summary>
		/// A name that was never added gives null here, unlike OleDb, which throws
		/// IndexOutOfRangeException.
		/// </summary>
		public OleDbParameter this[string parameterName] { get { return list.Find(p => p.Name == parameterName); } }
	}

	public sealed class OleDbCommand
	{
		private readonly SqliteCommand inner;
		private readonly bool identity;
		public readonly OleDbParameterCollection Parameters;

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			identity = Regex.IsMatch(cmdText, @"@@IDENTITY", RegexOptions.IgnoreCase);
			inner = new SqliteCommand(OleDbConnection.Translate(cmdText), connection.Inner);
			Parameters = new OleDbParameterCollection(inner);
		}

		public int ExecuteNonQuery() { return OleDbException.Run(() => inner.ExecuteNonQuery()); }
		public OleDbDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }
		public OleDbDataReader ExecuteReader(CommandBehavior behavior)
		{
			return new OleDbDataReader(OleDbException.Run(() => inner.ExecuteReader(behavior)));
		}

		// Jet's @@IDENTITY is an Int32; SQLite's last_insert_rowid() an Int64.
		public object ExecuteScalar()
		{
			object o = OleDbException.Run(() => inner.ExecuteScalar());
			return identity && o != null ? (object)Convert.ToInt32(o) : o;
		}
	}

	public sealed class OleDbDataReader
	{
		private readonly SqliteDataReader inner;
		internal OleDbDataReader(SqliteDataReader inner) { this.inner = inner; }
		public bool Read() { return OleDbException.Run(() => inner.Read()); }
		public void Close() { inner.Close(); }
		public object this[string name] { get { return inner[name]; } }
	}

	public sealed class OleDbRowUpdatedEventArgs : EventArgs
	{
		private readonly RowUpdatedEventArgs inner;
		internal OleDbRowUpdatedEventArgs(RowUpdatedEventArgs inner) { this.inner = inner; }
		public StatementType StatementType { get { return inner.StatementType; } }
		public DataRow Row { get { return inner.Row; } }
		public UpdateStatus Status { get { return inner.Status; } set { inner.Status = value; } }
	}

	public sealed class OleDbDataAdapter
	{
		internal readonly SqliteDataAdapter Inner;
		public event OleDbRowUpdatedEventHandler RowUpdated;

		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			Inner = new SqliteDataAdapter(new SqliteCommand(OleDbConnection.Translate(selectCommandText), selectConnection.Inner));
			Inner.RowUpdated += (s, e) => { if (RowUpdated != null) RowUpdated(this, new OleDbRowUpdatedEventArgs(e)); };
		}

		public int Fill(DataSet dataSet, string srcTable) { return OleDbException.Run(() => Inner.Fill(dataSet, srcTable)); }
		public int Update(DataSet dataSet, string srcTable) { return OleDbException.Run(() => Inner.Update(dataSet, srcTable)); }
		public int Update(DataTable dataTable) { return OleDbException.Run(() => Inner.Update(dataTable)); }
	}

	public sealed class OleDbCommandBuilder
	{
		private readonly SqliteCommandBuilder inner;
		public OleDbCommandBuilder(OleDbDataAdapter adapter) { inner = new SqliteCommandBuilder(adapter.Inner); }
	}
}
