/*
 * Small holders: WatchValue and WatchExpression carry value, frac and type strings, and
 * WatchExpression keeps only the first group of exprRegex from its input, or an empty string when
 * the pattern does not match. WindowWrapper exposes a raw handle through IWin32Window,
 * EnsurePackageService answers GetSomething with 1, IExpressionListener declares the calls a
 * listener receives, and PackageGuids holds a GUID string constant.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxreLix
{
	class WatchValue
	{
		public string frac;
		public string value = "";
		public string type = "";

		public WatchValue(string value, string frac, string type)
		{
			this.value = value;
			this.frac = frac;
			this.type = type;
		}
	}

	class WatchExpression
	{
		public string expression;
		public string value = "";
		public string frac = "";
		public string type = "";
		public DateTime updateTime;
		public HashSet<int> visibleAt;
		public int firstVisibleAt;
		public bool wasMultiLine;
		public bool multiLine;

		public WatchExpression(string expression)
		{
			Match match = exprRegex.Match(expression);
			if (match.Success)
				this.expression = match.Groups[1].Value;
			else
				this.expression = "";
		}

		static Regex exprRegex =
			new Regex(Licensing.Decode("I SckOCJ VWw.."));
	}

	class WindowWrapper : IWin32Window
	{
		private IntPtr handle;
		public WindowWrapper(IntPtr handle) { this.handle = handle; }
		public IntPtr Handle { get { return handle; } }
	}

	class EnsurePackageService : SID_InlineWatchEnsurePackageService, IInlineWatchEnsurePackage
	{
		public int GetSomething()
		{
			return 1;
		}
	}

	interface IExpressionListener
	{
		bool WantsLocals();
		void OnExpressionsDirty(uint LineNumber, uint Column, Microsoft.VisualStudio.Debugger.Interop.IDebugExpressionContext2 expressionContext, LocalVariable[] localVariables);
		void OnExitBreakMode();
		void RemoveAllTags();

		void HardReset();
	}

	static class PackageGuids
	{
		public const string PackageGuidString = "a8ea61cd-3290-4461-a7b3-81276409ec15";
	}
}
