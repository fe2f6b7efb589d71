/*
 * Exercises two rule engines, ExcelReading.ValidationEngine and
 * ElviNor.FrameworkLib.ValidationEngine, against rule files written by RuleFile.Write. It also
 * tests RPNParser, which turns arithmetic text into postfix form and evaluates it. Shipment and
 * Order are the typed objects the engines fill: a test sets inputs, Run looks for a matching rule
 * and copies its outputs, and the assertions read them back. The static IsRuleMatched of the
 * FrameworkLib engine reports whether the last run matched. The last test covers the exceptions
 * that broken files and bad values raise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ElviNor.FrameworkLib;
using ExcelReading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rules here compare only Region and set the other properties, which span string, boolean,
    /// double, int and DateTime conversions. Direction(false) marks that input and Direction(true)
    /// the outputs.
    /// </summary>
    public class Shipment : ExcelReading.ValidationAttributes<Shipment>
    {
        [Direction(false)] public string Region { get; set; }
        [Direction(true)] public string Carrier { get; set; }
        [Direction(true)] public bool Express { get; set; }
        [Direction(true)] public double Rate { get; set; }
        [Direction(true)] public int Days { get; set; }
        [Direction(true)] public DateTime Cutoff { get; set; }
    }

    /// <summary>
    /// Quantity and Customer are the inputs the rules compare, Sizes is a list input, and Tags a
    /// list output.
    /// </summary>
    public class Order : ElviNor.FrameworkLib.ValidationAttributes<Order>
    {
        [Direction(false)] public string Quantity { get; set; }
        [Direction(false)] public string Customer { get; set; }
        [Direction(true)] public string Total { get; set; }
        [Direction(true)] public bool Approved { get; set; }
        [Direction(false)] public List<object> Sizes { get; set; }
        [Direction(true)] public List<object> Tags { get; set; }
        [Direction(true)] public int Units { get; set; }
    }

    public class FrameworkLibTests
    {
        /// <summary>
        /// One temp folder serves all tests of the class; each test writes its rules under its own
        /// file name.
        /// </summary>
        static readonly string Dir = RuleFile.TempDir();

        [Fact]
        public void FirstMatchingRuleCopiesOutputs()
        {
            // Rules 2 and 3 both match Region South. The expected Fast shows that the first
            // matching rule wins and the later one is not applied.
            string file = RuleFile.Write(Dir, "ship",
                new[] { "Region=North:string:Input", "Carrier=Wrong:string:Output" },
                new[] { "Region=South:string:Input", "Carrier=Fast:string:Output", "Express=True:boolean:Output", "Rate=2.5:double:Output", "Days=3:int:Output", "Cutoff=2026-12-24:datetime:Output" },
                new[] { "Region=South:string:Input", "Carrier=Late:string:Output" });

            Shipment s = ExcelReading.ValidationEngine<Shipment>.Run(file, new Shipment { Region = "South" });
            Assert.Equal("Fast", s.Carrier);
            Assert.True(s.Express);
            Assert.Equal(2.5, s.Rate);
            Assert.Equal(3, s.Days);
            Assert.Equal(new DateTime(2026, 12, 24), s.Cutoff);

            // East matches no rule, so the object comes back with its own Carrier, and Express
            // stays at its default false.
            Shipment none = ExcelReading.ValidationEngine<Shipment>.Run(file, new Shipment { Region = "East", Carrier = "Own" });
            Assert.Equal("Own", none.Carrier);
            Assert.False(none.Express);
        }

        [Fact]
        public void ARuleLeavingOutAnInputComparesItAsUnset()
        {
            string file = RuleFile.Write(Dir, "unset",
                new[] { "Region=North:string:Input", "Carrier=Fast:string:Output" },
                new[] { "Carrier=Any:string:Output" },
                new[] { "Region=South:string:Input", "Carrier=Slow:string:Output" });
            // A new Shipment has Region null. Rule 1 needs North, while rule 2 names no Region and
            // matches, giving Any.
            Assert.Equal("Any", ExcelReading.ValidationEngine<Shipment>.Run(file, new Shipment()).Carrier);
            // Region East does not match rule 2 even though that rule leaves Region out, so this
            // engine compares an omitted input as unset rather than as a wildcard.
            Assert.Equal("Own", ExcelReading.ValidationEngine<Shipment>.Run(file, new Shipment { Region = "East", Carrier = "Own" }).Carrier);

            // The wrapper compares the objects it wraps.
            Assert.True(new ExcelReading.ValidationAttributes<Shipment>(new Shipment { Region = "South" })
                .Equals(new ExcelReading.ValidationAttributes<Shipment>(new Shipment { Region = "South", Carrier = "Fast" })));
            // Equality ignores the Carrier difference above but not a Region difference: South
            // against North is unequal.
            Assert.False(new ExcelReading.ValidationAttributes<Shipment>(new Shipment { Region = "South" })
                .Equals(new ExcelReading.ValidationAttributes<Shipment>(new Shipment { Region = "North" })));
        }

        [Fact]
        public void EqualsAmpersandListsAndDerivedNumbersWithoutDerivedAttribute()
        {
            // Quantity "= 7" matches the value 7. "Smith & Sons" matches as literal text on
            // Customer, even though " & " forms a range on Quantity in later tests.
            string file = RuleFile.Write(Dir, "forms",
                new[] { "Quantity== 7:string:Input", "Total=seven:string:Output" },
                new[] { "Customer=Smith & Sons:string:Input", "Total=smith:string:Output" },
                new[] { "Customer=Dan:string:Input", "A=4:string:Input", "Units=#A#*2:int:Output:derived" },
                new[] { "Sizes=2.5:List<Object>:Input", "Tags=red:List<Object>:Output", "Total=sized:string:Output" });
            // Removing every derived="false" leaves the attribute only on derived outputs, so the
            // engine must read a missing attribute as not derived.
            File.WriteAllText(file, File.ReadAllText(file).Replace(" derived=\"false\"", ""));

            Func<Order, Order> run = order => ElviNor.FrameworkLib.ValidationEngine<Order>.Run(file, order);
            Assert.Equal("seven", run(new Order { Quantity = "7" }).Total);
            Assert.Equal("smith", run(new Order { Customer = "Smith & Sons" }).Total);
            // Rule 3 matches Dan. Its extra element A=4 feeds the derived Units #A#*2 = 4*2 = 8,
            // though Order has no property A.
            Assert.Equal(8, run(new Order { Customer = "Dan" }).Units);
            // The list input 2.5 matches because 2.5 is among the Sizes 3.0 and 2.5. The output
            // Tags becomes a one-item list holding "red".
            Order sized = run(new Order { Sizes = new List<object> { 3.0, 2.5 } });
            Assert.Equal("sized", sized.Total);
            Assert.Equal(new List<object> { "red" }, sized.Tags);
        }

        [Fact]
        public void LimitsMatchAndDerivedOutputIsComputed()
        {
            // Rules are tried in order. A rule that leaves Customer out still matches any Customer
            // in this engine, as the tiny result for ACME shows.
            string file = RuleFile.Write(Dir, "order",
                new[] { "Quantity=>= 100:string:Input", "Customer=ACME:string:Input", "Total=big:string:Output" },
                new[] { "Quantity=<= 2:string:Input", "Total=tiny:string:Output" },
                new[] { "Quantity=! 7:string:Input", "Customer=Bob:string:Input", "Total=not seven:string:Output" },
                new[] { "Quantity=10 & 20:string:Input", "Total=between:string:Output" },
                new[] { "Quantity=> 20:string:Input", "Customer=Eve:string:Input", "A=2:string:Input", "B=3:string:Input", "Total=#A#*#B#+1:string:Output:derived" },
                new[] { "Quantity=< 10:string:Input", "Total=small:string:Output" });

            Func<string, string, Order> run = (q, c) =>
                ElviNor.FrameworkLib.ValidationEngine<Order>.Run(file, new Order { Quantity = q, Customer = c });

            // 150 is >= 100 and the customer is ACME, so rule 1 matches.
            Assert.Equal("big", run("150", "ACME").Total);
            Assert.True(ElviNor.FrameworkLib.ValidationEngine<Order>.IsRuleMatched);
            // 2 fails rule 1, and "<= 2" includes its bound.
            Assert.Equal("tiny", run("2", "ACME").Total);
            // 8 is neither >= 100 nor <= 2, while "! 7" accepts it and Bob matches.
            Assert.Equal("not seven", run("8", "Bob").Total);
            // 50 fails rules 1 to 4, because Eve is not Bob and 50 lies outside 10 & 20. It passes
            // "> 20" with Eve, and the derived Total is A*B+1 = 2*3+1 = 7, stored as text.
            Assert.Equal("7", run("50", "Eve").Total);
            // 7 fails every rule before the last, including "! 7", and "< 10" gives small.
            Assert.Equal("small", run("7", "Eve").Total);
        }

        [Fact]
        public void RangeExcludesEndsAndNoMatchLeavesObject()
        {
            string file = RuleFile.Write(Dir, "range",
                new[] { "Quantity=10 & 20:string:Input", "Total=mid:string:Output", "Approved=True:boolean:Output" });

            Order inside = ElviNor.FrameworkLib.ValidationEngine<Order>.Run(file, new Order { Quantity = "11" });
            Assert.Equal("mid", inside.Total);
            Assert.True(inside.Approved);

            // 20 is the upper end of "10 & 20" and does not match, so Total stays kept and
            // Approved stays false.
            Order edge = ElviNor.FrameworkLib.ValidationEngine<Order>.Run(file, new Order { Quantity = "20", Total = "kept" });
            Assert.False(ElviNor.FrameworkLib.ValidationEngine<Order>.IsRuleMatched);
            Assert.Equal("kept", edge.Total);
            Assert.False(edge.Approved);
        }

        [Fact]
        public void RPNParser_HonoursPrecedenceAndParentheses()
        {
            RPNParser parser = new RPNParser();
            // With * and % binding tighter than + and -, 2+3*4-10%4 = 2+12-2 = 12.
            ArrayList tokens = parser.GetPostFixNotation("2+3*4-10%4", typeof(long), false);
            Assert.Equal(12L, parser.EvaluateRPN(tokens, typeof(long), null));
            Assert.Equal(3L, parser.EvaluateRPN(parser.GetPostFixNotation("(10-4)/2", typeof(long), false), typeof(long), null));
            Assert.Equal(-4L, parser.EvaluateRPN(parser.GetPostFixNotation("2-(3+(1*3))", typeof(long), false), typeof(long), null));
            // Division of long values truncates, so 7/2 gives 3.
            Assert.Equal(3L, parser.EvaluateRPN(parser.GetPostFixNotation("7/2", typeof(long), false), typeof(long), null));
        }

        [Theory]
        [InlineData("2*")]
        [InlineData("(2+3")]
        [InlineData("2+3)")]
        [InlineData("2 3")]
        [InlineData("#A#+1")]
        [InlineData("x+1")]
        public void RPNParser_RejectsMalformedExpression(string expr)
        {
            // Each case throws while the postfix form is built. The cases are a missing operand,
            // unbalanced parentheses, two operands with no operator, an unreplaced #A# placeholder
            // and an unknown name x.
            Assert.Throws<FormatException>(() => new RPNParser().GetPostFixNotation(expr, typeof(long), false));
        }

        [Fact]
        public void Engines_FailOnBrokenRuleFiles()
        {
            // A derived output that names an element the rule lacks cannot be computed.
            string unresolved = RuleFile.Write(Dir, "unresolved",
                new[] { "Quantity=> 1:string:Input", "Total=#Price#*2:string:Output:derived" });
            // The expression names Price, which this rule lacks, and the run throws
            // FormatException as the parser does for #A#+1.
            Assert.Throws<FormatException>(() => ElviNor.FrameworkLib.ValidationEngine<Order>.Run(unresolved, new Order { Quantity = "5" }));

            // A key repeated within one rule.
            string repeated = RuleFile.Write(Dir, "repeated",
                new[] { "Region=South:string:Input", "Region=North:string:Input" });
            // Two Region elements in one rule make Run throw ArgumentException instead of using
            // either.
            Assert.Throws<ArgumentException>(() => ExcelReading.ValidationEngine<Shipment>.Run(repeated, new Shipment { Region = "South" }));

            // A value that its datatype cannot hold.
            string badBool = RuleFile.Write(Dir, "badbool",
                new[] { "Region=South:string:Input", "Express=yes:boolean:Output" });
            // "yes" does not convert to a boolean in this engine and raises FormatException.
            Assert.Throws<FormatException>(() => ExcelReading.ValidationEngine<Shipment>.Run(badBool, new Shipment { Region = "South" }));

            // A limit that is not a number.
            string badLimit = RuleFile.Write(Dir, "badlimit", new[] { "Quantity=>= many:string:Input" });
            // The bound after ">=" must be a number, and "many" raises FormatException.
            Assert.Throws<FormatException>(() => ElviNor.FrameworkLib.ValidationEngine<Order>.Run(badLimit, new Order { Quantity = "5" }));

            // A missing file surfaces as FileNotFoundException and a truncated document as
            // XmlException, and the engines catch neither.
            Assert.Throws<FileNotFoundException>(() => ElviNor.FrameworkLib.ValidationEngine<Order>.Run(Path.Combine(Dir, "missing.belnebex"), new Order()));
            File.WriteAllText(Path.Combine(Dir, "broken.belnebex"), "<Types><RuleSetClass>");
            Assert.Throws<XmlException>(() => ExcelReading.ValidationEngine<Shipment>.Run(Path.Combine(Dir, "broken.belnebex"), new Shipment()));
        }
    }
}
