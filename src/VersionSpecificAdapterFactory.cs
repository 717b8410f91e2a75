/*
 * Picks the debugger adapter from the major version in the IDE version string: 11 or higher casts
 * to IDebuggerInternal11, 10 casts to IDebuggerInternal10, and lower versions throw
 * NotSupportedException. A debugger object lacking the interface fails its cast.
 */
using System;

namespace IxreLix
{
    public class VersionSpecificAdapterFactory
    {
        public static IDebuggerInternalAdapter AdaptDebuggerInternal(object debugger)
        {
            var version = new Version(Utils.GetDte().Version);

            if (version.Major >= 11)
                return new DebuggerInternal11Adapter((IDebuggerInternal11)debugger);

            if (version.Major == 10)
                return new DebuggerInternal10Adapter((IDebuggerInternal10)debugger);

            throw new NotSupportedException("Debugger internal interface not supported: VS Version is " + version + "; Microsoft.VisualStudio.Debugger.Interop.Internal.IDebuggerInternal2");
        }
    }
}
