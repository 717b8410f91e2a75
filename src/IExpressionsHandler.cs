/*
 * Declares the callbacks for a debugger-driven expression handler: whether it wants locals, a
 * notification carrying the break position, expression context and locals, leaving break mode, and
 * two resets.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;

using Microsoft.VisualStudio.Utilities;

using Microsoft.VisualStudio.Text.Editor;

using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Tagging;

using Microsoft.VisualStudio.Debugger.Interop;

using IxreLix;

namespace IxreLix
{
    interface IExpressionsHandler {
	bool WantsLocals();
	void OnExpressionsDirty(uint LineNumber, uint Column, IDebugExpressionContext2 expressionContext, LocalVariable[] localVariables);
	void OnExitBreakMode();
	void RemoveAllTags();
	void HardReset();
    }
}
