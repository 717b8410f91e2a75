// Stand-in for Visual Studio's code editor as the extension reads it: a text snapshot with its
// lines (ITextSnapshot, ITextSnapshotLine), the classifier that marks a line's identifiers,
// keywords, numbers, operators, strings and comments with the editor's predefined classification
// names (IClassifier), and a code file open in a view (ITextBuffer with its ITextDocument,
// ITextView, content type, classifier service). Only the members the extension calls do work; the
// others throw.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.Language.StandardClassification;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Formatting;
using Microsoft.VisualStudio.Text.Projection;
using Microsoft.VisualStudio.Utilities;

namespace IxreLix.Host
{
    /// <summary>
    /// A text and its lines; a line ends before its line break.
    /// </summary>
    public class TextSnapshot : ITextSnapshot
    {
        readonly string text;
        readonly List<int> lineStarts = new List<int> { 0 };

        public TextSnapshot(string text)
        {
            this.text = text;
            // Only '\n' starts a new line, so a lone '\r' stays inside its line; the editor's own
            // snapshots also break lines at a lone '\r' and at the Unicode line and paragraph
            // separators.
            for (int i = 0; i < text.Length; i++)
                if (text[i] == '\n')
                    lineStarts.Add(i + 1);
        }

        public int Length => text.Length;
        public int LineCount => lineStarts.Count;
        public string GetText(Span span) => text.Substring(span.Start, span.Length);
        public string GetText(int startIndex, int length) => text.Substring(startIndex, length);
        public string GetText() => text;
        public char this[int position] => text[position];

        public ITextSnapshotLine GetLineFromLineNumber(int lineNumber)
        {
            int start = lineStarts[lineNumber];
            int next = lineNumber + 1 < lineStarts.Count ? lineStarts[lineNumber + 1] : text.Length;
            int end = next;
            if (end > start && text[end - 1] == '\n')
                end--;
            if (end > start && text[end - 1] == '\r')
                end--;
            return new TextSnapshotLine(this, lineNumber, start, end, next);
        }

        public ITextSnapshotLine GetLineFromPosition(int position) => GetLineFromLineNumber(GetLineNumberFromPosition(position));

        public int GetLineNumberFromPosition(int position)
        {
            int line = lineStarts.BinarySearch(position);
            return line >= 0 ? line : ~line - 1;
        }

        public IEnumerable<ITextSnapshotLine> Lines
        {
            get
            {
                for (int i = 0; i < lineStarts.Count; i++)
                    yield return GetLineFromLineNumber(i);
            }
        }

        public ITextBuffer TextBuffer => throw new NotImplementedException();
        public IContentType ContentType => throw new NotImplementedException();
        public ITextVersion Version => throw new NotImplementedException();
        public char[] ToCharArray(int startIndex, int length) => throw new NotImplementedException();
        public void CopyTo(int sourceIndex, char[] destination, int destinationIndex, int count) => throw new NotImplementedException();
        public ITrackingPoint CreateTrackingPoint(int position, PointTrackingMode trackingMode) => throw new NotImplementedException();
        public ITrackingPoint CreateTrackingPoint(int position, PointTrackingMode trackingMode, TrackingFidelityMode trackingFidelity) => throw new NotImplementedException();
        public ITrackingSpan CreateTrackingSpan(Span span, SpanTrackingMode trackingMode) => throw new NotImplementedException();
        public ITrackingSpan CreateTrackingSpan(Span span, SpanTrackingMode trackingMode, TrackingFidelityMode trackingFidelity) => throw new NotImplementedException();
        public ITrackingSpan CreateTrackingSpan(int start, int length, SpanTrackingMode trackingMode) => throw new NotImplementedException();
        public ITrackingSpan CreateTrackingSpan(int start, int length, SpanTrackingMode trackingMode, TrackingFidelityMode trackingFidelity) => throw new NotImplementedException();
        public void Write(System.IO.TextWriter writer, Span span) => throw new NotImplementedException();
        public void Write(System.IO.TextWriter writer) => throw new NotImplementedException();
    }

    /// <summary>
    /// One line of a snapshot.
    /// </summary>
    public class TextSnapshotLine : ITextSnapshotLine
    {
        readonly TextSnapshot snapshot;
        readonly int start, end, next;

        public TextSnapshotLine(TextSnapshot snapshot, int lineNumber, int start, int end, int next)
        {
            this.snapshot = snapshot;
            LineNumber = lineNumber;
            this.start = start;
            this.end = end;
            this.next = next;
        }

        public ITextSnapshot Snapshot => snapshot;
        public int LineNumber { get; }
        public SnapshotSpan Extent => new SnapshotSpan(snapshot, start, end - start);
        public SnapshotSpan ExtentIncludingLineBreak => new SnapshotSpan(snapshot, start, next - start);
        public SnapshotPoint Start => new SnapshotPoint(snapshot, start);
        public SnapshotPoint End => new SnapshotPoint(snapshot, end);
        public SnapshotPoint EndIncludingLineBreak => new SnapshotPoint(snapshot, next);
        public int Length => end - start;
        public int LengthIncludingLineBreak => next - start;
        public int LineBreakLength => next - end;
        public string GetText() => snapshot.GetText(start, end - start);
        public string GetTextIncludingLineBreak() => snapshot.GetText(start, next - start);
        public string GetLineBreakText() => snapshot.GetText(end, next - end);
    }

    /// <summary>
    /// Marks the identifiers, keywords, numbers, operators, strings, character literals and
    /// comments of C, C++ and C# text; other punctuation (parentheses, commas, semicolons, braces)
    /// stays unclassified.
    /// </summary>
    public class Classifier : IClassifier
    {
        /// <summary>
        /// In a verbatim string the pattern still treats a backslash as an escape, unlike C#, so
        /// @"c:\" is read as a string running on to the end of the span.
        /// </summary>
        static readonly Regex tokenPattern = new Regex(@"(?<comment>//.*|/\*.*?(\*/|$))|(?<string>@?""(\\.|[^""\\])*""?|'(\\.|[^'\\])*'?)|(?<number>\b\d[\w.]*)|(?<word>[A-Za-z_]\w*)"
            + @"|(?<operator>->|::|\+\+|--|&&|\|\||<<|>>|[-+*/%=<>!&|^]=|[-+*/%=<>!&|^~.\[\]?:])");
        static readonly HashSet<string> keywords = new HashSet<string>(("if else for foreach while do switch case default break continue return goto new delete this base "
            + "class struct enum union namespace using public private protected internal static const readonly virtual override "
            + "void int long short char bool float double unsigned signed auto var true false null nullptr sizeof typeof is as in "
            + "out ref try catch finally throw").Split(' '));

        /// <summary>
        /// Reads only the given span's text, so a block comment or string begun on an earlier line
        /// is not known here, and an unclosed one is cut at the span's end; the editor's
        /// classifiers carry such state across lines. One keyword list serves every content type.
        /// </summary>
        public IList<ClassificationSpan> GetClassificationSpans(SnapshotSpan span)
        {
            var spans = new List<ClassificationSpan>();
            foreach (Match match in tokenPattern.Matches(span.GetText()))
            {
                string name = match.Groups["comment"].Success ? PredefinedClassificationTypeNames.Comment
                    : match.Groups["string"].Success ? PredefinedClassificationTypeNames.String
                    : match.Groups["number"].Success ? PredefinedClassificationTypeNames.Number
                    : match.Groups["operator"].Success ? PredefinedClassificationTypeNames.Operator
                    : keywords.Contains(match.Value) ? PredefinedClassificationTypeNames.Keyword
                    : PredefinedClassificationTypeNames.Identifier;
                spans.Add(new ClassificationSpan(new SnapshotSpan(span.Snapshot, span.Start.Position + match.Index, match.Length), new ClassificationType(name)));
            }
            return spans;
        }

        /// <summary>
        /// Handlers are dropped, so ClassificationChanged never fires, unlike in the editor, where
        /// a classifier raises it when its classifications change.
        /// </summary>
        public event EventHandler<ClassificationChangedEventArgs> ClassificationChanged { add { } remove { } }
    }

    /// <summary>
    /// A classification by its name.
    /// </summary>
    public class ClassificationType : IClassificationType
    {
        public ClassificationType(string classification)
        {
            Classification = classification;
        }

        public string Classification { get; }
        /// <summary>
        /// Matches only this exact name, as BaseTypes is empty; the editor's classification types
        /// also count as each of their base types.
        /// </summary>
        public bool IsOfType(string type) => type == Classification;
        public IEnumerable<IClassificationType> BaseTypes => new IClassificationType[0];
    }

    /// <summary>
    /// A content type by its name.
    /// </summary>
    public class ContentType : IContentType
    {
        public ContentType(string typeName)
        {
            TypeName = typeName;
        }

        public string TypeName { get; }
        public override string ToString() => TypeName;
        public string DisplayName => throw new NotImplementedException();
        public IEnumerable<IContentType> BaseTypes => throw new NotImplementedException();
        public bool IsOfType(string type) => throw new NotImplementedException();
    }

    /// <summary>
    /// The text of a code file, with its document when it was opened from a file.
    /// </summary>
    public class TextBuffer : ITextBuffer
    {
        public TextBuffer(string contentType, string text, string filePath)
        {
            ContentType = new ContentType(contentType);
            CurrentSnapshot = new TextSnapshot(text);
            if (filePath != null)
                Properties.AddProperty(typeof(ITextDocument), new TextDocument(this, filePath));
        }

        public IContentType ContentType { get; }
        public ITextSnapshot CurrentSnapshot { get; }
        public PropertyCollection Properties { get; } = new PropertyCollection();
        public event EventHandler<TextContentChangedEventArgs> Changed;
        public bool EditInProgress => throw new NotImplementedException();
        public event EventHandler<SnapshotSpanEventArgs> ReadOnlyRegionsChanged;
        public event EventHandler<TextContentChangedEventArgs> ChangedLowPriority;
        public event EventHandler<TextContentChangedEventArgs> ChangedHighPriority;
        public event EventHandler<TextContentChangingEventArgs> Changing;
        public event EventHandler PostChanged;
        public event EventHandler<ContentTypeChangedEventArgs> ContentTypeChanged;
        public ITextEdit CreateEdit(EditOptions options, int? reiteratedVersionNumber, object editTag) => throw new NotImplementedException();
        public ITextEdit CreateEdit() => throw new NotImplementedException();
        public IReadOnlyRegionEdit CreateReadOnlyRegionEdit() => throw new NotImplementedException();
        public void TakeThreadOwnership() => throw new NotImplementedException();
        public bool CheckEditAccess() => throw new NotImplementedException();
        public void ChangeContentType(IContentType newContentType, object editTag) => throw new NotImplementedException();
        public ITextSnapshot Insert(int position, string text) => throw new NotImplementedException();
        public ITextSnapshot Delete(Span deleteSpan) => throw new NotImplementedException();
        public ITextSnapshot Replace(Span replaceSpan, string replaceWith) => throw new NotImplementedException();
        public bool IsReadOnly(int position) => throw new NotImplementedException();
        public bool IsReadOnly(int position, bool isEdit) => throw new NotImplementedException();
        public bool IsReadOnly(Span span) => throw new NotImplementedException();
        public bool IsReadOnly(Span span, bool isEdit) => throw new NotImplementedException();
        public NormalizedSpanCollection GetReadOnlyExtents(Span span) => throw new NotImplementedException();
    }

    public class TextDocument : ITextDocument
    {
        public TextDocument(ITextBuffer buffer, string filePath)
        {
            TextBuffer = buffer;
            FilePath = filePath;
        }

        public string FilePath { get; }
        public ITextBuffer TextBuffer { get; }
        public bool IsDirty => throw new NotImplementedException();
        public DateTime LastSavedTime => throw new NotImplementedException();
        public DateTime LastContentModifiedTime => throw new NotImplementedException();
        public System.Text.Encoding Encoding { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool IsReloading => throw new NotImplementedException();
        public event EventHandler<EncodingChangedEventArgs> EncodingChanged;
        public event EventHandler<TextDocumentFileActionEventArgs> FileActionOccurred;
        public event EventHandler DirtyStateChanged;
        public void SetEncoderFallback(System.Text.EncoderFallback fallback) => throw new NotImplementedException();
        public void Rename(string newFilePath) => throw new NotImplementedException();
        public ReloadResult Reload() => throw new NotImplementedException();
        public ReloadResult Reload(EditOptions options) => throw new NotImplementedException();
        public void Save() => throw new NotImplementedException();
        public void SaveAs(string filePath, bool overwrite) => throw new NotImplementedException();
        public void SaveAs(string filePath, bool overwrite, bool createFolder) => throw new NotImplementedException();
        public void SaveAs(string filePath, bool overwrite, IContentType newContentType) => throw new NotImplementedException();
        public void SaveAs(string filePath, bool overwrite, bool createFolder, IContentType newContentType) => throw new NotImplementedException();
        public void SaveCopy(string filePath, bool overwrite) => throw new NotImplementedException();
        public void SaveCopy(string filePath, bool overwrite, bool createFolder) => throw new NotImplementedException();
        public void UpdateDirtyState(bool isDirty, DateTime lastContentModifiedTime) => throw new NotImplementedException();
        public void Dispose() => throw new NotImplementedException();
    }

    /// <summary>
    /// A view of a buffer; closing it raises Closed.
    /// </summary>
    public class TextView : ITextView
    {
        public TextView(ITextBuffer buffer)
        {
            TextBuffer = buffer;
        }

        public ITextBuffer TextBuffer { get; }
        public bool IsClosed { get; private set; }
        public event EventHandler Closed;

        /// <summary>
        /// A second Close raises Closed again, where the editor's view throws
        /// InvalidOperationException once it is closed.
        /// </summary>
        public void Close()
        {
            IsClosed = true;
            Closed?.Invoke(this, EventArgs.Empty);
        }

        public PropertyCollection Properties => throw new NotImplementedException();
        public bool InLayout => throw new NotImplementedException();
        public IViewScroller ViewScroller => throw new NotImplementedException();
        public ITextViewLineCollection TextViewLines => throw new NotImplementedException();
        public ITextCaret Caret => throw new NotImplementedException();
        public ITextSelection Selection => throw new NotImplementedException();
        public ITrackingSpan ProvisionalTextHighlight { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public ITextViewRoleSet Roles => throw new NotImplementedException();
        public IBufferGraph BufferGraph => throw new NotImplementedException();
        public ITextSnapshot TextSnapshot => throw new NotImplementedException();
        public ITextSnapshot VisualSnapshot => throw new NotImplementedException();
        public ITextViewModel TextViewModel => throw new NotImplementedException();
        public ITextDataModel TextDataModel => throw new NotImplementedException();
        public double MaxTextRightCoordinate => throw new NotImplementedException();
        public double ViewportLeft { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public double ViewportTop => throw new NotImplementedException();
        public double ViewportRight => throw new NotImplementedException();
        public double ViewportBottom => throw new NotImplementedException();
        public double ViewportWidth => throw new NotImplementedException();
        public double ViewportHeight => throw new NotImplementedException();
        public double LineHeight => throw new NotImplementedException();
        public IEditorOptions Options => throw new NotImplementedException();
        public bool IsMouseOverViewOrAdornments => throw new NotImplementedException();
        public bool HasAggregateFocus => throw new NotImplementedException();
        public event EventHandler<TextViewLayoutChangedEventArgs> LayoutChanged;
        public event EventHandler ViewportLeftChanged;
        public event EventHandler ViewportHeightChanged;
        public event EventHandler ViewportWidthChanged;
        public event EventHandler<MouseHoverEventArgs> MouseHover;
        public event EventHandler LostAggregateFocus;
        public event EventHandler GotAggregateFocus;
        public void DisplayTextLineContainingBufferPosition(SnapshotPoint bufferPosition, double verticalDistance, ViewRelativePosition relativeTo) => throw new NotImplementedException();
        public void DisplayTextLineContainingBufferPosition(SnapshotPoint bufferPosition, double verticalDistance, ViewRelativePosition relativeTo, double? viewportWidthOverride, double? viewportHeightOverride) => throw new NotImplementedException();
        public SnapshotSpan GetTextElementSpan(SnapshotPoint point) => throw new NotImplementedException();
        public void QueueSpaceReservationStackRefresh() => throw new NotImplementedException();
        public ITextViewLine GetTextViewLineContainingBufferPosition(SnapshotPoint bufferPosition) => throw new NotImplementedException();
    }

    /// <summary>
    /// The editor's classifier service: one classifier for any buffer.
    /// </summary>
    public class ClassifierAggregatorService : IClassifierAggregatorService
    {
        /// <summary>
        /// Gives a new Classifier on every call, whatever the buffer's content type, whereas the
        /// editor's service aggregates the classifiers registered for that buffer's content type.
        /// </summary>
        public IClassifier GetClassifier(ITextBuffer textBuffer) => new Classifier();
    }
}
