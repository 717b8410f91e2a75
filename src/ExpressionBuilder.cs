using System.Collections.Generic;
namespace IxreLix
{
    /// <summary>
    /// Reads a line's tokens one at a time as a small state machine and returns the longest
    /// member-access expression read so far, plus how many tokens the caller should step back.
    /// </summary>
    class ExpressionParser
    {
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
        private enum TokenKind
        {
            identifier,
            number,
            op,
            unknown
        }
        private bool isFirst;
        private List<string> tokens;
        /// <summary>
        /// Tokens up to this count form the last complete expression; tokens pushed after it are
        /// tentative and get dropped if the chain stops early.
        /// </summary>
        private int committedCount;
        /// <summary>
        /// Length difference between the raw token last committed and the text pushed for it, so
        /// the caller can adjust the end position of the result.
        /// </summary>
        private int committedOverhang;
        private State state;

        private TokenKind Classify(string classification)
        {
            if (classification == zzcfz.zz1af4zz("Yl1eZ2 1 i X2Jeaw..")) return TokenKind.identifier;
            if (classification == zzcfz.zz1af4zz("Z 25mW15r")) return TokenKind.number;
            if (classification == zzcfz.zz1af4zz("a Gle a1ptaGs.")) return TokenKind.op;
            if (classification == zzcfz.zz1af4zz("aW5nX G1uWm1i aGc.")) return TokenKind.op;
            return TokenKind.unknown;
        }

        public ExpressionParser()
        {
            RetryExpression();
        }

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

        private void Commit(string token)
        {
            committedCount = tokens.Count;
            // Example: a raw token of length 3 stored as a 2-character piece gives an overhang of
            // 1.
            committedOverhang = token.Length - tokens[tokens.Count - 1].Length;
        }

        private string Finish(string token, out int backtrack, out int overhang)
        {
            // Each branch drops the end of an expression that would not be a usable whole,
            // depending on the closing token and on what sits second from the committed end.
            if (token == zzcfz.zz1af4zz("IQ..") && committedCount >= 3 && tokens.Count == committedCount && (tokens[committedCount - 2] == zzcfz.zz1af4zz("Jw..") || tokens[committedCount - 2] == zzcfz.zz1af4zz("Jjc.")))
            {
                committedCount -= 2;
                committedOverhang = 0;
            }
            else if (token.StartsWith(zzcfz.zz1af4zz("I Q..")) && token != zzcfz.zz1af4zz("I SI.") && committedCount == 1)
            {
                committedCount = 0;
                committedOverhang = 0;
            }
            else if (committedCount == 2 && tokens[1] == zzcfz.zz1af4zz("ISI."))
            {
                committedCount = 0;
                committedOverhang = 0;
            }
            // Only committed tokens are joined; backtrack counts the tentative ones, so the caller
            // can read them again as the start of the next expression.
            string result = string.Join("", tokens.ToArray(), 0, committedCount);
            backtrack = tokens.Count - committedCount;
            overhang = committedOverhang;
            // Resetting here lets one builder read every expression of a line, one after another.
            RetryExpression();
            return result;
        }

        /// <summary>
        /// The current token is fed only on the first call; later calls feed only the look-ahead
        /// token, so each token is read once. A null next classification means the line has ended
        /// and whatever is committed gets returned.
        /// </summary>
        public string ParseExpression(string token, string classification, string nextToken, string nextClassification, out int backtrack, out int overhang)
        {
            if (isFirst)
            {
                Feed(token, classification, out backtrack, out overhang);
                isFirst = false;
            }
            if (nextClassification == null) return Finish("", out backtrack, out overhang);
            // When nothing is committed yet and the token ends in a joining operator followed by
            // an identifier, an empty result is returned without a state change, so the expression
            // can start at the next identifier.
            if (committedCount == 0 && state == State.identifier) if (token.EndsWith(zzcfz.zz1af4zz("Jw..")) || token.EndsWith(zzcfz.zz1af4zz("Jjc."))) if (nextClassification == zzcfz.zz1af4zz("Yl1eZ2 1i X2J eaw..")) { backtrack = 0; overhang = 0; return ""; }
            return Feed(nextToken, nextClassification, out backtrack, out overhang);
        }

        private string Feed(string token, string classification, out int backtrack, out int overhang)
        {
            string result = "";
            backtrack = 0;
            overhang = 0;
            TokenKind kind = Classify(classification);
            // If no branch moves the state and nothing is consumed, the token cannot extend the
            // expression, and line 182 ends it.
            State origState = state;
            bool consumed = false;
            switch (state)
            {

                case State.identifier:
                    if (kind == TokenKind.identifier)
                    {
                        Push(token);
                        // Every identifier closes a valid expression, so the builder commits here
                        // and can fall back to this point later.
                        Commit(token);
                        state = State.op;
                    }
                    break;

                case State.op:
                    if (kind == TokenKind.op && token == zzcfz.zz1af4zz("Jg..")) { Push(token); state = State.greater; }
                    else if (kind == TokenKind.op && token == zzcfz.zz1af4zz("Mw..")) { Push(token); state = State.colon; }
                    else
                    {
                        if (kind == TokenKind.op) if (token == zzcfz.zz1af4zz("Jjc.") || token == zzcfz.zz1af4zz("MzM.") || token == zzcfz.zz1af4zz("Jw..")) { Push(token); state = State.identifier; break; }
                        // Only the fixed prefix is pushed while the raw token is committed, so the
                        // unused tail becomes the overhang.
                        if (kind == TokenKind.op && token.StartsWith(zzcfz.zz1af4zz("ISI."))) { Push(zzcfz.zz1af4zz("I SI.")); Commit(token); state = State.anything; }
                        else if (kind == TokenKind.op && token == zzcfz.zz1af4zz("VA..")) { Push(token); state = State.close_bracket; }
                    }
                    break;

                case State.greater:
                    if (kind == TokenKind.op && token == zzcfz.zz1af4zz("N w..")) { Push(token); state = State.identifier; }
                    break;

                case State.colon:
                    if (kind == TokenKind.op && token == zzcfz.zz1af4zz("Mw..")) { Push(zzcfz.zz1af4zz("Mw..")); state = State.identifier; }
                    break;

                case State.close_bracket:
                    switch (kind)
                    {

                        case TokenKind.identifier:
                        case TokenKind.number:
                            Push(token);
                            // Index contents do not change the state, so consumed stops line 182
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
                                if (kind == TokenKind.op && token.StartsWith(zzcfz.zz1af4zz("Vg..")))
                                {
                                    // A closing token that also holds a joining operator is split:
                                    // the closing part is committed and the operator is pushed,
                                    // leaving the expression open for the next identifier.
                                    Push(zzcfz.zz1af4zz("Vg..")); Commit(token);
                                    if (token == zzcfz.zz1af4zz("Vic.")) { Push(zzcfz.zz1af4zz("Jw..")); state = State.identifier; }
                                    else if (token == zzcfz.zz1af4zz("ViY3")) { Push(zzcfz.zz1af4zz("J jc.")); state = State.identifier; }
                                    else state = State.op;
                                }
                            }
                            break;
                    }
                    break;
            }
            if (state == origState && !consumed) result = Finish(token, out backtrack, out overhang);
            return result;
        }

        /// <summary>
        /// Characters allowed inside an index besides identifiers and numbers.
        /// </summary>
        private static bool IsIndexToken(string token)
        {
            return (
                token == zzcfz.zz1af4zz("JA..") ||
                token == zzcfz.zz1af4zz("J g..") ||
                token == zzcfz.zz1af4zz("Iw..") ||
                token == zzcfz.zz1af4zz("KA..") ||
                token == zzcfz.zz1af4zz("Hg..") ||
                token == zzcfz.zz1af4zz("JCQ.") ||
                token == zzcfz.zz1af4zz("JiY.") ||
                token == zzcfz.zz1af4zz("IyM.") ||
                token == zzcfz.zz1af4zz("Jw..") ||
                token == zzcfz.zz1af4zz("Jjc."));
        }
    }
}
