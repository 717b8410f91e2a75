// Stand-in for the program being debugged, as Visual Studio's debug engine shows it to the
// extension: named variables with type, value and members, and the expression context that parses
// and evaluates names and member paths on them (IDebugExpressionContext2, IDebugExpression2,
// IDebugProperty2). Only the members the extension calls do work; the others throw.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;

namespace IxreLix.Host
{
    /// <summary>
    /// One variable of the debuggee: name, type, value as the debugger shows it, and its members.
    /// </summary>
    public class Variable
    {
        public string Name;
        public string Type;
        public string Value;
        public List<Variable> Members;

        public Variable(string name, string type, string value, params Variable[] members)
        {
            Name = name;
            Type = type;
            Value = value;
            Members = members.ToList();
        }

        public Variable Member(string name)
        {
            return Members.FirstOrDefault(m => m.Name == name);
        }
    }

    /// <summary>
    /// The expressions of one stack frame: names are its locals, followed by members ("a.b",
    /// "a->b", "a[0]").
    /// </summary>
    public class ExpressionContext : IDebugExpressionContext2
    {
        static readonly Regex pathPattern = new Regex(@"^\s*([A-Za-z_]\w*)((?:\s*(?:\.|->)\s*[A-Za-z_]\w*|\s*\[\s*\w+\s*\])*)\s*$");
        static readonly Regex stepPattern = new Regex(@"(?:\.|->)\s*([A-Za-z_]\w*)|\[\s*(\w+)\s*\]");
        readonly IList<Variable> locals;

        public ExpressionContext(IList<Variable> locals)
        {
            this.locals = locals;
        }

        /// <summary>
        /// Only a local name followed by member, arrow and index steps parses here, and nRadix is
        /// ignored; the real debug engine's parser accepts full expressions, such as operators and
        /// calls, and reads number literals in the given radix.
        /// </summary>
        public int ParseText(string pszCode, enum_PARSEFLAGS dwFlags, uint nRadix, out IDebugExpression2 ppExpr, out string pbstrError, out uint pichError)
        {
            ppExpr = null;
            pbstrError = null;
            pichError = 0;
            Match match = pathPattern.Match(pszCode);
            if (!match.Success)
            {
                pbstrError = "syntax error in '" + pszCode + "'";
                return VSConstants.E_FAIL;
            }
            var steps = new List<string> { match.Groups[1].Value };
            foreach (Match step in stepPattern.Matches(match.Groups[2].Value))
                steps.Add(step.Groups[1].Success ? step.Groups[1].Value : "[" + step.Groups[2].Value + "]");
            ppExpr = new Expression(pszCode.Trim(), steps, locals);
            return VSConstants.S_OK;
        }

        public int GetName(out string pbstrName) => throw new NotImplementedException();
    }

    /// <summary>
    /// A parsed path; evaluating it walks the locals and their members.
    /// </summary>
    public class Expression : IDebugExpression2
    {
        readonly string text;
        readonly List<string> steps;
        readonly IList<Variable> locals;

        public Expression(string text, List<string> steps, IList<Variable> locals)
        {
            this.text = text;
            this.steps = steps;
            this.locals = locals;
        }

        /// <summary>
        /// The flags and timeout are ignored, so EVAL_NOSIDEEFFECTS restricts nothing in this stub,
        /// unlike the real engine, which refuses evaluations that would change the debuggee under
        /// that flag.
        /// </summary>
        public int EvaluateSync(enum_EVALFLAGS dwFlags, uint dwTimeout, IDebugEventCallback2 pExprCallback, out IDebugProperty2 ppResult)
        {
            Variable variable = locals.FirstOrDefault(v => v.Name == steps[0]);
            for (int i = 1; variable != null && i < steps.Count; i++)
                variable = variable.Member(steps[i]);
            if (variable == null)
                ppResult = new Property(new Variable(text, "", "'" + text + "' is undefined"), text, true);
            else
                ppResult = new Property(variable, text, false);
            return VSConstants.S_OK;
        }

        public int EvaluateAsync(enum_EVALFLAGS dwFlags, IDebugEventCallback2 pExprCallback) => throw new NotImplementedException();
        public int Abort() => throw new NotImplementedException();
    }

    /// <summary>
    /// The result of an evaluation, or one member of it.
    /// </summary>
    public class Property : IDebugProperty2
    {
        readonly Variable variable;
        readonly string fullName;
        readonly bool isError;

        public Property(Variable variable, string fullName, bool isError)
        {
            this.variable = variable;
            this.fullName = fullName;
            this.isError = isError;
        }

        public DEBUG_PROPERTY_INFO Info(enum_DEBUGPROP_INFO_FLAGS fields)
        {
            var info = new DEBUG_PROPERTY_INFO();
            info.dwFields = fields & (enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_FULLNAME | enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_NAME
                | enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_TYPE | enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE
                | enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_ATTRIB | enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_PROP);
            if ((fields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_FULLNAME) != 0)
                info.bstrFullName = fullName;
            if ((fields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_NAME) != 0)
                info.bstrName = variable.Name;
            if ((fields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_TYPE) != 0)
                info.bstrType = variable.Type;
            if ((fields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE) != 0)
                info.bstrValue = variable.Value;
            if ((fields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_ATTRIB) != 0)
                info.dwAttrib = (isError ? enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_VALUE_ERROR : 0)
                    | (variable.Members.Count > 0 ? enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_OBJ_IS_EXPANDABLE : 0);
            if ((fields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_PROP) != 0)
                info.pProperty = this;
            return info;
        }

        /// <summary>
        /// Values come back as stored whatever dwRadix asks for, where the real engine formats
        /// numeric values in that radix.
        /// </summary>
        public int GetPropertyInfo(enum_DEBUGPROP_INFO_FLAGS dwFields, uint dwRadix, uint dwTimeout, IDebugReference2[] rgpArgs, uint dwArgCount, DEBUG_PROPERTY_INFO[] pPropertyInfo)
        {
            pPropertyInfo[0] = Info(dwFields);
            return VSConstants.S_OK;
        }

        public int EnumChildren(enum_DEBUGPROP_INFO_FLAGS dwFields, uint dwRadix, ref Guid guidFilter, enum_DBG_ATTRIB_FLAGS dwAttribFilter, string pszNameFilter, uint dwTimeout, out IEnumDebugPropertyInfo2 ppEnum)
        {
            // Every filter, the radix and the timeout are ignored, and each child's full name is
            // always parent, dot, member, so an index member "[0]" of "a" gets "a.[0]" where the
            // real engine writes "a[0]".
            ppEnum = new PropertyInfoEnum(variable.Members.Select(m => new Property(m, fullName + "." + m.Name, false).Info(dwFields)).ToArray());
            return VSConstants.S_OK;
        }

        public int SetValueAsString(string pszValue, uint dwRadix, uint dwTimeout) => throw new NotImplementedException();
        public int SetValueAsReference(IDebugReference2[] rgpArgs, uint dwArgCount, IDebugReference2 pValue, uint dwTimeout) => throw new NotImplementedException();
        public int GetParent(out IDebugProperty2 ppParent) => throw new NotImplementedException();
        public int GetDerivedMostProperty(out IDebugProperty2 ppDerivedMost) => throw new NotImplementedException();
        public int GetMemoryBytes(out IDebugMemoryBytes2 ppMemoryBytes) => throw new NotImplementedException();
        public int GetMemoryContext(out IDebugMemoryContext2 ppMemory) => throw new NotImplementedException();
        public int GetSize(out uint pdwSize) => throw new NotImplementedException();
        public int GetReference(out IDebugReference2 ppReference) => throw new NotImplementedException();
        public int GetExtendedInfo(ref Guid guidExtendedInfo, out object pExtendedInfo) => throw new NotImplementedException();
    }

    /// <summary>
    /// A list of property infos, handed out in order.
    /// </summary>
    public class PropertyInfoEnum : IEnumDebugPropertyInfo2
    {
        readonly DEBUG_PROPERTY_INFO[] infos;
        uint next;

        public PropertyInfoEnum(DEBUG_PROPERTY_INFO[] infos)
        {
            this.infos = infos;
        }

        public int GetCount(out uint pcelt)
        {
            pcelt = (uint)infos.Length;
            return VSConstants.S_OK;
        }

        public int Next(uint celt, DEBUG_PROPERTY_INFO[] rgelt, out uint pceltFetched)
        {
            pceltFetched = 0;
            while (pceltFetched < celt && next < infos.Length)
                rgelt[pceltFetched++] = infos[next++];
            return pceltFetched == celt ? VSConstants.S_OK : VSConstants.S_FALSE;
        }

        public int Skip(uint celt) => throw new NotImplementedException();
        public int Reset() => throw new NotImplementedException();
        public int Clone(out IEnumDebugPropertyInfo2 ppEnum) => throw new NotImplementedException();
    }
}
