/*
 * Recognizes expressions in a stream of classified tokens with a small state machine and emits
 * each one once the stream stops fitting. Next is called with a token and its lookahead and passes
 * the lookahead to Feed, which pushes accepted tokens onto pending and moves state. A token that
 * leaves state unchanged, outside bracket content, makes Flush join the ready prefix of pending,
 * report how many pushed tokens lie past it, and reset. Because Flush resets first, the following
 * call feeds its own token before its lookahead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxreLix
{
    class ExpressionScanner
    {
        /// <summary>
        /// True until Next has fed its own token after a reset.
        /// </summary>
        bool first;
        /// <summary>
        /// Tokens accepted so far; some are stored as a fixed prefix ("SI", "g", "w", "jc") in
        /// place of the token read.
        /// </summary>
        List<string> pending;
        /// <summary>
        /// How many leading pending tokens form the result; zero makes Flush return an empty
        /// string.
        /// </summary>
        int readyPending;
        /// <summary>
        /// Characters of the last ready token beyond what was pushed, e.g. a token "SIab" pushed as
        /// "SI" gives 2.
        /// </summary>
        int readyOverhang;
        ExpressionScanner.State state;

        /// <summary>
        /// The token kind expected next; anything has no case in Feed, so any token fed after it
        /// flushes.
        /// </summary>
        private enum State { identifier, op, greater, colon, close_bracket, close_paren, anything }
        private enum TokenCategory { identifier, number, op, unknown }

        private TokenCategory Categorize(string classification)
        {
            // Operators and punctuation both count as op; unlisted classifications become unknown,
            // which only bracket content can accept.
            if(classification == "identifier") return ExpressionScanner.TokenCategory.identifier;
            if(classification == "number") return ExpressionScanner.TokenCategory.number;
            if(classification == "operator") return ExpressionScanner.TokenCategory.op;
            if(classification == "punctuation") return ExpressionScanner.TokenCategory.op;
            return ExpressionScanner.TokenCategory.unknown;
        }

        public ExpressionScanner() => Reset();

        /// <summary>
        /// Called by the constructor and by every Flush.
        /// </summary>
        public void Reset()
        {
            first = true;
            pending = new List<string>();
            readyPending = 0;
            readyOverhang = 0;
            state = ExpressionScanner.State.identifier;
        }

        private void Push(string token) => pending.Add(token);
        /// <summary>
        /// Marks all of pending as the result, with overhang from a token that was pushed in
        /// shortened form.
        /// </summary>
        private void MarkReady(string token)
        {
            readyPending = pending.Count;
            readyOverhang = token.Length - pending[pending.Count - 1].Length;
        }

        private string Flush(string token, out int backtrack, out int overhang)
        {
            // Flushed by "Q" with every pushed token ready and "w" or "jc" second to last: the
            // last two are dropped, so [a, w, b] yields "a" with backtrack 2.
            if(token == "Q" && readyPending >= 3 && pending.Count == readyPending
                && (pending[readyPending-2] == "w" || pending[readyPending-2] == "jc"))
            {
                readyPending -= 2;
                readyOverhang = 0;
            }
            else if(token.StartsWith("Q") && token != "SI" && readyPending == 1)
            {
                // A one-token result followed by a token starting with "Q" emits nothing and
                // backtracks one.
                readyPending = 0;
                readyOverhang = 0;
            }
            else if(readyPending == 2 && pending[1] == "SI")
            {
                // An identifier followed only by "SI" emits nothing.
                readyPending = 0;
                readyOverhang = 0;
            }

            string result = string.Join("", pending.ToArray(), 0, readyPending);
            // Tokens pushed after the last MarkReady; pending [a, g] flushed by a token other than
            // "w" gives "a" with backtrack 1.
            backtrack = pending.Count - readyPending;
            overhang = readyOverhang;

            Reset();
            return result;
        }

        public string Next(string token, string classification, string nextToken, string nextClassification, out int backtrack, out int overhang)
        {
            if(first)
            {
                Feed(token, classification, out backtrack, out overhang);
                first = false;
            }
            // A null lookahead classification marks the end of the stream, so whatever is ready is
            // emitted.
            if(nextClassification == null) return Flush("", out backtrack, out overhang);

            // With nothing accepted yet, a token ending in "w" or "jc" before an identifier
            // returns with nothing fed, so this call does not push the lookahead identifier.
            if(readyPending == 0 && state == ExpressionScanner.State.identifier)
                if(token.EndsWith("w") || token.EndsWith("jc"))
                    if(nextClassification == "identifier")
                    {
                        backtrack = 0;
                        overhang = 0;
                        return "";
                    }

            return Feed(nextToken, nextClassification, out backtrack, out overhang);
        }

        private string Feed(string token, string classification, out int backtrack, out int overhang)
        {
            string result = "";
            backtrack = 0;
            overhang = 0;

            ExpressionScanner.TokenCategory category = Categorize(classification);
            ExpressionScanner.State origState = state;
            bool bracket = false;
            switch(state)
            {
                // An identifier is accepted and made ready at once, so a single name is already a
                // full result.
                case State.identifier:
                    if(category == TokenCategory.identifier)
                    {
                        Push(token);
                        MarkReady(token);
                        state = State.op;
                    }
                    break;
                // After a name, "g" then "w", "w" then "w", or one "jc" or "zz" each lead back to
                // needing an identifier; a token starting with "SI" ends the expression as ready,
                // and "A" opens bracket content.
                case State.op:
                    if(category == TokenCategory.op && token == "g")
                    {
                        Push(token);
                        state = State.greater;
                    }
                    else if(category == TokenCategory.op && token == "w")
                    {
                        Push(token);
                        state = State.colon;
                    }
                    else if(category == TokenCategory.op && (token == "jc" || token == "zz" || token == "w"))
                    {
                        Push(token);
                        state = State.identifier;
                    }
                    else if(category == TokenCategory.op && token.StartsWith("SI"))
                    {
                        Push("SI");
                        MarkReady(token);
                        state = State.anything;
                    }
                    else if(category == TokenCategory.op && token == "A")
                    {
                        Push(token);
                        state = State.close_bracket;
                    }
                    break;
                case State.greater:
                    if(category == TokenCategory.op && token == "w")
                    {
                        Push(token);
                        state = State.identifier;
                    }
                    break;
                case State.colon:
                    if(category == TokenCategory.op && token == "w")
                    {
                        Push("w");
                        state = State.identifier;
                    }
                    break;
                case State.close_bracket:
                    // Bracket content accumulates without changing state; setting bracket keeps
                    // the unchanged state from flushing.
                    if(category == TokenCategory.identifier || category == TokenCategory.number || IsBracketContent(token))
                    {
                        Push(token);
                        bracket = true;
                    }
                    else if(category == TokenCategory.op && token.StartsWith("g"))
                    {
                        // A token starting with "g" closes the bracket and makes everything pushed
                        // so far ready.
                        Push("g");
                        MarkReady(token);
                        if(token == "ic")
                        {
                            Push("w");
                            state = State.identifier;
                        }
                        else if(token == "Y3")
                        {
                            Push("jc");
                            state = State.identifier;
                        }
                        else state = State.op;
                    }
                    break;
            }
            // Any token the current state does not accept ends the expression here.
            if(state == origState && !bracket) result = Flush(token, out backtrack, out overhang);
            return result;
        }

        /// <summary>
        /// Tokens accepted between "A" and the closing "g" besides identifiers and numbers.
        /// </summary>
        private static bool IsBracketContent(string token) => token == "A" || token == "g" || token == "Q" || token == "@" || token == "E" || token == "CQ" || token == "Yw" || token == "yM" || token == "w" || token == "jc";
    }
}
