/*
 * MEF provider that gives the editor one ValueTagger per text buffer in document views of C/C++,
 * C# and Basic. It returns nothing while logging is disabled and skips buffers other than the
 * view's own. It calls into a package service and builds a tagger only for buffers backed by an
 * ITextDocument.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Text.Tagging;
using Microsoft.VisualStudio.Utilities;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text;

namespace IxreLix
{
    [Export(typeof(IViewTaggerProvider))]
    [TagType(typeof(ValueTag))]
    [ContentType("C/C++")]
    [ContentType("CSharp")]
    [ContentType("Basic")]
    [TextViewRole(PredefinedTextViewRoles.Document)]
    public class ValueTaggerProvider : IViewTaggerProvider
    {
        /// <summary>
        /// MEF fills this on composition, overwriting the null initializer.
        /// </summary>
        [Import]
        internal IClassifierAggregatorService AggregatorService = null;

        public ITagger<T> CreateTagger<T>(ITextView textView, ITextBuffer buffer) where T : ITag
        {
            if (Logging.IsDisabled)
                return null;

            try
            {
                if (buffer == null || textView.TextBuffer != buffer)
                    return null;

                // The as-cast gives null when the service is absent, and the next call then throws
                // into the catch below.
                IInlineWatchEnsurePackage ps = Microsoft.VisualStudio.Shell.ServiceProvider.GlobalProvider.GetService(typeof(SID_InlineWatchEnsurePackageService)) as IInlineWatchEnsurePackage;
                DebugTrace.WriteLine("Calling user function GetSomething.");
                ps.GetSomething();
                DebugTrace.WriteLine("Back from user function GetSomething.");

                if ( buffer.Properties.ContainsProperty(typeof(ITextDocument)))
                {
                    // The tagger is cached in the buffer's properties, so all views of one buffer
                    // share a single tagger and the factory runs once.
                    return buffer.Properties.GetOrCreateSingletonProperty(
                    "ValueTagger",
                    () =>
                    {
                        IClassifier classifier = AggregatorService.GetClassifier(buffer);
                        return new ValueTagger(classifier, textView, buffer) as ITagger<T>;
                    });
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the editor gets null and shows no tags.
                Logging.RecordException(ex);
            }
            return null;
        }

    }
}
