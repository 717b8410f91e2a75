/*
 * Extracts a chain of tokens from a line's token stream with a small state machine. The chain
 * starts with an identifier and continues through several decoded operator tokens, some of which
 * need a second token before another identifier is expected. scan is given a token together with
 * its successor: on a call where is_start is set it first feeds the current token, and it always
 * feeds the next one. A token that does not move the state, and is not taken inside close_bracket,
 * makes pop_until_end join the counted part of line and report the tokens and characters that lie
 * past it. It then resets, and because init sets is_start again, the token that ended a chain is
 * fed once more as a possible start of the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;

namespace IxreLix
{
    class ExprScan
    {
        /// <summary>
        /// The kind of token expected next. greater and colon wait for the second half of a
        /// two-token operator, and close_bracket collects tokens until one with a decoded prefix
        /// arrives. anything has no case in process_line, so any token in that state ends the
        /// chain.
        /// </summary>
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

        /// <summary>
        /// A coarse kind of token, mapped from a normalized classification by scanClassification;
        /// two different classifications both map to op.
        /// </summary>
        private enum last
        {
            identifier,
            number,
            op,
            unknown,
        }

        /// <summary>
        /// While true, the next scan call also processes its current token before the next one.
        /// </summary>
        private bool is_start;
        /// <summary>
        /// Every token appended to the current chain, including separators that come after its last
        /// complete point.
        /// </summary>
        private List<string> line;
        /// <summary>
        /// The number of leading tokens in line that form the reported chain. count_line sets it
        /// only after an identifier or a prefix token, so separators with nothing after them fall
        /// outside it.
        /// </summary>
        private int line_count;
        private int line_overhang;
        state st;

        private last scanClassification(string classification)
        {
            if(classification == Licensing.Decode("Yl1eZ21i X2Jeaw..")) return last.identifier;
            if(classification == Licensing.Decode("Z25mW15r")) return last.number;
            if(classification == Licensing.Decode("aGle a1 p taGs.")) return last.op;
            if(classification == Licensing.Decode("a W5nXG1uWm1iaGc.")) return last.op;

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
            line_overhang = 0;
            st = state.identifier;
        }

        private void append_line(string token)
        {
            line.Add(token);
        }

        /// <summary>
        /// Records the current end of the chain. line_overhang counts how many characters of token
        /// were not appended: a 3-character token of which only a 2-character prefix was appended
        /// gives 1.
        /// </summary>
        private void count_line(string token)
        {
            // Takes in every token appended so far, including a separator appended just before the
            // current token.
            line_count = line.Count;
            line_overhang = token.Length - line.Last().Length;
        }

        /// <summary>
        /// Builds the result from the first line_count tokens, and backtrack is how many appended
        /// tokens lie past that point. Example: three tokens with line_count 1 return the first
        /// token and backtrack 2. Before that, three cases shorten line_count for the given token,
        /// the last two dropping the chain to nothing.
        /// </summary>
        private string pop_until_end(string token, out int backtrack, out int overhang)
        {
            // With no tokens after the counted chain and one of two decoded separators as its
            // second-last token, the last two tokens are dropped, so the chain ends before that
            // separator.
            if(token == Licensing.Decode("IQ..") && line_count >= 3 && line.Count == line_count &&
               (line[line_count - 2] == Licensing.Decode("Jw..") || line[line_count - 2] == Licensing.Decode("Jjc.")))
            {
                line_count -= 2;
                line_overhang = 0;
            }
            else if(token.StartsWith(Licensing.Decode("IQ..")) && token != Licensing.Decode("I SI.") && line_count == 1)
            {
                line_count = 0;
                line_overhang = 0;
            }
            else if(line_count == 2 && line[1] == Licensing.Decode("ISI."))
            {
                line_count = 0;
                line_overhang = 0;
            }

            string r = string.Join("", line.ToArray(), 0, line_count);
            backtrack = line.Count - line_count;
            overhang = line_overhang;

            // init runs only after the values have been read, because it clears line and both
            // counts.
            init();

            return r;
        }

        public string scan(string token, string classification, string nextToken, string nextClassification, out int backtrack, out int overhang)
        {
            if(is_start)
            {
                process_line(token, classification, out backtrack, out overhang);
                is_start = false;
            }

            // getTokenInfo gives null here for a line's last token, so the chain is closed at the
            // end of each line.
            if(nextClassification == null)
                return pop_until_end("", out backtrack, out overhang);

            // At the start of a chain, a token ending in either of two decoded operators and
            // followed by an identifier makes this call return nothing. That identifier is not fed
            // in, so it cannot start a chain.
            if(line_count == 0 && st == state.identifier)
            if(token.EndsWith(Licensing.Decode("Jw..")) || token.EndsWith(Licensing.Decode("Jjc.")))
            if(nextClassification == Licensing.Decode("Yl 1 eZ21iX2Jeaw.."))
            {
                backtrack = 0;
                overhang = 0;

                return "";
            }

            return process_line(nextToken, nextClassification, out backtrack, out overhang);
        }

        /// <summary>
        /// Moves st forward by one token. A token that fits no branch leaves st unchanged, which
        /// ends the chain and returns its text; in every other case the result is empty.
        /// </summary>
        private string process_line(string token, string classification, out int backtrack, out int overhang)
        {
            string text = "";
            backtrack = 0;
            overhang = 0;

            last t = scanClassification(classification);
            state orig_state = st;
            bool consumed = false;

            switch(st)
            {
                // An identifier is both appended and counted, so a chain can end here.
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
                        // The first half of a two-token operator; the matching half is checked in
                        // state greater.
                        if(t == last.op && token == Licensing.Decode("Jg.."))
                        {
                            append_line(token);
                            st = state.greater;
                        }
                        else if(t == last.op && token == Licensing.Decode("Mw.."))
                        {
                            append_line(token);
                            st = state.colon;
                        }
                        else if(t == last.op && (token == Licensing.Decode("Jjc.") || token == Licensing.Decode("MzM.") || token == Licensing.Decode("Jw..")))
                        {
                            append_line(token);
                            st = state.identifier;
                        }
                        else if(t == last.op && token.StartsWith(Licensing.Decode("ISI.")))
                        {
                            append_line(Licensing.Decode("ISI."));
                            count_line(token);

                            st = state.anything;
                        }
                        else if(t == last.op && token == Licensing.Decode("VA.."))
                        {
                            append_line(token);
                            st = state.close_bracket;
                        }
                    }

                    break;

                case state.greater:
                    {
                        // Any other token ends the chain with line_count unchanged, so the first
                        // half is reported through backtrack.
                        if(t == last.op && token == Licensing.Decode("Nw.."))
                        {
                            append_line(token);
                            st = state.identifier;
                        }
                    }

                    break;

                case state.colon:
                    {
                        if(t == last.op && token == Licensing.Decode("M w.."))
                        {
                            // A fixed decoded string is appended here, not token itself.
                            append_line(Licensing.Decode("Mw.."));
                            st = state.identifier;
                        }
                    }

                    break;

                // Identifiers, numbers and closing tokens are taken without a state change, and
                // consumed keeps them from ending the chain. A token with the given prefix leaves
                // this state; two of its forms also append a separator and expect an identifier.
                case state.close_bracket:
                    {
                        if(t == last.identifier || t == last.number || isClose(token))
                        {
                            append_line(token);
                            consumed = true;
                        }
                        else if(t == last.op && token.StartsWith(Licensing.Decode("V g..")))
                        {
                            // Only the prefix is appended and counted, with the rest of token as
                            // overhang. The two full forms then append a separator that is not
                            // counted until an identifier follows, and other forms return to op.
                            append_line(Licensing.Decode("Vg.."));
                            count_line(token);

                            if(token == Licensing.Decode("Vic."))
                            {
                                append_line(Licensing.Decode("Jw.."));
                                st = state.identifier;
                            }
                            else if(token == Licensing.Decode("ViY3"))
                            {
                                append_line(Licensing.Decode("Jjc."));
                                st = state.identifier;
                            }
                            else
                                st = state.op;
                        }
                    }

                    break;
            }
            
            // consumed tells a token taken in close_bracket, where st stays the same, apart from a
            // rejected token.
            if(st == orig_state && !consumed)
                text = pop_until_end(token, out backtrack, out overhang);

            return text;
        }

        /// <summary>
        /// Tokens accepted inside close_bracket besides identifiers and numbers.
        /// </summary>
        private static bool isClose(string token)
        {
            return token == Licensing.Decode("JA..") || token == Licensing.Decode("Jg..") || token == Licensing.Decode("Iw..") ||
                   token == Licensing.Decode("K A..") || token == Licensing.Decode("Hg..") || token == Licensing.Decode("JCQ.") ||
                   token == Licensing.Decode("JiY.") || token == Licensing.Decode("IyM.") || token == Licensing.Decode("J w..") ||
                   token == Licensing.Decode("Jjc.");
        }
    };
}
