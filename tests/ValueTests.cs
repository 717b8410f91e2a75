using System.Collections.Generic;
using IxreLix.Host;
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
            for (int n = 0; n < scope.Count; n++)
            {
                SnapshotPoint start, end;
                string token, className, nextToken, nextClassName;
                int backtrack, overhang;
                scope.GetTokenParseInfo(n, out start, out end, out token, out className, out nextToken, out nextClassName);
                string expression = parser.ParseExpression(token, className, nextToken, nextClassName, out backtrack, out overhang);
                if (expression == "")
                    continue;
                n -= backtrack;
                scope.GetTokenParseInfo(n, out start, out end, out token, out className, out nextToken, out nextClassName);
                found.Add(expression + "@" + (end.Position - overhang));
            }
            return found;
        }

        [Fact]
        public void ExpressionsOfACSharpLineEndWhereTheirValueGoes()
        {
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
            Assert.Equal(new[] { "p->x@4", "arr[i]->y@16", "ns::Type::member@35" }, Expressions("p->x = arr[i]->y + ns::Type::member;"));
        }

        [Fact]
        public void ScopeOfALineInCIsItsTopLevelFunctionAfterTheUsersSubstitutions()
        {
            var saved = Settings.Substitutions;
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
    }
}
