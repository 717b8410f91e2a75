/*
 * Wraps a debugger object in an adapter that matches the running Visual Studio major version, read
 * from the DTE Version string. Each adapter casts the object to its own interface, and the cast
 * throws if that interface is missing.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.VisualStudio.Utilities;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Tagging;
using Microsoft.VisualStudio.Text.Adornments;
using System.Security.Policy;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualStudio.LanguageServices;
using Microsoft.VisualStudio;
using EnvDTE80;
using EnvDTE;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Threading;

namespace IxreLix
{
  public class VersionSpecificAdapterFactory
  {

    public static IDebuggerInternalAdapter AdaptDebuggerInternal(object debugger)
    {
      Version v = new Version(DTEHelpers.GetDTE().Version);
      // For example, "17.0" parses to major 17 and takes this branch. Exactly 10 takes the next
      // one, and anything lower throws NotSupportedException.
      if (v.Major >= 11)
      {
        return new DebuggerInternal11Adapter((IDebuggerInternal11)debugger);
      }
      else if (v.Major == 10)
      {
        return new DebuggerInternal10Adapter((IDebuggerInternal10)debugger);
      }
      else
      {
        throw new NotSupportedException(
          "The Visual Studio version, " + v + ", of this machine is not supported.");
      }
    }
  }
}
