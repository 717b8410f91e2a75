/*
 * Splits source text into consecutive line blocks with a native parser and finds the block that
 * holds a given line. The constructor rewrites C# text through a chain of native replacements,
 * then passes C or rewritten C# text to parse_c. It reads back an int count followed by that many
 * block start lines, then calls parser_clear. Each block ends one line before the next one starts.
 * CalcCur returns the last block starting at or before the line, or an 80-line window around it
 * when nothing was parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualStudio.ComponentModelHost;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Formatting;
using Microsoft.VisualStudio.Text.Tagging;
using Microsoft.VisualStudio.Utilities;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.LanguageServices;
using System.Diagnostics;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Text.Editor.OverviewMargin;

using System.Security.Policy;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Media.Converters;
using Microsoft.VisualStudio.PlatformUI;
using Microsoft.VisualStudio.Threading;
using System.Runtime.CompilerServices;


namespace IxreLix
{
  class CVariableParse
  {
    public string name;
    public Boolean isPointer;
    public int line;

    public CVariableParse()
    {
    }
  };

  class CodeAnalyzer
  {
    [DllImport("InlineWatchParsers.dll", EntryPoint = "parse_c", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr parse_c([MarshalAs(UnmanagedType.LPWStr)] string code);
    [DllImport("InlineWatchParsers.dll", EntryPoint = "parser_clear", CallingConvention = CallingConvention.Cdecl)]
    public static extern void parser_clear();
    [DllImport("InlineWatchParsers.dll", EntryPoint = "replace", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr replace([MarshalAs(UnmanagedType.LPWStr)] string str,
      [MarshalAs(UnmanagedType.LPWStr)] string from,
      [MarshalAs(UnmanagedType.LPWStr)] string to);
    [DllImport("InlineWatchParsers.dll", EntryPoint = "free_string", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr free_string(IntPtr str);

    List<CStructureBlock> blocks = new List<CStructureBlock>();

    public CodeAnalyzer(string contentType, string code, string pathname)
    {
      DebugLog.Log($"try parse {pathname}");
      IntPtr ptr = IntPtr.Zero;

      if (contentType == "CSharp")
      {
        // Starts from the shared preprocessor token pairs and appends more, each pair being a from
        // and a to string.
        List<List<string>> pps = Utils.Create2DArray<string>(Utils.CParserPreprocessorTokens, 2, 0);
        pps.Add(new List<string>() { "class ", "" });
        pps.Add(new List<string>() { "temp <", "template<" }); 
        pps.Add(new List<string>() { "std<", "std::" }); 
        pps.Add(new List<string>() { "`", "\"" });
        pps.Add(new List<string>() { "PLACEHOLDER_TOKEN", "" });

        // Replacements run in list order, each on the previous result, and pairs with an empty
        // from string are skipped. Each native result is copied into a managed string before its
        // native copy is freed.
        foreach (List<string> pp in pps)
          if (pp[0] != "")
          {
            IntPtr ptrx = replace(code, pp[0], pp[1]);
            code = System.Runtime.InteropServices.Marshal.PtrToStringUni(ptrx);
            free_string(ptrx);
          }
        ptr = parse_c(code);
      }
      else if (contentType == "C")
        ptr = parse_c(code);
      else if (contentType != "text")
        DebugLog.Log($"Cannot parse these file types (contentType={contentType})");

      if (ptr != IntPtr.Zero)
      {
        int[] bs = new int[1];
        Marshal.Copy(ptr, bs, 0, 1);
        int size = bs[0];
        bs = new int[size];
        Marshal.Copy(ptr + sizeof(int), bs, 0, size);
        // Called only after both copies, so the counts are already in managed arrays.
        parser_clear();
        foreach (int b in bs)
        {
          // Each new start closes the previous block one line earlier, so starts 1, 20, 45 give
          // 1–19, 20–44, and 45 with end -1. The last block has no later start.
          if (blocks.Count > 0) 
            blocks.Last().endLine = b - 1;
          CStructureBlock cd = new CStructureBlock();
          cd.beginLine = b;
          cd.endLine = -1;
          blocks.Add(cd);
        }
      }
    }

    public CStructureBlock CalcCur(int lineNumber, int numLines)
    {
      if (blocks.Count == 0)
      {
        CStructureBlock cd = new CStructureBlock();
        cd.beginLine = Math.Max(1, lineNumber - 40);
        cd.endLine = Math.Min(numLines, lineNumber + 40);
        cd.replaceLines = new Dictionary<string, CVariableParse>();
        return cd;
      }

      CStructureBlock d = blocks[0];
      foreach (CStructureBlock cd in blocks)
      {
        if (cd.beginLine > lineNumber)
        {
          return d;
        }
        d = cd;
      }
      return d;
    }
  };
}
