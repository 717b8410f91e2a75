/*
 * Tests the path from a line of source text to the value shown for it. Expressions feeds
 * ScopeParser's tokens through ExpressionParser to find each expression and the column for its
 * tag. The CodeScopeMap tests check which line range a line's scope covers. The rest drive
 * ObjectEvaluator.DeriveValue against a fixed tree of variables under stored formats and
 * accessors. Settings is static and shared, so every test that changes it saves it first and
 * restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using IxreLix.Host;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Text;
using Xunit;

namespace IxreLix.Tests
{
    public class ValueTests
    {
        /// <summary>
        /// The expressions ExpressionParser finds in one line, read token by token from ScopeParser
        /// as ValueTagger's GetTags does, each with the column where its value tag goes.
        /// </summary>
        static List<string> Expressions(string line)
        {
            var scope = new ScopeParser(new TextSnapshot(line).GetLineFromLineNumber(0), new Classifier(), Licensing.Decode("PCg8JCQ."));
            var parser = new ExpressionParser();
            var found = new List<string>();
            // Every token index is tried in turn. When an expression is found, n is moved, so the
            // loop resumes from the token the expression ends on rather than from the one after
            // the lookahead.
            for (int n = 0; n < scope.Count; n++)
            {
                SnapshotPoint start, end;
                string token, className, nextToken, nextClassName;
                int backtrack, overhang;
                scope.GetTokenParseInfo(n, out start, out end, out token, out className, out nextToken, out nextClassName);
                string expression = parser.ParseExpression(token, className, nextToken, nextClassName, out backtrack, out overhang);
                if (expression == "")
                    continue;
                // ParseExpression may have read tokens past the expression's end. Stepping n back
                // by backtrack and reading that token again makes end mark where the expression
                // stops.
                n -= backtrack;
                scope.GetTokenParseInfo(n, out start, out end, out token, out className, out nextToken, out nextClassName);
                // The tag column is a 0-based offset just past the expression. In "total =
                // sum.Compute();" the closing parenthesis occupies offset 20, so the token ends at
                // 21.
                found.Add(expression + "@" + (end.Position - overhang));
            }
            return found;
        }

        [Fact]
        public void ExpressionsOfACSharpLineEndWhereTheirValueGoes()
        {
            // Offsets are 0-based: "var n" ends at 5, "list.Count" spans 8 to 17 and ends at 18,
            // and "obj.Name.Length" spans 21 to 35 and ends at 36.
            Assert.Equal(new[] { "n@5", "list.Count@18", "obj.Name.Length@36" }, Expressions("var n = list.Count + obj.Name.Length;"));
            // A call without arguments stays whole; its tag goes after the parentheses, not the semicolon.
            Assert.Equal(new[] { "total@5", "sum.Compute()@21" }, Expressions("total = sum.Compute();"));
            // A call with arguments falls back to its object, a bare call to nothing.
            Assert.Equal(new[] { "w@1", "m@5" }, Expressions("w = m.Get(3).z; f();"));
            // The dot read ahead of a parenthesis is given back: the tag goes after "a.b".
            Assert.Equal(new[] { "x@1", "a.b@7", "c@10" }, Expressions("x = a.b.(c);"));
        }

        [Fact]
        public void ExpressionsOfACppLineFollowPointersIndexesAndScopes()
        {
            // "p->x" covers offsets 0 to 3, so its tag goes at 4; the indexed pointer and the
            // scoped name likewise end just past their last character.
            Assert.Equal(new[] { "p->x@4", "arr[i]->y@16", "ns::Type::member@35" }, Expressions("p->x = arr[i]->y + ns::Type::member;"));
        }

        [Fact]
        public void ScopeOfALineInCIsItsTopLevelFunctionAfterTheUsersSubstitutions()
        {
            var saved = Settings.Substitutions;
            // Mapping BEGIN to "{" is what lets main's body open. The "{" inside the comment and
            // the "}" inside the string literal must not count as braces.
            Settings.Substitutions = new List<List<string>> { new List<string> { "BEGIN", "{" } };
            try
            {
                var map = new CodeScopeMap(Licensing.Decode("PCg8JCQ."), string.Join("\n",
                    "#include <stdio.h>",
                    "",
                    "static int twice(int x)",
                    "{",
                    "    return 2 * x;",
                    "}",
                    "",
                    "/* the entry point { */",
                    "int main(void)",
                    "BEGIN",
                    "    printf(\"}\");",
                    "    return twice(3);",
                    "}"), "main.c");
                LineRange first = map.GetTopLevelClassDef(5, 13), last = map.GetTopLevelClassDef(12, 13);
                Assert.Equal(new[] { 3, 8, 9, -1 }, new[] { first.Start, first.End, last.Start, last.End });
            }
            finally
            {
                Settings.Substitutions = saved;
            }
        }

        [Fact]
        public void ScopeOfALineInCSharpIsItsClassInsideTheNamespace()
        {
            // The verbatim string @"C:\" ends in a backslash before its closing quote, which must
            // not be read as an escape that keeps the string open.
            var map = new CodeScopeMap(Licensing.Decode("PExhWmtp"), string.Join("\n",
                "using System;",
                "",
                "namespace Shapes",
                "{",
                "    [Serializable]",
                "    class Point",
                "    {",
                "        public int X;",
                "        string Path = @\"C:\\\";",
                "    }",
                "",
                "    class Circle",
                "    {",
                "        double R => 1.0;",
                "    }",
                "}"), "Shapes.cs");
            LineRange first = map.GetTopLevelClassDef(8, 16), last = map.GetTopLevelClassDef(14, 16);
            Assert.Equal(new[] { 5, 11, 12, -1 }, new[] { first.Start, first.End, last.Start, last.End });
        }

        [Fact]
        public void ScopeIsTheFortyLinesAroundWhenTheParserFindsNoBlock()
        {
            var map = new CodeScopeMap(Licensing.Decode("PCg8JCQ."), "int a;\nint b;\n", "globals.c");
            LineRange middle = map.GetTopLevelClassDef(50, 200), near = map.GetTopLevelClassDef(5, 30);
            Assert.Equal(new[] { 10, 90, 1, 30 }, new[] { middle.Start, middle.End, near.Start, near.End });
        }

        /// <summary>
        /// A placeholder of a format or accessor, built from the delimiters the code itself wraps an
        /// accessor in (Settings.UpgradeAccessor).
        /// </summary>
        static string Placeholder(string expression)
        {
            return Licensing.Decode("dA..") + expression + Licensing.Decode("dg..");
        }

        /// <summary>
        /// Each Variable is a name, a type, the value as shown and its children, so a placeholder
        /// resolves against the members of the evaluated object. The pointer at has a child *at
        /// holding 7.
        /// </summary>
        static readonly IDebugExpressionContext2 context = new ExpressionContext(new List<Variable>
        {
            new Variable("p", "Point", "{...}", new Variable("x", "int", "3"), new Variable("y", "int", "4")),
            new Variable("line", "struct Line", "{...}", new Variable("a", "Point", "{...}", new Variable("x", "int", "1"), new Variable("y", "int", "2")),
                new Variable("hidden", "Secret", "{...}")),
            new Variable("c", "Circle", "{...}", new Variable("r", "double", "2.718281828"), new Variable("at", "int *", "0x0012ff00", new Variable("*at", "int", "7"))),
        });

        /// <summary>
        /// Runs the body with the given formats and accessors stored, as the options dialog stores
        /// them, and restores the settings after it.
        /// </summary>
        static void WithRules(List<List<string>> formats, List<List<string>> accessors, Action body) => Ui.Run(() =>
        {
            // The six settings this helper or its bodies can change are captured together so the
            // finally block can put back each one.
            var saved = Tuple.Create(Settings.Formats, Settings.Accessors, Settings.Done086Upgrade, Settings.Done095Upgrade, Settings.LimitDecimals, Settings.LimitDecimalsTo);
            try
            {
                Settings.Done086Upgrade = true;
                Settings.SetFormats(formats);
                // Accessors from before the upgrade are wrapped into a placeholder.
                Settings.Done095Upgrade = false;
                Settings.SetAccessors(accessors);
                body();
            }
            finally
            {
                Settings.SetFormats(saved.Item1);
                Settings.SetAccessors(saved.Item2);
                Settings.Done086Upgrade = saved.Item3;
                Settings.Done095Upgrade = saved.Item4;
                Settings.LimitDecimals = saved.Item5;
                Settings.LimitDecimalsTo = saved.Item6;
            }
        });

        static ObjectEvaluator.RuleResult Derive(string objectExpression, string type, string accessor, out string value, out string fullValue)
        {
            // Seeding both outputs with "before" lets a test see whether DeriveValue wrote them;
            // when no rule is found, value is expected to stay "before".
            value = "before";
            fullValue = "before";
            return ObjectEvaluator.DeriveValue(objectExpression, type, accessor, context, ref value, true, ref fullValue);
        }

        [Fact]
        public void StoredFormatRendersTheObjectsMembersAndTheirOwnFormats() => WithRules(new List<List<string>>
        {
            new List<string> { "Point", Placeholder("x") + "," + Placeholder("y"), "x " + Placeholder("x") },
            new List<string> { "Line", Placeholder("a") + Placeholder("hidden") },
            new List<string> { "Secret" },
        }, new List<List<string>>(), () =>
        {
            string value, fullValue;
            // The Point format fills x and y from p's children 3 and 4, and its third entry is the
            // full format "x 3".
            Assert.Equal(ObjectEvaluator.RuleResult.RuleFound, Derive("p", "Point", "", out value, out fullValue));
            Assert.True(value == "3,4" && fullValue == "x 3", "the short and the full format");
            // A member with a format of its own is rendered with it, one with a blank format is
            // left out, and the full value is the value when the type has no full format.
            Assert.Equal(ObjectEvaluator.RuleResult.RuleFound, Derive("line", "struct Line", "", out value, out fullValue));
            // The type "struct Line" is expected to match the rule stored as "Line". Member a is a
            // Point, so it is rendered with Point's format as "1,2", and hidden, whose type has a
            // blank format, adds nothing.
            Assert.True(value == "1,2" && fullValue == "1,2", "the nested formats");
            // A type stored with no format at all yields BlankRuleFound rather than RuleNotFound.
            Assert.Equal(ObjectEvaluator.RuleResult.BlankRuleFound, Derive("line.hidden", "Secret", "", out value, out fullValue));
            // Circle has no format among these rules, so nothing is derived.
            Assert.Equal(ObjectEvaluator.RuleResult.RuleNotFound, Derive("c", "Circle", "", out value, out fullValue));
            Assert.Equal("before", value);
        });

        [Fact]
        public void AccessorIsEvaluatedOnTheObject() => WithRules(new List<List<string>>(), new List<List<string>>
        {
            new List<string> { "Point", "GetY", "y" },
        }, () =>
        {
            string value, fullValue;
            // The stored accessor for Point under GetY evaluates y on p, giving 4 for both the
            // short and the full value.
            Assert.Equal(ObjectEvaluator.RuleResult.RuleFound, Derive("p", "Point", "GetY", out value, out fullValue));
            Assert.Equal(new[] { "4", "4" }, new[] { value, fullValue });
            // Only the accessor name stored for the type matches, so GetX finds no rule.
            Assert.Equal(ObjectEvaluator.RuleResult.RuleNotFound, Derive("p", "Point", "GetX", out value, out fullValue));
        });

        [Fact]
        public void FormatLimitsDecimalsAsSetAndShowsWhatAPointerPointsTo() => WithRules(new List<List<string>>
        {
            new List<string> { "Circle", Placeholder("r") + " " + Placeholder("at") },
        }, new List<List<string>>(), () =>
        {
            string value, fullValue;
            // With two decimals, r's 2.718281828 is expected to show as 2.72, a rounded and not a
            // truncated value. The pointer at shows 7, the value of its *at child, not its
            // address.
            Settings.LimitDecimals = true;
            Settings.LimitDecimalsTo = 2;
            Derive("c", "Circle", "", out value, out fullValue);
            Assert.True(value == "2.72 7", "decimals limited");
            Settings.LimitDecimals = false;
            // With the limit off, r keeps every digit of the value as the variable holds it.
            Derive("c", "Circle", "", out value, out fullValue);
            Assert.True(value == "2.718281828 7", "decimals as the debugger shows them");
        });
    }
}
