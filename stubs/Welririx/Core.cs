// Stand-in for the Welririx framework's core types (Result, Converter), written from the module's calls.
using System;
using System.Globalization;

namespace Welririx.Core
{
	public enum ResultSeverity
	{
		Success,
		NoDataFound,
		Warning,
		Error,
		Critical
	}

	/// <summary>
	/// Outcome of an operation. A no-data result is a success; adding two results keeps the worse.
	/// </summary>
	public class Result
	{
		public int Code;
		public ResultSeverity Severity;
		public string Message;

		public Result(int code, ResultSeverity severity, string message)
		{
			Code = code;
			Severity = severity;
			Message = message ?? "";
		}

		public static Result Success
		{
			get { return new Result(0, ResultSeverity.Success, ""); }
		}

		public static Result NoDataFound
		{
			get { return new Result(0, ResultSeverity.NoDataFound, "No data found."); }
		}

		public bool IsSuccess
		{
			get { return Severity <= ResultSeverity.NoDataFound; }
		}

		public bool IsNoDataFound
		{
			get { return Severity == ResultSeverity.NoDataFound; }
		}

		public static Result operator +(Result a, Result b)
		{
			Result oWorse = b.Severity > a.Severity ? b : a;
			string sMessage = a.Message.Length == 0 ? b.Message : b.Message.Length == 0 ? a.Message : a.Message + " " + b.Message;
			return new Result(oWorse.Code, oWorse.Severity, sMessage);
		}

		public override string ToString()
		{
			return Message;
		}
	}

	/// <summary>
	/// Conversions that never throw: null, blank or bad input gives 0 or "".
	/// </summary>
	public static class Converter
	{
		public static int CastToInt(object oValue)
		{
			int nValue;
			return int.TryParse(CastToString(oValue).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue) ? nValue : 0;
		}

		public static string CastToString(object oValue)
		{
			return oValue == null || oValue is DBNull ? "" : Convert.ToString(oValue, CultureInfo.InvariantCulture);
		}
	}
}

// Namespaces the module imports and never calls into.
namespace Welririx { internal class Placeholder { } }
namespace Welririx.Configuration { internal class Placeholder { } }
namespace Welririx.Core.Authentication { internal class Placeholder { } }
namespace Welririx.Core.Business { internal class Placeholder { } }
namespace Welririx.Core.Exceptions { internal class Placeholder { } }
namespace Welririx.Core.Globalization { internal class Placeholder { } }
namespace Welririx.Core.LogException { internal class Placeholder { } }
namespace Welririx.Core.LogMessage { internal class Placeholder { } }
namespace Welririx.Core.MessageManagement { internal class Placeholder { } }
namespace Welririx.UI.Web.HTMLControls { internal class Placeholder { } }

namespace Welririx.Core.AccessControl
{
	/// <summary>
	/// An access-controlled item; a user may reach it when granted its AccessId.
	/// </summary>
	public class AccessItem
	{
		public string AccessId { get; set; }
	}
}
