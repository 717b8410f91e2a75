using System;
using System.ComponentModel.Composition;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Tagging;
using Microsoft.VisualStudio.Utilities;
using Microsoft.VisualStudio.Text.Classification;
using EnvDTE80;
using EnvDTE;
using System.Runtime.CompilerServices;
using Microsoft.VisualStudio.Threading;
using Microsoft.VisualStudio.Shell;
using System.Windows;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Text.Adornments;
using System.Windows.Media.Animation;
using System.Timers;
using Microsoft.VisualStudio.Shell.Interop;
using System.Windows.Forms;

namespace IxreLix
{
	/// <summary>
	/// MEF exports this provider for document views of C/C++, Basic and C# buffers.
	/// </summary>
	[Export(typeof(IViewTaggerProvider))]
	[TagType(typeof(ValueTag))]
	[ContentType("C/C++")]
	[ContentType("Basic")]
	[ContentType("CSharp")]
	[TextViewRole(PredefinedTextViewRoles.Document)]
	public class ValueTaggerProvider : IViewTaggerProvider
	{
		[Import]
		internal IClassifierAggregatorService AggregatorService;

		/// <summary>
		/// The buffer property under which CreateTagger keeps the buffer's tagger, as the
		/// Controller reads it.
		/// </summary>
		internal const string TaggerKey = "InlineWatchValueTagger";

		public ITagger<T> CreateTagger<T>(ITextView textView, ITextBuffer buffer) where T : ITag
		{
			// While the extension is disabled, no tagger is created, so no values are shown.
			if (ErrorReportForm.IsDisabled)
				return null;
				
			try
			{
				// Only the view's own top-level buffer gets a tagger. Any other buffer passed in
				// is ignored.
				if (buffer == null || textView.TextBuffer != buffer)
					return null;

				// Also, since we are pushing into the ITextBuffer.Properties the first time a view is created, make sure the buffer has a document.
				// If not, we have to ignore it.
				if (!buffer.Properties.ContainsProperty(typeof(ITextDocument)))
					return null;

				ITextDocument document = buffer.Properties.GetProperty(typeof(ITextDocument)) as ITextDocument;

				// We only care about the main window buffer.
				if (String.IsNullOrEmpty(document.FilePath))
					return null;

				// Both calls run before the first tagger exists, so the tagger can rely on the
				// manager being set up.
				IxreLixPackage.Instance.EnsureInitialized();
				IxreLixPackage.Instance.EnsureEventsRegistered();

				// There is one tagger per buffer. A second view on the same buffer gets the tagger
				// made for the first view, which is bound to that first view.
				return buffer.Properties.GetOrCreateSingletonProperty(
					TaggerKey,
					() =>
					{
						IClassifier classifier = AggregatorService.GetClassifier(buffer);
						return new ValueTagger(classifier, textView, buffer) as ITagger<T>;
					}
				);
			}
			catch (Exception error)
			{
				// Errors are logged, and the view then gets no tagger instead of failing.
				ErrorReportForm.ReportError(error);
			}

			return null;
		}
	}

	public class ValueTag : SpaceNegotiatingAdornmentTag
	{
		/// <summary>
		/// The space reserved is the payload width minus its whitespace width, clamped at 0: 120
		/// and 40 give 80, while 80 and 100 give 0.
		/// </summary>
		public ValueTag(ValueTagPayload payload)
			: base(Math.Max(0, payload._width - payload._whitespace_width), 0, 0, 0, 0, PositionAffinity.Successor, payload, ValueTagger._dummy_ui)
		{
		}
	}
}
