/*
 * Declares the callbacks an inline expression handler provides: whether it wants local variables,
 * a refresh at a given position with the expression context and locals, leaving break mode, and
 * removing or resetting its tags.
 */
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Adornments;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Text.Tagging;
using Microsoft.VisualStudio.Utilities;
using System.ComponentModel.Composition;

namespace IxreLix
{
    interface IExpressionsHandler
    {
        bool WantsLocals();
        /// <summary>
        /// Receives the line, column, expression context and local variables used to refresh the
        /// expressions at that position.
        /// </summary>
        void OnExpressionsDirty(uint LineNumber, uint Column, IDebugExpressionContext2 expressionContext, LocalVariable[] localVariables);
        void OnExitBreakMode();
        void RemoveAllTags();
        void HardReset();
    }
}
