/*
 * Splits one editor line into tokens from the classifier's spans and normalizes each
 * classification to a shared kind. Text lying between spans can become a token of its own. For one
 * content type two decoded token texts are reclassified as identifiers. A gap that is not a single
 * space is trimmed, and any text left over becomes a token. That token is classified as an
 * operator when it matches one of several decoded forms, and gets an empty classification
 * otherwise. getTokenInfo then returns each token with its successor, giving null as the successor
 * of the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;

namespace IxreLix
{
    /// <summary>
    /// A piece of text with its normalized classification and its start and end in the snapshot.
    /// </summary>
    class Token
    {
        public string token;
        public string classification;
        public SnapshotPoint start;
        public SnapshotPoint end;
    }

    class LineScanner
    {
        private static Regex identifier_regexp = new Regex(Licensing.Decode("GW JdXmdtYl 9i XmsZ dRlca Wl e Z25mXmtab WhrGX UZ XGlpYGV o W 1plb1prYlpbZV4ZdRl caWllaF xaZ W9a a 2Ja W2VeGXUZXGlpaVpr WmZebV 5rGX UZXG lpZ l5 mW15rX 2JeZV0Zd RlcaWlsbVptYlx mXmZbXmtfYl5lXRl1GVxpaWlraGlea21yGQ.."));

        /// <summary>
        /// Each span's token is followed directly by the gap token after it, if there is one.
        /// </summary>
        private List<Token> tokens = new List<Token>();

        /// <summary>
        /// Set once the constructor has filled tokens; getTokenInfo uses it to find the last token.
        /// </summary>
        public int num_tokens;

        public LineScanner(ITextSnapshotLine line, IClassifier classifier, String contentType)
        {
            string text = line.Extent.GetText();

            SnapshotSpan span = line.Extent;

            IList<ClassificationSpan> spans = classifier.GetClassificationSpans(span);

            for(int i = 0; i < spans.Count; ++i)
            {
                Token tok = new Token();

                ClassificationSpan cspan = spans[i];

                tok.token = cspan.Span.GetText();
                tok.classification = normalizeClassification(cspan.ClassificationType.Classification);

                tok.start = cspan.Span.Start;
                tok.end = cspan.Span.End;

                if(contentType == Licensing.Decode("O 1psYlw."))
                    if(tok.token == Licensing.Decode("Rl4.") || tok.token == Licensing.Decode("RnI."))
                        tok.classification = Licensing.Decode("Yl1eZ21iX 2Jeaw..");

                tokens.Add(tok);

                // The line's start position converts snapshot positions into indexes into text.
                int line_start = span.Start.Position;
                // For the last span, the gap runs to the end of the line text.
                int next_start = i == spans.Count - 1 ? text.Length + line_start : spans[i + 1].Span.Start.Position;
                int token_end = tok.end.Position;

                // A gap of exactly one space is skipped; any other non-empty gap is examined.
                // Example: a span ending at 5, a next span at 6 and a space at text[5] add
                // nothing.
                if(next_start != token_end)
                    if(next_start != token_end + 1 || text[token_end - line_start] != ' ')
                    {
                        string gap = text.Substring(token_end - line_start, next_start - token_end);

                        string trimmed = gap.TrimStart();
                        // leading counts the whitespace before the text so the new token starts
                        // after it. With a line starting at 0, a span ending at 5 and a gap of
                        // "  x", the token "x" runs from 7 to 8.
                        int leading = gap.Length - trimmed.Length;
                        gap = trimmed;
                        
                        // Trailing whitespace is removed too, and a gap of only whitespace adds no
                        // token.
                        trimmed = gap.TrimEnd();
                        gap = trimmed;

                        if(gap != "")
                        {
                            Token extra = new Token();

                            extra.token = gap;
                            extra.start = tok.end.Add(leading);
                            extra.end = extra.start.Add(gap.Length);

                            if(gap == Licensing.Decode("Jw..") || gap == Licensing.Decode("Jjc.") || gap == Licensing.Decode("VA..") || gap == Licensing.Decode("Vg..") || gap.StartsWith(Licensing.Decode("ISI.")))
                                extra.classification = Licensing.Decode("a Glea1p taGs.");
                            else
                                extra.classification = "";

                            tokens.Add(extra);
                        }
                    }
            }

            num_tokens = tokens.Count;
        }

        /// <summary>
        /// i must be below num_tokens. For the last token both next values are null, which
        /// ExprScan.scan treats as the end of the chain.
        /// </summary>
        public void getTokenInfo(int i, out SnapshotPoint start, out SnapshotPoint end, out string token, out string className, out string nextToken, out string nextClassName)
        {
            Token tk = tokens[i];

            token = tk.token;
            className = tk.classification;
            start = tk.start;
            end = tk.end;

            if(i == num_tokens - 1)
            {
                nextToken = null;
                nextClassName = null;
            }
            else
            {
                Token nt = tokens[i + 1];

                nextToken = nt.token;
                nextClassName = nt.classification;
            }
        }

        public SnapshotPoint getSnapshotPoint(int i)
        {
            return tokens[i].start;
        }

        /// <summary>
        /// Lowercases the name and pads it on both sides with the same decoded string before
        /// matching. The regex is tested first, so it takes priority over the two Contains tests,
        /// and a name that matches nothing comes back lowercased.
        /// </summary>
        private string normalizeClassification(string classification)
        {
            classification = classification.ToLower();
            string padded = Licensing.Decode("GQ..") + classification + Licensing.Decode("GQ..");

            if(identifier_regexp.Match(padded).Success)
                return Licensing.Decode("Yl1eZ21iX 2Je aw..");
            
            if(padded.Contains(Licensing.Decode("GWhpXm tabWhrGQ..")))
                return Licensing.Decode("a Glea1 ptaGs.");

            if(padded.Contains(Licensing.Decode("G Wd uZ lteaxk.")))
                return Licensing.Decode("Z2 5mW15r");

            return classification;
        }
    }
}
