// Stand-in for the Welririx data layer: operatives by common ID turned into parameterised SQL on a
// SQLite file (Mono.Data.Sqlite), in place of the product's database server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Mono.Data.Sqlite;

namespace Welririx.Core.Data
{
	public enum ComparisonOperator
	{
		Equal,
		NotEqual,
		STARTSWITH,
		IN
	}

	/// <summary>
	/// One operative: a display op names a table; a where op compares TABLE.COLUMN or
	/// TABLE.XKEY.COLUMN (XKEY a foreign key to table X) with a value.
	/// </summary>
	public class IDOperativeByCommonID
	{
		public string Module;
		public string CommonID;
		public ComparisonOperator Operator;
		public object Value;

		public IDOperativeByCommonID(string module, string commonId)
			: this(module, commonId, ComparisonOperator.Equal, null)
		{
		}

		public IDOperativeByCommonID(string module, string commonId, ComparisonOperator op, object value)
		{
			Module = module;
			CommonID = commonId;
			Operator = op;
			Value = value;
		}
	}

	public class DBOperativeCollection : List<IDOperativeByCommonID>
	{
	}

	/// <summary>
	/// Reads and writes rows of the database file: tables and columns by upper-cased name, primary
	/// key TABLE+KEY, flags as 'Y'/'N', an unset date as NULL.
	/// </summary>
	public class DataProvider
	{
		private readonly string m_sFile;

		public DataProvider(string file)
		{
			m_sFile = file;
		}

		private SqliteConnection Open()
		{
			SqliteConnection oConn = new SqliteConnection("Data Source=" + m_sFile + ";FailIfMissing=True");
			oConn.Open();
			return oConn;
		}

		private static object ToDb(object value)
		{
			if (value is bool)
				return (bool)value ? "Y" : "N";
			if (value is DateTime && (DateTime)value == DateTime.MinValue)
				return DBNull.Value;
			return value ?? DBNull.Value;
		}

		private static string AddParameter(SqliteCommand cmd, object value)
		{
			string sName = "@p" + cmd.Parameters.Count;
			cmd.Parameters.AddWithValue(sName, ToDb(value));
			return sName;
		}

		/// <summary>
		/// The rows of the display op's table matching every where op.
		/// </summary>
		public DataTable Select(DBOperativeCollection display, DBOperativeCollection where)
		{
			string sTable = (display.Count > 0 ? display[0] : where[0]).CommonID.Split('.')[0].ToUpper();
			StringBuilder sbJoins = new StringBuilder();
			List<string> lstWhere = new List<string>();
			using (SqliteConnection oConn = Open())
			using (SqliteCommand cmd = oConn.CreateCommand())
			{
				foreach (IDOperativeByCommonID op in where)
				{
					string[] parts = op.CommonID.ToUpper().Split('.');
					string sColumn = "T." + parts[parts.Length - 1];
					if (parts.Length > 2)
					{
						string sAlias = "J" + lstWhere.Count;
						sbJoins.AppendFormat(" LEFT JOIN {0} {1} ON {1}.{2} = T.{2}",
							parts[1].Substring(0, parts[1].Length - 3), sAlias, parts[1]);
						sColumn = sAlias + "." + parts[2];
					}
					switch (op.Operator)
					{
						case ComparisonOperator.NotEqual:
							lstWhere.Add(sColumn + " <> " + AddParameter(cmd, op.Value));
							break;
						case ComparisonOperator.STARTSWITH:
							lstWhere.Add(sColumn + " LIKE " + AddParameter(cmd, op.Value + "%"));
							break;
						case ComparisonOperator.IN:
							List<string> lstIn = new List<string>();
							foreach (object oItem in (IEnumerable)op.Value)
								lstIn.Add(AddParameter(cmd, oItem));
							lstWhere.Add(sColumn + " IN (" + string.Join(", ", lstIn) + ")");
							break;
						default:
							lstWhere.Add(sColumn + " = " + AddParameter(cmd, op.Value));
							break;
					}
				}
				cmd.CommandText = "SELECT T.* FROM " + sTable + " T" + sbJoins
					+ (lstWhere.Count > 0 ? " WHERE " + string.Join(" AND ", lstWhere) : "")
					+ " ORDER BY T." + sTable + "KEY";
				DataTable oTable = new DataTable(sTable);
				using (IDataReader oReader = cmd.ExecuteReader())
				{
					oTable.Load(oReader);
				}
				return oTable;
			}
		}

		/// <summary>
		/// Inserts the row when key is 0 and returns its new key; else updates the row with that key.
		/// </summary>
		public int Save(string table, int key, IDictionary<string, object> values)
		{
			using (SqliteConnection oConn = Open())
			using (SqliteCommand cmd = oConn.CreateCommand())
			{
				List<string> lstColumns = new List<string>();
				List<string> lstParams = new List<string>();
				foreach (KeyValuePair<string, object> kv in values)
				{
					lstColumns.Add(kv.Key);
					lstParams.Add(AddParameter(cmd, kv.Value));
				}
				if (key == 0)
				{
					cmd.CommandText = "INSERT INTO " + table + " (" + string.Join(", ", lstColumns) + ") VALUES ("
						+ string.Join(", ", lstParams) + "); SELECT last_insert_rowid();";
					return Convert.ToInt32(cmd.ExecuteScalar());
				}
				for (int i = 0; i < lstColumns.Count; i++)
					lstColumns[i] += " = " + lstParams[i];
				cmd.CommandText = "UPDATE " + table + " SET " + string.Join(", ", lstColumns)
					+ " WHERE " + table + "KEY = " + AddParameter(cmd, key);
				cmd.ExecuteNonQuery();
				return key;
			}
		}

		/// <summary>
		/// The next (or previous) key of table after key, or 0 when there is none.
		/// </summary>
		public int AdjacentKey(string table, int key, bool next)
		{
			using (SqliteConnection oConn = Open())
			using (SqliteCommand cmd = oConn.CreateCommand())
			{
				string sKey = table + "KEY";
				cmd.CommandText = string.Format("SELECT {0}({1}) FROM {2} WHERE {1} {3} ", next ? "MIN" : "MAX", sKey, table, next ? ">" : "<")
					+ AddParameter(cmd, key);
				return Converter.CastToInt(cmd.ExecuteScalar());
			}
		}
	}
}
