namespace ElviNor.BizRuleCreator
{
    /// <summary>
    /// The base of the package's code generators.
    /// </summary>
    public abstract class BaseCodeGenerator
    {
    }
}
