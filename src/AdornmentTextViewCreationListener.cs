/*
 * Hooks into the creation of document views with text content. For each new view, unless the
 * extension is disabled, it fetches and calls the global inline-watch service, then builds a
 * Controller on the view. It also exports the adornment layer under LayerName, ordered after the
 * caret layer. Exceptions during setup are reported through ErrorReportForm and not passed on to
 * the editor.
 */
using System;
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
using System.Diagnostics;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio;

using System.Security.Policy;
using System.Security.Cryptography;
using System.Windows.Media.Converters;
using Microsoft.VisualStudio.PlatformUI;
using Microsoft.VisualStudio.Threading;
using Microsoft.VisualStudio;
using System.Runtime.CompilerServices;


namespace IxreLix
{
    [Export(typeof(IWpfTextViewCreationListener))]
    [ContentType("text")]
    [TextViewRole(PredefinedTextViewRoles.Document)]
    public sealed class AdornmentTextViewCreationListener : IWpfTextViewCreationListener
    {

        /// <summary>
        /// The editor registers the layer from this export alone, and this class never assigns or
        /// reads the field.
        /// </summary>
        [Export(typeof(AdornmentLayerDefinition))]
        [Name(LayerName)]
        [Order(After = PredefinedAdornmentLayers.Caret)]
        AdornmentLayerDefinition editorAdornmentLayer;

        /// <summary>
        /// The name under which the layer is exported, as the tagger and the Controller ask for it.
        /// </summary>
        internal const string LayerName = "IxreLixAdornmentLayer";

        public void TextViewCreated(IWpfTextView textView)
        {
          // While the extension is disabled, new views get no controller.
          if (ErrorReportForm.IsDisabled) return;
          try
          {
            DebugLog.Log(Properties.Resources.AuxSvcsControllerTextViewCreated);

            // The service is fetched and called before the Controller exists, so its call runs
            // first. If the lookup gives null or another type, the 'as' cast yields null and the
            // call throws into the catch, so no Controller is created.
            IInlineWatchEnsurePackage svc = ServiceProvider.GlobalProvider.GetService(typeof(SID_InlineWatchEnsurePackageService)) as IInlineWatchEnsurePackage;
            svc.GetSomething();

            // Nothing here keeps the new Controller, so this method holds no reference to it.
            new Controller(textView);

            DebugLog.Log(Properties.Resources.AuxSvcsControllerTextViewCreatedEnd);
          }
          catch (Exception ex)
          {
            // Exceptions go to the crash report instead of reaching the editor.
            ErrorReportForm.ReportError(ex);
          }
        }
      }
}
