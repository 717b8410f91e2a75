using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;

namespace IxreLix
{
    /// <summary>
    /// State machine fed a line's tokens one at a time to collect an access chain. scan returns the
    /// collected text once the chain ends, otherwise an empty string.
    /// </summary>
    class ExprScan
    {
        private enum state
        {
            identifier,
            op,
            greater,
            colon,
            close_bracket,
            close_paren,
            anything
        }

        private enum last
        {
            identifier,
            number,
            op,
            unknown,
        }

        /// <summary>
        /// The first token is fed only on the first call. Later calls feed the following token, so
        /// each token passes through process_line once.
        /// </summary>
        private bool is_start;
        private List<string> line;
        /// <summary>
        /// line_count is how many entries of line belong to the result; entries after it are
        /// reported as backtrack.
        /// </summary>
        private int line_count;
        private int language;
        state st;

        private last scanClassification(string classification)
        {
            if(classification == Evaluator.decode("Yl1eZ21i X2Jeaw..")) return last.identifier;
            if(classification == Evaluator.decode("Z25mW15r")) return last.number;
            if(classification == Evaluator.decode("aGle a1 p taGs.")) return last.op;
            if(classification == Evaluator.decode("a W5nXG1uWm1iaGc.")) return last.op;

            return last.unknown;
        }

        public ExprScan()
        {
            init();
        }

        public void init()
        {
            is_start = true;
            line = new List<string>();
            line_count = 0;
            language = 0;
            st = state.identifier;
        }

        private void append_line(string token)
        {
            line.Add(token);
        }

        /// <summary>
        /// Records the current end of the chain. language counts how many characters of token were
        /// not appended: a 3-character token of which only a 2-character prefix was appended gives
        /// 1.
        /// </summary>
        private void count_line(string token)
        {
            line_count = line.Count;
            language = token.Length - line.Last().Length;
        }

        /// <summary>
        /// Joins the first line_count entries, reports the entries after them as backtrack, and
        /// resets every field for the next chain.
        /// </summary>
        private string pop_until_end(string token, out int backtrack, out int overhang)
        {
            // When all of at least three entries are counted and the second-to-last is one of the
            // two separators, the separator and the name after it are dropped.
            if(token == Evaluator.decode("IQ..") && line_count >= 3 && line.Count == line_count &&
               (line[line_count - 2] == Evaluator.decode("Jw..") || line[line_count - 2] == Evaluator.decode("Jjc.")))
            {
                line_count -= 2;
                language = 0;
            }
            else if(token.StartsWith(Evaluator.decode("IQ..")) && token != Evaluator.decode("I SI.") && line_count == 1)
            {
                line_count = 0;
                language = 0;
            }
            else if(line_count == 2 && line[1] == Evaluator.decode("ISI."))
            {
                line_count = 0;
                language = 0;
            }

            string r = string.Join("", line.ToArray(), 0, line_count);
            backtrack = line.Count - line_count;
            overhang = language;

            init();

            return r;
        }

        public string scan(string token, string classification, string nextToken, string nextClassification, out int backtrack, out int overhang)
        {
            if(is_start)
            {
                // The result for the first token is discarded; backtrack and overhang are set
                // again below.
                process_line(token, classification, out backtrack, out overhang);
                is_start = false;
            }

            if(nextClassification == null)
                return pop_until_end("", out backtrack, out overhang);

            // At the start of a chain, a token ending in a separator followed by an identifier
            // returns nothing. That identifier is then not processed as a chain start.
            if(line_count == 0 && st == state.identifier)
            if(token.EndsWith(Evaluator.decode("Jw..")) || token.EndsWith(Evaluator.decode("Jjc.")))
            if(nextClassification == Evaluator.decode("Yl 1 eZ21iX2Jeaw.."))
            {
                backtrack = 0;
                overhang = 0;

                return "";
            }

            return process_line(nextToken, nextClassification, out backtrack, out overhang);
        }

        private string process_line(string token, string classification, out int backtrack, out int overhang)
        {
            string text = "";
            backtrack = 0;
            overhang = 0;

            last t = scanClassification(classification);
            state bf = st;
            bool once = false;

            // Each state accepts only certain tokens. Any other token leaves st unchanged, which
            // ends the chain below.
            switch(st)
            {
                case state.identifier:
                    {
                        if(t == last.identifier)
                        {
                            append_line(token);
                            count_line(token);

                            st = state.op;
                        }
                        else
                        {
                            /* 識別子の位置に識別子が来なかったので最初から構文解析をし直す */
                        }
                    }

                    break;

                case state.op:
                    {
                        if(t == last.op && token == Evaluator.decode("Jg.."))
                        {
                            append_line(token);
                            st = state.greater;
                        }
                        else if(t == last.op && token == Evaluator.decode("Mw.."))
                        {
                            append_line(token);
                            st = state.colon;
                        }
                        else if(t == last.op && (token == Evaluator.decode("Jjc.") || token == Evaluator.decode("MzM.") || token == Evaluator.decode("Jw..")))
                        {
                            append_line(token);
                            st = state.identifier;
                        }
                        else if(t == last.op && token.StartsWith(Evaluator.decode("ISI.")))
                        {
                            // Only the prefix is appended. count_line turns the rest of the
                            // token's length into the overhang.
                            append_line(Evaluator.decode("ISI."));
                            count_line(token);

                            st = state.anything;
                        }
                        else if(t == last.op && token == Evaluator.decode("VA.."))
                        {
                            append_line(token);
                            st = state.close_bracket;
                        }
                    }

                    break;

                case state.greater:
                    {
                        if(t == last.op && token == Evaluator.decode("Nw.."))
                        {
                            append_line(token);
                            st = state.identifier;
                        }
                    }

                    break;

                case state.colon:
                    {
                        if(t == last.op && token == Evaluator.decode("M w.."))
                        {
                            append_line(Evaluator.decode("Mw.."));
                            st = state.identifier;
                        }
                    }

                    break;

                // Identifiers, numbers and closing tokens are taken without a state change, and
                // once keeps them from ending the chain. A token with the given prefix leaves this
                // state; two of its forms also append a separator and expect an identifier.
                case state.close_bracket:
                    {
                        if(t == last.identifier || t == last.number || isClose(token))
                        {
                            append_line(token);
                            once = true;
                        }
                        else if(t == last.op && token.StartsWith(Evaluator.decode("V g..")))
                        {
                            append_line(Evaluator.decode("Vg.."));
                            count_line(token);

                            if(token == Evaluator.decode("Vic."))
                            {
                                append_line(Evaluator.decode("Jw.."));
                                st = state.identifier;
                            }
                            else if(token == Evaluator.decode("ViY3"))
                            {
                                append_line(Evaluator.decode("Jjc."));
                                st = state.identifier;
                            }
                            else
                                st = state.op;
                        }
                    }

                    break;
            }
            
            // An unchanged state means the token did not fit, so the collected chain is returned
            // and the scanner is reset.
            if(st == bf && !once)
                text = pop_until_end(token, out backtrack, out overhang);

            return text;
        }

        private static bool isClose(string token)
        {
            return token == Evaluator.decode("JA..") || token == Evaluator.decode("Jg..") || token == Evaluator.decode("Iw..") ||
                   token == Evaluator.decode("K A..") || token == Evaluator.decode("Hg..") || token == Evaluator.decode("JCQ.") ||
                   token == Evaluator.decode("JiY.") || token == Evaluator.decode("IyM.") || token == Evaluator.decode("J w..") ||
                   token == Evaluator.decode("Jjc.");
        }
    };
}
