/*
 * Declares the building blocks of expression evaluation: an operand wraps a boxed value, an
 * operator combines a left and a right operand into a new operand, and three interfaces group the
 * logical, arithmetic and comparison operations an operand can apply with a right-hand operand.
 */
using System;

namespace ElviNor.FrameworkLib
{
    /// <summary>
    /// A value taking part in an expression.
    /// </summary>
    public interface IOperand
    {
        object Value { get; }
    }

    public interface IOperator
    {
        IOperand Eval(IOperand lhs, IOperand rhs);
    }

    public interface ILogicalOperations
    {
        IOperand OR(IOperand rhs);
        IOperand AND(IOperand rhs);
    }

    public interface IArithmeticOperations
    {
        IOperand Plus(IOperand rhs);
        IOperand Minus(IOperand rhs);
        IOperand Multiply(IOperand rhs);
        IOperand Divide(IOperand rhs);
        IOperand Modulo(IOperand rhs);
    }

    public interface IComparisonOperations
    {
        IOperand EqualTo(IOperand rhs);
        IOperand NotEqualTo(IOperand rhs);
        IOperand LessThan(IOperand rhs);
        IOperand LessThanOrEqualTo(IOperand rhs);
        IOperand GreaterThan(IOperand rhs);
        IOperand GreaterThanOrEqualTo(IOperand rhs);
    }

    public enum TokenType
    {
        TT_OPERATOR,
        TT_OPERAND
    }

    /// <summary>
    /// Each member is a separate bit, so categories combine with bitwise OR: ET_ARITHMETIC |
    /// ET_LOGICAL is 0x5.
    /// </summary>
    [Flags]
    public enum ExpressionType
    {
        ET_ARITHMETIC = 0x1,
        ET_COMPARISON = 0x2,
        ET_LOGICAL = 0x4
    }
}
