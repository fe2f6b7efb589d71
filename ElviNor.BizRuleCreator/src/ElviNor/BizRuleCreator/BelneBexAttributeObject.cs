namespace ElviNor.BizRuleCreator
{
    /// <summary>
    /// One edited value of a rule: the rule, the key of its data element, and the value before and
    /// after the edit.
    /// </summary>
    public class BelneBexAttributeObject
    {
        public string RuleID { get; set; }
        public string KeyField { get; set; }
        public string KeyFieldOldValue { get; set; }
        public string KeyFieldNewValue { get; set; }
    }
}
