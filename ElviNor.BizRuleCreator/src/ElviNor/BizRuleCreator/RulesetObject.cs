namespace ElviNor.BizRuleCreator
{
    /// <summary>
    /// A rule set as the generator dialog writes it: its names and where its file goes.
    /// </summary>
    public class RulesetObject
    {
        public string RulesetName { get; set; }
        public string RulesetDescription { get; set; }
        public string RulesetAttributeClassName { get; set; }
        public string RulesetFileName { get; set; }
        public string RulesetFileOutputDirectory { get; set; }
        public string RulesetFileOutputDirectoryForUpdate { get; set; }
    }
}
