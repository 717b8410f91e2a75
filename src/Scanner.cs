using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;

namespace IxreLix
{
    /// <summary>
    /// One classified piece of an editor line with its snapshot span.
    /// </summary>
    class Token
    {
        public string token;
        public string classification;
        public SnapshotPoint start;
        public SnapshotPoint end;
    }

    /// <summary>
    /// Turns one editor line into tokens from the classifier spans. Text between spans that the
    /// classifier left out is added as extra tokens.
    /// </summary>
    class LineScanner
    {
        private static Regex omit_regexp = new Regex(Licensing.Decode("GW JdXmdtYl 9i XmsZ dRlca Wl e Z25mXmtab WhrGX UZ XGlpYGV o W 1plb1prYlpbZV4ZdRl caWllaF xaZ W9a a 2Ja W2VeGXUZXGlpaVpr WmZebV 5rGX UZXG lpZ l5 mW15rX 2JeZV0Zd RlcaWlsbVptYlx mXmZbXmtfYl5lXRl1GVxpaWlraGlea21yGQ.."));

        private List<Token> tokens = new List<Token>();

        public int num_tokens;

        public LineScanner(ITextSnapshotLine line, IClassifier classifier, String contentType)
        {
            string text = line.Extent.GetText();

            SnapshotSpan span = line.Extent;

            IList<ClassificationSpan> l = classifier.GetClassificationSpans(span);

            for(int i = 0; i < l.Count; ++i)
            {
                Token t = new Token();

                ClassificationSpan cspan = l[i];

                t.token = cspan.Span.GetText();
                t.classification = normalizeClassification(cspan.ClassificationType.Classification);

                t.start = cspan.Span.Start;
                t.end = cspan.Span.End;

                // For this content type, two specific token texts get a fixed classification
                // whatever the classifier reported.
                if(contentType == Licensing.Decode("O 1psYlw."))
                    if(t.token == Licensing.Decode("Rl4.") || t.token == Licensing.Decode("RnI."))
                        t.classification = Licensing.Decode("Yl1eZ21iX 2Jeaw..");

                tokens.Add(t);

                // Despite its name, this is the line's start position. It converts snapshot
                // positions into indexes into text.
                int span_end = span.Start.Position;
                // The gap after this span runs to the next span's start, or to the end of the line
                // for the last span.
                int token_end = i == l.Count - 1 ? text.Length + span_end : l[i + 1].Span.Start.Position;
                int text_end = t.end.Position;

                // A gap of exactly one space is ignored. Any other gap is trimmed and, if anything
                // is left, becomes a token of its own.
                if(token_end != text_end)
                    if(token_end != text_end + 1 || text[text_end - span_end] != ' ')
                    {
                        string t1 = text.Substring(text_end - span_end, token_end - text_end);

                        string t2 = t1.TrimStart(new char[0]);
                        // f counts the leading whitespace so the new token starts after it. With a
                        // line starting at 0, a span ending at 5 and a gap of "  x", the token "x"
                        // runs from 7 to 8.
                        int f = t1.Length - t2.Length;
                        t1 = t2;
                        
                        t2 = t1.TrimEnd(new char[0]);
                        int l2 = t1.Length - t2.Length;
                        t1 = t2;

                        if(t1 != "")
                        {
                            Token u = new Token();

                            u.token = t1;
                            u.start = t.end.Add(f);
                            u.end = u.start.Add(t1.Length);

                            // Gap text of a few fixed spellings, or starting with the given
                            // prefix, gets the operator-style class; any other gap text gets an
                            // empty class.
                            if(t1 == Licensing.Decode("Jw..") || t1 == Licensing.Decode("Jjc.") || t1 == Licensing.Decode("VA..") || t1 == Licensing.Decode("Vg..") || t1.StartsWith(Licensing.Decode("ISI.")))
                                u.classification = Licensing.Decode("a Glea1p taGs.");
                            else
                                u.classification = "";

                            tokens.Add(u);
                        }
                    }
            }

            // Includes the gap tokens and is fixed once construction ends.
            num_tokens = tokens.Count;
        }

        public void getTokenInfo(int i, out SnapshotPoint start, out SnapshotPoint end, out string token, out string className, out string nextToken, out string nextClassName)
        {
            Token tk = tokens[i];

            token = tk.token;
            className = tk.classification;
            start = tk.start;
            end = tk.end;

            // Null next values mark the last token; ExprScan.scan treats them as the end of the
            // line.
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
        /// The lower-cased name is padded on both sides before matching. The regex is tested first,
        /// so its match wins over the two Contains tests.
        /// </summary>
        private string normalizeClassification(string classification)
        {
            classification = classification.ToLower();
            string c = Licensing.Decode("GQ..") + classification + Licensing.Decode("GQ..");

            if(omit_regexp.Match(c).Success)
                return Licensing.Decode("Yl1eZ21iX 2Je aw..");
            
            if(c.Contains(Licensing.Decode("GWhpXm tabWhrGQ..")))
                return Licensing.Decode("a Glea1 ptaGs.");

            if(c.Contains(Licensing.Decode("G Wd uZ lteaxk.")))
                return Licensing.Decode("Z2 5mW15r");

            return classification;
        }
    }
}
