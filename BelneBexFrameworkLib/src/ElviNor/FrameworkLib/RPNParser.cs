/*
 * Converts an infix expression of numbers, named operands, + - * / % and parentheses into postfix
 * tokens in one left-to-right pass with an operator stack, then evaluates those tokens with an
 * operand stack. GetPostFixNotation returns an ArrayList of Operand and ArithmeticOperator
 * objects, and EvaluateRPN consumes that list. Names get a null placeholder value when parsed and
 * are looked up in a Hashtable only at evaluation, so one parsed list can be evaluated with
 * different values. Operand does all five operations on Int64, and ArithmeticOperator dispatches
 * to them by its symbol.
 */
using System;
using System.Collections;

namespace ElviNor.FrameworkLib
{
    /// <summary>
    /// Turns an infix arithmetic expression such as "(10-4)/2" into reverse polish notation and
    /// evaluates it on 64-bit integers. Operators: + - * / %, with * / % binding tighter than + -,
    /// and parentheses.
    /// </summary>
    public class RPNParser
    {
        /// <summary>
        /// Returns the tokens of strExpr in postfix order: IOperand and IOperator items. A
        /// malformed expression throws a FormatException. Names other than numbers are operands
        /// only when bFormula is true; their values are given to EvaluateRPN.
        /// </summary>
        public ArrayList GetPostFixNotation(string strExpr, Type varType, bool bFormula)
        {
            ArrayList output = new ArrayList();
            Stack operators = new Stack();
            // The parser alternates between expecting an operand and expecting an operator, and
            // each branch accepts a char only in its own state; "3 4" and "-5" therefore reach the
            // final else and throw.
            TokenType expected = TokenType.TT_OPERAND;
            int i = 0;
            while (i < strExpr.Length)
            {
                char c = strExpr[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '(' && expected == TokenType.TT_OPERAND)
                {
                    // '(' is pushed as a plain char, not as an ArithmeticOperator, and the later
                    // checks rely on that type difference; expected stays on operand, so "((1))"
                    // is accepted.
                    operators.Push(c);
                    i++;
                }
                else if (c == ')' && expected == TokenType.TT_OPERATOR)
                {
                    // Moves operators to the output back to the nearest '('; an
                    // ArithmeticOperator's ToString is its symbol, so only the pushed char reads
                    // as "(". In "(10-4)/2" the ')' moves '-' out, and the output becomes 10 4 - 2
                    // /.
                    while (operators.Count > 0 && !"(".Equals(Convert.ToString(operators.Peek())))
                        output.Add(operators.Pop());
                    if (operators.Count == 0)
                        throw new FormatException("Unbalanced ')' in expression: " + strExpr);
                    // The '(' is dropped without output; expected stays on operator, so "(1)2"
                    // fails at the '2'.
                    operators.Pop();
                    i++;
                }
                else if (ArithmeticOperator.IsOperator(c) && expected == TokenType.TT_OPERATOR)
                {
                    ArithmeticOperator op = new ArithmeticOperator(c);
                    // Using >= also pops operators of equal precedence, which makes them
                    // left-associative: "8-3-2" becomes 8 3 - 2 -, which is 3 rather than 7. The
                    // type test stops the loop at a '('.
                    while (operators.Count > 0 && operators.Peek() is ArithmeticOperator
                           && ((ArithmeticOperator)operators.Peek()).Precedence >= op.Precedence)
                        output.Add(operators.Pop());
                    operators.Push(op);
                    expected = TokenType.TT_OPERAND;
                    i++;
                }
                else if (char.IsLetterOrDigit(c) && expected == TokenType.TT_OPERAND)
                {
                    int start = i;
                    // The token continues over letters, digits and '_', but it must start with a
                    // letter or digit, so "x_1" is one token while "_x" throws.
                    while (i < strExpr.Length && (char.IsLetterOrDigit(strExpr[i]) || strExpr[i] == '_'))
                        i++;
                    string token = strExpr.Substring(start, i - start);
                    // Only the first char decides whether the token counts as a number or a name.
                    if (!char.IsDigit(c) && !bFormula)
                        throw new FormatException("Unknown operand '" + token + "' in expression: " + strExpr);
                    // Numbers are converted to varType here, so with a numeric varType "12ab"
                    // fails with the conversion's FormatException. Names keep a null Value, which
                    // tells EvaluateRPN to supply one.
                    output.Add(new Operand(token, char.IsDigit(c) ? Convert.ChangeType(token, varType) : null));
                    expected = TokenType.TT_OPERATOR;
                }
                else
                {
                    throw new FormatException("Unexpected '" + c + "' at " + i + " in expression: " + strExpr);
                }
            }
            // An empty or blank string, or one that ends after an operator or '(', stops here
            // while still expecting an operand.
            if (expected == TokenType.TT_OPERAND)
                throw new FormatException("Incomplete expression: " + strExpr);
            while (operators.Count > 0)
            {
                // Any char left on the stack is a '(' that no ')' closed, as in "(1+2".
                if (!(operators.Peek() is ArithmeticOperator))
                    throw new FormatException("Unbalanced '(' in expression: " + strExpr);
                output.Add(operators.Pop());
            }
            return output;
        }

        /// <summary>
        /// Evaluates the postfix tokens; named operands take their values from htValues.
        /// </summary>
        public object EvaluateRPN(ArrayList alTokens, Type varType, Hashtable htValues)
        {
            Stack operands = new Stack();
            foreach (object token in alTokens)
            {
                IOperator op = token as IOperator;
                if (op == null)
                {
                    Operand operand = (Operand)token;
                    if (operand.Value == null)
                    {
                        if (htValues == null || !htValues.ContainsKey(operand.Name))
                            throw new ArgumentException("No value for operand " + operand.Name);
                        // A new Operand replaces the token instead of changing it, so the
                        // placeholder in alTokens keeps its null Value and the list can be
                        // evaluated again.
                        operand = new Operand(operand.Name, Convert.ChangeType(htValues[operand.Name], varType));
                    }
                    operands.Push(operand);
                }
                else
                {
                    // The right operand was pushed last, so it is popped first: 10 4 - gives 10-4.
                    // A list with too few operands makes Pop throw InvalidOperationException.
                    IOperand rhs = (IOperand)operands.Pop();
                    IOperand lhs = (IOperand)operands.Pop();
                    operands.Push(op.Eval(lhs, rhs));
                }
            }
            // The result is computed as long and only converted here, so with varType double "7/2"
            // yields 3.0.
            return Convert.ChangeType(((IOperand)operands.Pop()).Value, varType);
        }
    }

    /// <summary>
    /// A number or a named value in an expression, computed as Int64.
    /// </summary>
    public class Operand : IOperand, IArithmeticOperations
    {
        public Operand(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }

        /// <summary>
        /// Each operation converts both sides with Convert.ToInt64, whatever varType is; a double
        /// 2.5 therefore becomes 2, because that conversion rounds to even.
        /// </summary>
        private long Long(IOperand operand)
        {
            return Convert.ToInt64(operand.Value);
        }

        public IOperand Plus(IOperand rhs) { return Result(Long(this) + Long(rhs)); }
        public IOperand Minus(IOperand rhs) { return Result(Long(this) - Long(rhs)); }
        public IOperand Multiply(IOperand rhs) { return Result(Long(this) * Long(rhs)); }
        /// <summary>
        /// A zero right operand makes long division and modulo throw DivideByZeroException.
        /// </summary>
        public IOperand Divide(IOperand rhs) { return Result(Long(this) / Long(rhs)); }
        public IOperand Modulo(IOperand rhs) { return Result(Long(this) % Long(rhs)); }

        private static IOperand Result(long value)
        {
            // The result's Name is its decimal text; for example, 6 becomes "6".
            return new Operand(Convert.ToString(value), value);
        }
    }

    /// <summary>
    /// One of + - * / %.
    /// </summary>
    public class ArithmeticOperator : IOperator
    {
        private readonly char _symbol;

        public ArithmeticOperator(char symbol)
        {
            _symbol = symbol;
        }

        public static bool IsOperator(char c)
        {
            return "+-*/%".IndexOf(c) >= 0;
        }

        public int Precedence
        {
            // '+' and '-' give 1 and every other symbol gives 2, so * / % bind tighter.
            get { return _symbol == '+' || _symbol == '-' ? 1 : 2; }
        }

        public IOperand Eval(IOperand lhs, IOperand rhs)
        {
            // lhs must implement IArithmeticOperations or the cast throws InvalidCastException;
            // Operand implements it.
            IArithmeticOperations arithmetic = (IArithmeticOperations)lhs;
            switch (_symbol)
            {
                case '+': return arithmetic.Plus(rhs);
                case '-': return arithmetic.Minus(rhs);
                case '*': return arithmetic.Multiply(rhs);
                case '/': return arithmetic.Divide(rhs);
                // In GetPostFixNotation the symbol has passed IsOperator, so there this branch
                // means '%'.
                default: return arithmetic.Modulo(rhs);
            }
        }

        public override string ToString()
        {
            // The symbol as text lets GetPostFixNotation tell an operator apart from a stacked
            // '('.
            return _symbol.ToString();
        }
    }
}
