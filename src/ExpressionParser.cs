/*
 * Builds an expression from a stream of classified tokens using a small state machine. A caller
 * passes each token together with the one after it to ParseExpression. The first call also feeds
 * the current token, and later calls feed only the next one, so each token is fed once. Feed
 * pushes accepted text into tokens and uses Commit to mark points where the expression may validly
 * end. When a token cannot extend the expression, or the next classification is null, Finish joins
 * the committed tokens, reports how many pushed tokens were left out, and resets the parser for
 * the next expression.
 */
using System.Collections.Generic;
namespace IxreLix
{
    class ExpressionParser
    {
        /// <summary>
        /// Each state says what the next token must be; anything has no case in Feed, so any token
        /// fed in that state ends the expression.
        /// </summary>
        private enum State
        {
            identifier,
            op,
            greater,
            colon,
            close_bracket,
            close_paren,
            anything,
        }
        /// <summary>
        /// Classify maps classification strings onto these kinds; two different strings both map to
        /// op.
        /// </summary>
        private enum TokenKind
        {
            identifier,
            number,
            op,
            unknown
        }
        /// <summary>
        /// True until the first ParseExpression call after a reset; that call must feed the current
        /// token as well as the next one.
        /// </summary>
        private bool isFirst;
        private List<string> tokens;
        /// <summary>
        /// Number of leading entries of tokens that form a complete expression; Finish returns only
        /// these.
        /// </summary>
        private int committedCount;
        private int committedOverhang;
        private State state;

        /// <summary>
        /// An unrecognised classification gives unknown, which only the text-based index check in
        /// close_bracket can still accept.
        /// </summary>
        private TokenKind Classify(string classification)
        {
            if (classification == Licensing.Decode("Yl1eZ2 1 i X2Jeaw..")) return TokenKind.identifier;
            if (classification == Licensing.Decode("Z 25mW15r")) return TokenKind.number;
            if (classification == Licensing.Decode("a Gle a1ptaGs.")) return TokenKind.op;
            if (classification == Licensing.Decode("aW5nX G1uWm1i aGc.")) return TokenKind.op;
            return TokenKind.unknown;
        }

        public ExpressionParser()
        {
            RetryExpression();
        }

        /// <summary>
        /// Finish calls this, so the parser is ready for a new expression after each one it
        /// returns.
        /// </summary>
        public void RetryExpression()
        {
            isFirst = true;
            tokens = new List<string>();
            committedCount = 0;
            committedOverhang = 0;
            state = State.identifier;
        }

        private void Push(string token)
        {
            tokens.Add(token);
        }

        /// <summary>
        /// Must follow a Push, since it reads the last pushed entry and marks everything pushed so
        /// far as committed. Example: pushing a 2-character prefix of a 5-character token gives an
        /// overhang of 3; when the whole token was pushed, the overhang is 0.
        /// </summary>
        private void Commit(string token)
        {
            committedCount = tokens.Count;
            committedOverhang = token.Length - tokens[tokens.Count - 1].Length;
        }

        /// <summary>
        /// Three special cases shrink committedCount before joining, and each clears the overhang.
        /// The first drops the last two committed tokens when nothing is uncommitted and the
        /// second-to-last matches one of two values. The other two drop everything when only one or
        /// two tokens are committed under their conditions.
        /// </summary>
        private string Finish(string token, out int backtrack, out int overhang)
        {
            if (token == Licensing.Decode("IQ..") && committedCount >= 3 && tokens.Count == committedCount && (tokens[committedCount - 2] == Licensing.Decode("Jw..") || tokens[committedCount - 2] == Licensing.Decode("Jjc.")))
            {
                committedCount -= 2;
                committedOverhang = 0;
            }
            else if (token.StartsWith(Licensing.Decode("I Q..")) && token != Licensing.Decode("I SI.") && committedCount == 1)
            {
                committedCount = 0;
                committedOverhang = 0;
            }
            else if (committedCount == 2 && tokens[1] == Licensing.Decode("ISI."))
            {
                committedCount = 0;
                committedOverhang = 0;
            }
            // Example: if a was pushed and committed, then a separator was pushed, and the next
            // token fails, the result is a and backtrack is 2 - 1 = 1.
            string result = string.Join("", tokens.ToArray(), 0, committedCount);
            backtrack = tokens.Count - committedCount;
            overhang = committedOverhang;
            RetryExpression();
            return result;
        }

        /// <summary>
        /// An empty result means either the expression is still growing or it ended with nothing
        /// committed; backtrack counts the pushed tokens that were left out, and overhang counts
        /// extra characters.
        /// </summary>
        public string ParseExpression(string token, string classification, string nextToken, string nextClassification, out int backtrack, out int overhang)
        {
            if (isFirst)
            {
                // Any result from this Feed is discarded. If it ended the expression, Finish
                // already reset state, and clearing the flag afterwards stops the next call from
                // feeding a token twice.
                Feed(token, classification, out backtrack, out overhang);
                isFirst = false;
            }
            // End of the token stream: finish with an empty finishing token.
            if (nextClassification == null) return Finish("", out backtrack, out overhang);
            // Before anything is committed, a token ending in one of two values followed by one
            // classification returns at once. That next token is then never fed, because the next
            // call starts from the token after it.
            if (committedCount == 0 && state == State.identifier) if (token.EndsWith(Licensing.Decode("Jw..")) || token.EndsWith(Licensing.Decode("Jjc."))) if (nextClassification == Licensing.Decode("Yl1eZ2 1i X2J eaw..")) { backtrack = 0; overhang = 0; return ""; }
            return Feed(nextToken, nextClassification, out backtrack, out overhang);
        }

        private string Feed(string token, string classification, out int backtrack, out int overhang)
        {
            string result = "";
            backtrack = 0;
            overhang = 0;
            TokenKind kind = Classify(classification);
            // If no branch moves the state and nothing is consumed, the token cannot extend the
            // expression, and the check at the end ends it.
            State origState = state;
            bool consumed = false;
            switch (state)
            {

                case State.identifier:
                    if (kind == TokenKind.identifier)
                    {
                        Push(token);
                        Commit(token);
                        state = State.op;
                    }
                    break;

                case State.op:
                    // These op tokens only open a two-token sequence (greater or colon) and are
                    // pushed without a commit, so a mismatch on the second token backtracks over
                    // them.
                    if (kind == TokenKind.op && token == Licensing.Decode("Jg..")) { Push(token); state = State.greater; }
                    else if (kind == TokenKind.op && token == Licensing.Decode("Mw..")) { Push(token); state = State.colon; }
                    else
                    {
                        // These separators are pushed uncommitted and send the parser back to
                        // expect an identifier; if none follows, Finish leaves them out and counts
                        // them in backtrack.
                        if (kind == TokenKind.op) if (token == Licensing.Decode("Jjc.") || token == Licensing.Decode("MzM.") || token == Licensing.Decode("Jw..")) { Push(token); state = State.identifier; break; }
                        // Only the matched prefix is pushed while Commit measures the whole token,
                        // so the unused rest is reported as overhang; the anything state then ends
                        // the expression at the next token.
                        if (kind == TokenKind.op && token.StartsWith(Licensing.Decode("ISI."))) { Push(Licensing.Decode("I SI.")); Commit(token); state = State.anything; }
                        else if (kind == TokenKind.op && token == Licensing.Decode("VA..")) { Push(token); state = State.close_bracket; }
                    }
                    break;

                case State.greater:
                    if (kind == TokenKind.op && token == Licensing.Decode("N w..")) { Push(token); state = State.identifier; }
                    break;

                case State.colon:
                    if (kind == TokenKind.op && token == Licensing.Decode("Mw..")) { Push(Licensing.Decode("Mw..")); state = State.identifier; }
                    break;

                case State.close_bracket:
                    switch (kind)
                    {

                        case TokenKind.identifier:
                        case TokenKind.number:
                            Push(token);
                            // Index contents do not change the state; consumed stops the end check
                            // from ending the expression in the middle of an index.
                            consumed = true;
                            break;

                        default:
                            if (IsIndexToken(token))
                            {
                                Push(token);
                                consumed = true;
                            }
                            else
                            {
                                // Closing token: as in op, only the prefix is pushed and the rest
                                // of the token becomes overhang. Two exact forms also push an
                                // uncommitted separator and expect an identifier; any other form
                                // returns to op.
                                if (kind == TokenKind.op && token.StartsWith(Licensing.Decode("Vg..")))
                                {
                                    Push(Licensing.Decode("Vg..")); Commit(token);
                                    if (token == Licensing.Decode("Vic.")) { Push(Licensing.Decode("Jw..")); state = State.identifier; }
                                    else if (token == Licensing.Decode("ViY3")) { Push(Licensing.Decode("J jc.")); state = State.identifier; }
                                    else state = State.op;
                                }
                            }
                            break;
                    }
                    break;
            }
            // A token that neither moved the state nor was consumed ends the expression. It is not
            // included, and backtrack counts the uncommitted tokens before it.
            if (state == origState && !consumed) result = Finish(token, out backtrack, out overhang);
            return result;
        }

        /// <summary>
        /// Tokens allowed inside an index besides identifiers and numbers; they are matched on text
        /// alone, whatever their classification.
        /// </summary>
        private static bool IsIndexToken(string token)
        {
            return (
                token == Licensing.Decode("JA..") ||
                token == Licensing.Decode("J g..") ||
                token == Licensing.Decode("Iw..") ||
                token == Licensing.Decode("KA..") ||
                token == Licensing.Decode("Hg..") ||
                token == Licensing.Decode("JCQ.") ||
                token == Licensing.Decode("JiY.") ||
                token == Licensing.Decode("IyM.") ||
                token == Licensing.Decode("Jw..") ||
                token == Licensing.Decode("Jjc."));
        }
    }
}
