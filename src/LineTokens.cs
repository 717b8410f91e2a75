/*
 * Splits one text line into Token objects built from an editor classifier's spans, with normalised
 * classification names, and exposes them by index. Text between spans that is neither empty nor a
 * single space becomes an extra token after trimming, so characters the classifier skipped still
 * appear in order. GetToken returns each token with the one after it and gives null for both next
 * values on the last token. This is the form ParseExpression takes, where a null next
 * classification ends the expression.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;
namespace IxreLix
{
    class LineTokens
    {
        private List<Token> tokens = new List<Token>();
        private static Regex identifierRegex = new Regex(Licensing.Decode("GWJdXmdtYl9iXmsZ dRlcaWleZ25mXmtabWhrGXUZXG lp Y G VoW1pl b 1 prYl pbZV4ZdRlcaWllaFxaZ W9 aa2J a W2 V eGXU ZXGlp aV prWmZebV5 r GXUZXGl p Zl 5mW15 rX2 JeZV0ZdRlc aWlsbVptYlx mXm Zb XmtfYl5lXRl1GVxpaWlraGlea21yGQ.."));
        /// <summary>
        /// Equals the number of tokens after construction; GetToken uses it to detect the last
        /// token.
        /// </summary>
        public int count;

        public LineTokens(ITextSnapshotLine line, IClassifier classifier, string contentType) {
            string lineText = line.Extent.GetText();
            SnapshotSpan lineSpan = line.Extent;
            IList<ClassificationSpan> spans = classifier.GetClassificationSpans(lineSpan);
            for (int i = 0; i < spans.Count; i++) {
                Token tok = new Token();
                ClassificationSpan span = spans[i];
                tok.text = span.Span.GetText();
                tok.classification = NormalizeClassification(span.ClassificationType.Classification);
                tok.start = span.Span.Start;
                tok.end = span.Span.End;
                // For one content type, two exact texts are given a fixed classification, whatever
                // the classifier reported.
                if (contentType == Licensing.Decode("O1p sYlw.")) if (tok.text == Licensing.Decode("Rl4.") || tok.text == Licensing.Decode("RnI.")) tok.classification = Licensing.Decode("Yl1eZ21i X2Jeaw..");
                tokens.Add(tok);

                int lineStart = lineSpan.Start.Position;
                // Positions are absolute in the snapshot; the gap after the last token runs to the
                // end of the line.
                int nextStart = i == spans.Count - 1 ? lineText.Length + lineStart : spans[i + 1].Span.Start.Position;
                int tokEnd = tok.end.Position;
                // Example: a token ending at 10 with the next span at 11 and a space at offset 10
                // adds nothing. With the next span at 14 and gap text "  x ", it adds token x from
                // 12 to 13.
                if (nextStart != tokEnd) if (nextStart != tokEnd + 1 || lineText[tokEnd - lineStart] != ' ') {
                        string gap = lineText.Substring(tokEnd - lineStart, nextStart - tokEnd);
                        string trimmed = gap.TrimStart();
                        int leading = gap.Length - trimmed.Length;
                        gap = trimmed;
                        trimmed = gap.TrimEnd();
                        gap = trimmed;
                        if (gap != "") {
                            Token extra = new Token();
                            extra.text = gap;
                            extra.start = tok.end.Add(leading);
                            extra.end = extra.start.Add(gap.Length);
                            // Certain gap texts get a fixed classification; all others get an
                            // empty one.
                            if (gap == Licensing.Decode("Jw..") || gap == Licensing.Decode("J jc.") || gap == Licensing.Decode("VA..") || gap == Licensing.Decode("Vg..") || gap.StartsWith(Licensing.Decode("I SI."))) extra.classification = Licensing.Decode("aGlea1ptaGs."); else extra.classification = "";
                            tokens.Add(extra);
                        }
                    }
            }
            count = tokens.Count;
        }

        public void GetToken(int i, out SnapshotPoint start, out SnapshotPoint end, out string token, out string className, out string nextToken, out string nextClassName) {
            Token tok = tokens[i];
            token = tok.text;
            className = tok.classification;
            start = tok.start;
            end = tok.end;
            if (i == count - 1) {
                nextToken = null;
                nextClassName = null;
            } else {
                Token next = tokens[i + 1];
                nextToken = next.text;
                nextClassName = next.classification;
            }
        }

        public SnapshotPoint GetStart(int i) {
            return tokens[i].start;
        }

        /// <summary>
        /// The lowercased name is padded on both sides and tested against a pattern and then two
        /// substrings; the first match picks a fixed category name, otherwise the lowercased name
        /// is returned.
        /// </summary>
        private string NormalizeClassification(string classification) {
            classification = classification.ToLower();
            string padded = Licensing.Decode("GQ..") + classification + Licensing.Decode("GQ..");
            if (identifierRegex.Match(padded).Success) return Licensing.Decode("Yl1 eZ21i X2J eaw..");
            if (padded.Contains(Licensing.Decode("GWhpXmtab WhrGQ.."))) return Licensing.Decode("a Gl ea1ptaGs.");
            if (padded.Contains(Licensing.Decode("GW duZlt eaxk."))) return Licensing.Decode("Z25mW15r");
            return classification;
        }
    }
}
