// Stand-in for the xFunc.Maths library, which no package registry here serves: only the members
// that SCalc's CalculateLogic calls. Parses the text that CalculateLogic builds (numbers, + - * /,
// ^, unary signs, brackets, functions, parameters, ° on angles, 2i as 2*i) and evaluates it in
// complex arithmetic, keeping real operands on the real Math functions where they are defined.
using System.Globalization;
using System.Numerics;
using xFunc.Maths.Expressions.Parameters;

namespace xFunc.Maths
{
    public class Expression
    {
        private readonly Func<ExpressionParameters, Complex> evaluate;

        internal Expression(Func<ExpressionParameters, Complex> evaluate)
        {
            this.evaluate = evaluate;
        }

        /// <summary>A double when the value has no imaginary part, else a Complex.</summary>
        public object Execute(ExpressionParameters parameters)
        {
            Complex value = evaluate(parameters);
            return value.Imaginary == 0 ? (object)value.Real : value;
        }
    }

    public class Parser
    {
        private string text = "";
        private int position;

        public Expression Parse(string function)
        {
            text = function;
            position = 0;
            var expression = ParseSum();
            if (Peek() != '\0')
            {
                throw new FormatException($"Unexpected '{text[position]}' at {position} in '{text}'.");
            }
            return new Expression(expression);
        }

        private char Peek()
        {
            while (position < text.Length && char.IsWhiteSpace(text[position]))
            {
                position++;
            }
            return position < text.Length ? text[position] : '\0';
        }

        private bool Accept(char c)
        {
            if (Peek() != c)
            {
                return false;
            }
            position++;
            return true;
        }

        private void Expect(char c)
        {
            if (!Accept(c))
            {
                throw new FormatException($"'{c}' expected at {position} in '{text}'.");
            }
        }

        private Func<ExpressionParameters, Complex> ParseSum()
        {
            var left = ParseProduct();
            while (Peek() == '+' || Peek() == '-')
            {
                var l = left;
                var right = (text[position++] == '+') ? ParseProduct() : Negate(ParseProduct());
                left = p => l(p) + right(p);
            }
            return left;
        }

        private Func<ExpressionParameters, Complex> ParseProduct()
        {
            var left = ParseUnary();
            while (Peek() == '*' || Peek() == '/')
            {
                var l = left;
                bool divide = text[position++] == '/';
                var right = ParseUnary();
                left = divide ? p => Divide(l(p), right(p)) : p => l(p) * right(p);
            }
            return left;
        }

        private static Complex Divide(Complex a, Complex b)
        {
            // Real operands divide as doubles, so 1/0 is infinity rather than Complex's NaN.
            return a.Imaginary == 0 && b.Imaginary == 0 ? a.Real / b.Real : a / b;
        }

        private static Func<ExpressionParameters, Complex> Negate(Func<ExpressionParameters, Complex> operand)
        {
            return p => -operand(p);
        }

        private Func<ExpressionParameters, Complex> ParseUnary()
        {
            if (Accept('-'))
            {
                return Negate(ParseUnary());
            }
            Accept('+');
            var operand = ParsePrimary();
            if (Accept('°'))
            {
                var degrees = operand;
                operand = p => degrees(p) * Math.PI / 180;
            }
            if (Accept('^'))
            {
                // Right-associative and tighter than * and /: 2^3^2 is 2^9, -2^2 is -4.
                var power = operand;
                var exponent = ParseUnary();
                operand = p => Call(power(p), exponent(p), Math.Pow, Complex.Pow);
            }
            return operand;
        }

        private Func<ExpressionParameters, Complex> ParsePrimary()
        {
            char c = Peek();
            if (Accept('('))
            {
                var inner = ParseSum();
                Expect(')');
                return inner;
            }
            if (char.IsDigit(c) || c == '.')
            {
                int start = position;
                while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.'))
                {
                    position++;
                }
                // An exponent as double.ToString writes it, e.g. 2.43290200817664E+18.
                if (position + 2 < text.Length && text[position] == 'E' && (text[position + 1] == '+' || text[position + 1] == '-') && char.IsDigit(text[position + 2]))
                {
                    position += 2;
                    while (position < text.Length && char.IsDigit(text[position]))
                    {
                        position++;
                    }
                }
                Complex number = double.Parse(text.Substring(start, position - start), NumberStyles.Float, CultureInfo.InvariantCulture);
                if (position < text.Length && char.IsLetter(text[position]))
                {
                    // A number written straight before a name multiplies it: 2i, 3pi.
                    var named = ParsePrimary();
                    return p => number * named(p);
                }
                return p => number;
            }
            if (char.IsLetter(c))
            {
                int start = position;
                while (position < text.Length && char.IsLetter(text[position]))
                {
                    position++;
                }
                string name = text.Substring(start, position - start);
                if (!Accept('('))
                {
                    return p => p[name];
                }
                var arguments = new List<Func<ExpressionParameters, Complex>> { ParseSum() };
                while (Accept(','))
                {
                    arguments.Add(ParseSum());
                }
                Expect(')');
                return Function(name, arguments);
            }
            throw new FormatException($"Unexpected {(c == '\0' ? "end" : "'" + c + "'")} at {position} in '{text}'.");
        }

        private static Func<ExpressionParameters, Complex> Function(string name, List<Func<ExpressionParameters, Complex>> arguments)
        {
            var x = arguments[0];
            switch ((name, arguments.Count))
            {
                case ("sqrt", 1): return p => Call(x(p), Math.Sqrt, Complex.Sqrt);
                case ("abs", 1): return p => Complex.Abs(x(p));
                case ("exp", 1): return p => Call(x(p), Math.Exp, Complex.Exp);
                case ("sin", 1): return p => Call(x(p), Math.Sin, Complex.Sin);
                case ("cos", 1): return p => Call(x(p), Math.Cos, Complex.Cos);
                case ("tan", 1): return p => Call(x(p), Math.Tan, Complex.Tan);
                case ("arcsin", 1): return p => Call(x(p), Math.Asin, Complex.Asin);
                case ("arccos", 1): return p => Call(x(p), Math.Acos, Complex.Acos);
                case ("arctan", 1): return p => Call(x(p), Math.Atan, Complex.Atan);
                case ("pow", 2):
                    var exponent = arguments[1];
                    return p => Call(x(p), exponent(p), Math.Pow, Complex.Pow);
                case ("log", 2):
                    // The base comes first: log(10, 100) is 2.
                    var value = arguments[1];
                    return p => Call(x(p), value(p), (b, v) => b == 10 ? Math.Log10(v) : Math.Log(v) / Math.Log(b), (b, v) => Complex.Log(v) / Complex.Log(b));
                // Any other name or argument count, such as ln or sinh, throws here, whereas
                // xFunc.Maths itself parses many more functions, including ln and the hyperbolic
                // ones.
                default:
                    throw new FormatException($"Unknown function '{name}' with {arguments.Count} argument(s).");
            }
        }

        private static Complex Call(Complex x, Func<double, double> real, Func<Complex, Complex> complex)
        {
            return Call(x, 0, (a, _) => real(a), (a, _) => complex(a));
        }

        private static Complex Call(Complex x, Complex y, Func<double, double, double> real, Func<Complex, Complex, Complex> complex)
        {
            // Real arguments keep to double arithmetic unless its result is undefined (sqrt(-4)).
            if (x.Imaginary == 0 && y.Imaginary == 0)
            {
                double result = real(x.Real, y.Real);
                if (!double.IsNaN(result))
                {
                    return result;
                }
            }
            return complex(x, y);
        }
    }
}
