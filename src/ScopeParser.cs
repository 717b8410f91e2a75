/*
 * Breaks one line of a text snapshot into tokens from the spans an IClassifier reports, with each
 * span's classification name lowered and mapped by ProcessClassification. Non-blank text between
 * two spans, or after the last span, becomes an extra token, so the item list stays in line order.
 * Callers walk the tokens by index with GetTokenParseInfo, which also returns the following token
 * as lookahead, or with GetTokenStart. LineRange pairs a start and end with a dictionary of
 * LocalVariable values keyed by string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Text.RegularExpressions;

using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;

namespace IxreLix
{
	class TokenItem
	{
		public string Text;
		public string ClassName;
		public SnapshotPoint Start, End;
	}

	class ScopeParser
	{
		public int Count;
		private List<TokenItem> items = new List<TokenItem>();

		public ScopeParser(ITextSnapshotLine line, IClassifier classifier, string contentType)
		{
			string text = line.Extent.GetText();
			SnapshotSpan lineSpan = line.Extent;

			IList<ClassificationSpan> classifications = classifier.GetClassificationSpans(lineSpan);
			for (int i = 0; i < classifications.Count; i++)
			{
				TokenItem item = new TokenItem();
				ClassificationSpan span = classifications[i];
				item.Text = span.Span.GetText();
				item.ClassName = ProcessClassification(span.ClassificationType.Classification);
				item.Start = span.Span.Start;
				item.End = span.Span.End;
				// For one content type, two particular token texts have their class name
				// overridden whatever the classifier reported.
				if (contentType == Licensing.Decode("O1p sYlw."))
				{
					if (item.Text == Licensing.Decode("Rl4.") || item.Text == Licensing.Decode("RnI."))
						item.ClassName = Licensing.Decode("Y l1eZ21iX2 Jeaw..");
				}
				items.Add(item);

				// the whitespace between current item and the next (or end)
				int startPos = lineSpan.Start.Position;
				// Snapshot positions are absolute while text is indexed from the line start, hence
				// the subtractions below; for a line starting at 100, a span ending at 105 and the
				// next starting at 108 give the gap text.Substring(5, 3).
				int nextPos = (i == classifications.Count - 1) ? text.Length + startPos : classifications[i + 1].Span.Start.Position;
				int currEnd = item.End.Position;
				// A one-space gap is skipped outright; wider gaps that are all whitespace trim to
				// empty and add no token.
				if (nextPos != currEnd)
					if (nextPos != currEnd + 1 || text[currEnd - startPos] != ' ')
					{ // ignore single trailing space
						string space = text.Substring(currEnd - startPos, nextPos - currEnd);
						string trimmed = space.TrimStart();
						int leading = space.Length - trimmed.Length;
						space = trimmed;
						trimmed = space.TrimEnd();
						space = trimmed;
						if (space != "")
						{
							TokenItem trailing = new TokenItem();
							trailing.Text = space;
							// Offset by the leading whitespace so the token starts at its first
							// non-blank character. Example: gap "  x " gives leading 2 and token "x".
							trailing.Start = item.End.Add(leading);
							trailing.End = trailing.Start.Add(space.Length);
							// Gap text equal to one of four values, or starting with a fifth, gets
							// a fixed class name; any other gap text gets an empty one.
							if (space == Licensing.Decode("Jw..") || space == Licensing.Decode("Jjc.") || space == Licensing.Decode("VA..") || space == Licensing.Decode("Vg..") || space.StartsWith(Licensing.Decode("I SI.")))
								trailing.ClassName = Licensing.Decode("aG lea1ptaGs.");
							else
								trailing.ClassName = "";
							items.Add(trailing);
						}
					}
			}

			// Count includes the gap tokens, so valid indices for GetTokenParseInfo and GetTokenStart
			// are 0 to Count - 1.
			Count = items.Count;
		}

		public void GetTokenParseInfo(int i, out SnapshotPoint start, out SnapshotPoint end, out string token, out string className, out string nextToken, out string nextClassName)
		{
			TokenItem item = items[i];
			token = item.Text;
			className = item.ClassName;
			start = item.Start;
			end = item.End;
			// The last token has no successor, so both lookahead outputs are null.
			if (i == Count - 1)
			{
				nextToken = null; nextClassName = null;
			}
			else
			{
				TokenItem nextItem = items[i + 1];
				nextToken = nextItem.Text;
				nextClassName = nextItem.ClassName;
			}
		}

		public SnapshotPoint GetTokenStart(int i)
		{
			return items[i].Start;
		}

		private string ProcessClassification(string classification)
		{
			// Checks run in order: the keyword regex first, then two substring tests, and an
			// unmatched name comes back lowered but otherwise unchanged.
			classification = classification.ToLower();

			string padded = Licensing.Decode("GQ..") + classification + Licensing.Decode("GQ..");
			if (keywordClassRegex.Match(padded).Success)
				return Licensing.Decode("Yl1eZ2 1iX2Je aw..");
			else if (padded.Contains(Licensing.Decode("GWhp XmtabWhrGQ..")))
				return Licensing.Decode("aG l e a1 ptaGs.");
			else if (padded.Contains(Licensing.Decode("GW d uZlteaxk.")))
				return Licensing.Decode("Z2 5mW15r");
			else
				return classification;
		}

		static Regex keywordClassRegex = new Regex(Licensing.Decode("GWJdX mdtYl9 iXmsZdRlc a Wl e Z25mXmtab WhrG X UZXG lpY GV o W1plb1prYlpbZV4 ZdR l caWllaFxaZW9aa2JaW2V eGXUZ XGlpaVprWmZebV 5 rGX UZX G l pZl5mW15rX2 JeZV0ZdRlc aWlsbVptYlxm XmZbXmtfYl5lXRl1GVxpaWlraGlea21yGQ.."));
	}

	class LineRange
	{
		public int Start, End;
		public Dictionary<string, LocalVariable> Variables = new Dictionary<string, LocalVariable>();
	}
}
