using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.User;

namespace Welririx.Cashiering
{
	/// <summary>
	/// A business component stored as one row of the table named after its class: primary key
	/// TABLE+KEY, one column for each property in Columns. A component-typed column stores the
	/// referenced component's key.
	/// </summary>
	public abstract class CashieringComponent
	{
		protected readonly WelririxUser m_User;
		private static readonly string[] s_TenderTypes = { "Check", "Debit", "Credit", "Cash", "Escrow", "Misc" };

		protected CashieringComponent(WelririxUser user)
		{
			m_User = user;
		}

		protected abstract string[] Columns { get; }

		protected string Table
		{
			get { return GetType().Name.ToUpper(); }
		}

		internal int Key
		{
			get { return (int)GetType().GetProperty(GetType().Name + "Key").GetValue(this, null); }
			set { GetType().GetProperty(GetType().Name + "Key").SetValue(this, value, null); }
		}

		protected DataTable Select(DataProvider provider, string column, object value)
		{
			DBOperativeCollection where = new DBOperativeCollection();
			where.Add(new IDOperativeByCommonID("Cashiering", Table + "." + column, ComparisonOperator.Equal, value));
			return provider.Select(new DBOperativeCollection(), where);
		}

		/// <summary>
		/// Fills ds with the rows whose column equals value; NoDataFound, ds untouched, when none.
		/// </summary>
		protected Result SelectInto(DataProvider provider, string column, object value, ref DataSet ds)
		{
			DataTable oTable = Select(provider, column, value);
			if (oTable.Rows.Count == 0)
				return Result.NoDataFound;
			ds = new DataSet();
			ds.Tables.Add(oTable);
			return Result.Success;
		}

		#region Load
		/// <summary>
		/// Sets the key and the columns from row, loading referenced components, then the children.
		/// </summary>
		internal Result Fill(DataRow row)
		{
			Result oResult = Result.Success;
			Key = Converter.CastToInt(row[Table + "KEY"]);
			foreach (string sColumn in Columns)
			{
				PropertyInfo oProperty = GetType().GetProperty(sColumn);
				object oValue = row[sColumn.ToUpper()];
				if (oProperty.PropertyType == typeof(string))
					oProperty.SetValue(this, Converter.CastToString(oValue), null);
				else if (oProperty.PropertyType == typeof(bool))
					oProperty.SetValue(this, Converter.CastToString(oValue) == "Y", null);
				else if (oProperty.PropertyType == typeof(DateTime))
					oProperty.SetValue(this, oValue is DBNull ? DateTime.MinValue : Convert.ToDateTime(oValue, CultureInfo.InvariantCulture), null);
				else
				{
					CashieringComponent oComponent = (CashieringComponent)Activator.CreateInstance(oProperty.GetValue(this, null).GetType(), m_User);
					oComponent.Key = Converter.CastToInt(oValue);
					if (oComponent.Key > 0)
						oResult += oComponent.LoadByKey();
					oProperty.SetValue(this, oComponent, null);
				}
			}
			return oResult + LoadChildren();
		}

		protected virtual Result LoadChildren()
		{
			return Result.Success;
		}

		public virtual Result LoadByKey()
		{
			DataTable oTable = Select(m_User.GetProvider(), Table + "KEY", Key);
			return oTable.Rows.Count > 0 ? Fill(oTable.Rows[0]) : Result.NoDataFound;
		}

		/// <summary>
		/// Loads the six tender setups stored with this component.
		/// </summary>
		protected Result LoadTenders()
		{
			DBOperativeCollection where = new DBOperativeCollection();
			where.Add(new IDOperativeByCommonID("Cashiering", "TENDERTYPESETUP." + Table + "KEY", ComparisonOperator.Equal, Key));
			Result oResult = Result.Success;
			foreach (DataRow oRow in m_User.GetProvider().Select(new DBOperativeCollection(), where).Rows)
				oResult += Tender(Converter.CastToString(oRow["TENDERTYPE"])).Fill(oRow);
			return oResult;
		}
		#endregion

		#region Save
		/// <summary>
		/// Inserts (key 0) or updates the row with the columns and extra values; sets the key.
		/// </summary>
		internal Result Store(IDictionary<string, object> extra)
		{
			Dictionary<string, object> values = new Dictionary<string, object>(extra);
			foreach (string sColumn in Columns)
			{
				object oValue = GetType().GetProperty(sColumn).GetValue(this, null);
				CashieringComponent oComponent = oValue as CashieringComponent;
				values[sColumn.ToUpper()] = oComponent == null ? oValue : oComponent.Key > 0 ? (object)oComponent.Key : null;
			}
			Key = m_User.GetProvider().Save(Table, Key, values);
			return Result.Success;
		}

		protected Result StoreTenders()
		{
			Result oResult = Result.Success;
			foreach (string sType in s_TenderTypes)
			{
				Dictionary<string, object> extra = new Dictionary<string, object>();
				extra[Table + "KEY"] = Key;
				extra["TENDERTYPE"] = sType;
				oResult += Tender(sType).Store(extra);
			}
			return oResult;
		}

		private TenderTypeSetup Tender(string type)
		{
			return (TenderTypeSetup)GetType().GetProperty(type + "Setup").GetValue(this, null);
		}
		#endregion

		/// <summary>
		/// Empties the key and columns; referenced components and tender setups are made anew.
		/// </summary>
		public virtual Result Clear()
		{
			Key = 0;
			foreach (string sColumn in Columns)
			{
				PropertyInfo oProperty = GetType().GetProperty(sColumn);
				oProperty.SetValue(this, oProperty.PropertyType == typeof(string) ? (object)""
					: oProperty.PropertyType == typeof(bool) ? false
					: oProperty.PropertyType == typeof(DateTime) ? DateTime.MinValue
					: Activator.CreateInstance(oProperty.GetValue(this, null).GetType(), m_User), null);
			}
			foreach (string sType in s_TenderTypes)
			{
				PropertyInfo oProperty = GetType().GetProperty(sType + "Setup");
				if (oProperty != null)
					oProperty.SetValue(this, new TenderTypeSetup(m_User), null);
			}
			return Result.Success;
		}
	}

	/// <summary>
	/// A list of components of type T loaded by operatives.
	/// </summary>
	public abstract class CashieringCollection<T> : IEnumerable where T : CashieringComponent
	{
		protected readonly WelririxUser m_User;
		protected readonly ArrayList m_Items = new ArrayList();

		protected CashieringCollection(WelririxUser user)
		{
			m_User = user;
		}

		public Result Clear()
		{
			m_Items.Clear();
			return Result.Success;
		}

		protected Result AddItem(object item)
		{
			m_Items.Add(item);
			return Result.Success;
		}

		/// <summary>
		/// Replaces the items with the rows of display's table matching where; NoDataFound when none.
		/// </summary>
		public Result Load(DBOperativeCollection display, DBOperativeCollection where)
		{
			Result oResult = Result.Success;
			m_Items.Clear();
			foreach (DataRow oRow in m_User.GetProvider().Select(display, where).Rows)
			{
				T oItem = (T)Activator.CreateInstance(typeof(T), m_User);
				oResult += oItem.Fill(oRow);
				m_Items.Add(oItem);
			}
			return m_Items.Count > 0 ? oResult : oResult + Result.NoDataFound;
		}

		protected DBOperativeCollection Display
		{
			get
			{
				DBOperativeCollection display = new DBOperativeCollection();
				display.Add(new IDOperativeByCommonID("Cashiering", typeof(T).Name.ToUpper()));
				return display;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}
	}
}
