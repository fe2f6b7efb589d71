/*
 * Builds an Issue with two input values and runs it through the ExcelReading engine, then builds a
 * ScoredIssue with the same inputs and runs it through the FrameworkLib engine, printing the
 * outputs each time. The rule file comes from the first argument, or Param1.belnebex when there is
 * none.
 */
using System;
using ExcelReading;

namespace RuleDemo
{
    /// <summary>
    /// Runs Param1.belnebex through both engines of BelneBexFrameworkLib.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string ruleFile = args.Length > 0 ? args[0] : "Param1.belnebex";

            Issue issue = new Issue { ActivityIndex = "Activity Index 1", SourceSystem = "RET1" };
            // Run hands back the same object. IsRequired and Count change only when a rule's
            // ActivityIndex and SourceSystem both equal these values; otherwise they stay at false
            // and 0.
            issue = ExcelReading.ValidationEngine<Issue>.Run(ruleFile, issue);
            Console.WriteLine("ExcelReading engine: IsRequired {0}, Count {1}", issue.IsRequired, issue.Count);

            ScoredIssue scored = new ScoredIssue { ActivityIndex = "Activity Index 1", SourceSystem = "RET1" };
            scored = ElviNor.FrameworkLib.ValidationEngine<ScoredIssue>.Run(ruleFile, scored);
            // IsRuleMatched is a static member, so it is read from the closed type and not from
            // scored.
            Console.WriteLine("FrameworkLib engine: matched {0}, IsRequired {1}, Count {2}, Score {3}",
                ElviNor.FrameworkLib.ValidationEngine<ScoredIssue>.IsRuleMatched, scored.IsRequired, scored.Count, scored.Score);
        }
    }

    /// <summary>
    /// Issue passes itself as T, so the cast to T in the base Equals succeeds. That Equals compares
    /// only the properties whose Direction attribute has Output false.
    /// </summary>
    public class Issue : ExcelReading.ValidationAttributes<Issue>
    {
        [Direction(false)] public string ActivityIndex { get; set; }
        [Direction(false)] public string SourceSystem { get; set; }
        [Direction(true)] public bool IsRequired { get; set; }
        [Direction(true)] public double Count { get; set; }
    }

    public class ScoredIssue : ElviNor.FrameworkLib.ValidationAttributes<ScoredIssue>
    {
        [Direction(false)] public string ActivityIndex { get; set; }
        [Direction(false)] public string SourceSystem { get; set; }
        [Direction(true)] public bool IsRequired { get; set; }
        [Direction(true)] public double Count { get; set; }
        [Direction(true)] public string Score { get; set; }
    }
}
