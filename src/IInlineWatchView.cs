/*
 * Contract for a view that refreshes expressions at a code position and clears tags on break-mode
 * exit.
 */
using System.Windows.Forms;
using Microsoft.VisualStudio.Debugger.Interop;

namespace IxreLix
{
	interface IInlineWatchView
	{
		bool WantsLocals();
		void OnExpressionsDirty(uint LineNumber, uint Column, IDebugExpressionContext2 expressionContext, LocalVariable[] localVariables);
		void OnExitBreakMode();
		void RemoveAllTags();
		void HardReset();
	}
}
