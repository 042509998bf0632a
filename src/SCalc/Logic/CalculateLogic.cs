/*
 * Evaluates calculator input that may mix real and imaginary numbers and returns the answer as
 * display text. Evaluate takes the first imaginary coefficient and usually passes the text through
 * TransformExpression. That method swaps percent, factorial, |x|, C(n,r), P(n,r) and √[...] for
 * computed values, then ends in CalcToXFunc, where Math-style names become xFunc names and the
 * xFunc parser evaluates the text. The outcome runs as C# script into a Complex, which is then
 * formatted. These methods call one another for inner parts, so one input may be evaluated several
 * times.
 */
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;

using System.Numerics;
using System.Text.RegularExpressions;
using System.Windows;
using xFunc.Maths.Expressions.Parameters;
using xFunc.Maths;

namespace SCalc.Logic
{
    /// <summary>
    /// 計算ロジッククラスです
    /// </summary>
    public class CalculateLogic
    {
        /// <summary>
        /// 指定した計算式の計算を行います
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public async Task<string> Evaluate(string expression)
        {
            // Any exception here lands in the catch at the end, which shows its message in a
            // message box and returns "". Nested Evaluate calls from TransformExpression fail the
            // same way and hand "" back to their caller.
            try
            {
                Regex regex = new Regex(@"([-+]?\d+(\.\d+)?)\*?i", RegexOptions.IgnoreCase);

                // Group 1 of the pattern above is the signed coefficient before an optional "*"
                // and i. These rewrites give a bare i the coefficient 1 so it can match, e.g.
                // "3+i" becomes "3+1*i", the match is "+1*i" and imaginarySum becomes 1.
                if (expression.Contains("-i"))
                {
                    expression = expression.Replace("-i", "-1*i");
                }

                if (expression.Contains("+i"))
                {
                    expression = expression.Replace("+i", "+1*i");
                }

                Match imaginaryMatch = regex.Match(expression);


                double imaginarySum = 0;

                if (imaginaryMatch.Success)
                {

                    string imaginaryPart = imaginaryMatch.Groups[1].Value;
                    imaginarySum = double.Parse(imaginaryPart);

                    // The transformed result may hold a "<real; imag>" pair, which is rebuilt as
                    // "real+imagi" or "real-imagi" with the imaginary part rounded to two decimals
                    // and then evaluated again.
                    var match = Regex.Match(TransformExpression(expression), @"<\s*(-?\d+(\.\d+)?)\s*;\s*(-?\d+(\.\d+)?)\s*>");
                    if (match.Success)
                    {
                        var real = match.Groups[1].Value;
                        var par_imaginary = match.Groups[3].Value;
                        var round_par_imaginary = Math.Round(Convert.ToDouble(par_imaginary), 2);
                        par_imaginary = round_par_imaginary.ToString();

                        if (par_imaginary.StartsWith("-"))
                        {
                            expression = real + par_imaginary + "i";
                            expression = CalcToXFunc(expression);

                        }
                        else
                        {
                            expression = real + "+" + par_imaginary + "i";
                            expression = CalcToXFunc(expression);

                        }
                    }


                }


                if (expression != "")
                {
                    char firstCharacter = expression[0];
                    if (firstCharacter.ToString() == "+")
                    {
                        expression = expression.Substring(1, expression.Length - 1);
                    }
                }



                var option = ScriptOptions.Default.WithReferences(typeof(Complex).Assembly).WithImports("System", "System.Numerics");
                Complex Complex = new Complex();
                var realSumToDouble = 0.0;
                if (expression.Contains("Complex") || imaginarySum != 0)
                {


                    if (!expression.Contains("Complex"))
                    {
                        // Without a Complex call, the value comes from a "<real; imag>" pair in
                        // the already evaluated text; with no pair it stays zero and the method
                        // returns "0".
                        var match = Regex.Match(expression, @"<\s*(-?\d+(\.\d+)?)\s*;\s*(-?\d+(\.\d+)?)\s*>");
                        if (match.Success)
                        {
                            var real = match.Groups[1].Value;
                            var par_imaginary = match.Groups[3].Value;
                            var round_par2_imaginary = Math.Round(Convert.ToDouble(par_imaginary), 2);
                            par_imaginary = round_par2_imaginary.ToString();
                            Complex = await CSharpScript.EvaluateAsync<Complex>($"new System.Numerics.Complex({real}, {par_imaginary})", option);

                        }

                    }
                    else
                    {
                        // Text naming Complex runs as C# script as it stands, and the imaginary
                        // coefficient captured earlier is added to the result's imaginary part.
                        Complex = await CSharpScript.EvaluateAsync<Complex>(expression, option);

                        Complex = new Complex(Complex.Real + realSumToDouble, imaginarySum + Complex.Imaginary);

                    }

                }
                else
                {
                    // Real input is transformed first. A "<real; imag>" pair in the result becomes
                    // C# text on Complex.ImaginaryOne, e.g. real 1 and imaginary -2 give
                    // "1-2*System.Numerics.Complex.ImaginaryOne".
                    expression = TransformExpression(expression);
                    if (expression.Contains("<"))
                    {
                        var match = Regex.Match(expression, @"<\s*(-?\d+(\.\d+)?)\s*;\s*(-?\d+(\.\d+)?)\s*>");
                        if (match.Success)
                        {
                            var real = match.Groups[1].Value;
                            var par_imaginary = match.Groups[3].Value;
                            var round_par3_imaginary = Math.Round(Convert.ToDouble(par_imaginary), 2);
                            par_imaginary = round_par3_imaginary.ToString();
                            Complex = await CSharpScript.EvaluateAsync<Complex>($"new System.Numerics.Complex({real}, {par_imaginary})", option);

                            if (Complex.Imaginary > 0)
                            {
                                expression = Complex.Real.ToString() + "+" + Complex.Imaginary.ToString() + "*System.Numerics.Complex.ImaginaryOne";
                            }
                            else
                            {
                                expression = Complex.Real.ToString() + "-" + Math.Abs(Complex.Imaginary).ToString() + "*System.Numerics.Complex.ImaginaryOne";
                            }
                        }

                    }
                    Complex = await CSharpScript.EvaluateAsync<Complex>(expression, option);



                }

                Complex finalComplex = new Complex(Complex.Real + realSumToDouble, Math.Round(Complex.Imaginary, 2));


                // Shown as "a + bi" or "a - bi", as "bi" when the real part is 0, and as "a" when
                // the imaginary part is 0. The last check wins, so (0, 0) gives "0" and (3, -4)
                // gives "3 - 4i".
                string result = $"{finalComplex.Real} {(finalComplex.Imaginary < 0 ? "-" : "+")} {Math.Abs(Math.Round(finalComplex.Imaginary, 2))}i";
                if (finalComplex.Real == 0)
                {
                    result = $"{Math.Round(finalComplex.Imaginary, 2)}i";
                }

                if (finalComplex.Imaginary == 0)
                {
                    result = $"{finalComplex.Real}";
                }
                return result;


            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "";


            }
        }

        /// <summary>
        /// Regex keys and replacements that CalcToXFunc applies one after another. They map
        /// C#-style names such as Math.Sin( and Math.PI, and the nCr, nPr and "!" notation, onto
        /// names the xFunc parser reads.
        /// </summary>
        private static Dictionary<string, string> functionMapping = new Dictionary<string, string>
        {
            {"Math\\.Log\\(", "log(" },
            {"Math\\.Exp\\(", "exp(" },
            {"Math\\.Log10\\(", "log10(" },
            {"Math\\.Sin\\(", "sin(" },
            {"Math\\.Cos\\(", "cos(" },
            {"Math\\.Tan\\(", "tan(" },
            {"Math\\.Sqrt\\(", "sqrt(" },
            {"Math\\.PI", "pi" },
            {"Math\\.E", "e" },
            {"!", "fact" },
            {"%", "%" },
            {"nCr", "C" },
            {"nPr", "P" },
            {"Math.Abs\\(", "abs(" },
            {@"\bi\b", "i"},
            {"Math\\.Asin\\(", "arcsin(" },
            {"Math\\.Acos\\(", "arccos(" },
            {"Math\\.Atan\\(", "arctan(" }
        };

        /// <summary>
        /// Multiplies 1 through n in a double, e.g. 5 gives 120. Both 0 and any negative n give 1,
        /// and from 171 on the product overflows to infinity.
        /// </summary>
        public static double Factorial(int n)
        {
            if (n == 0)
            {
                return 1;
            }

            double result = 1;
            for (int i = 1; i <= n; i++)
            {
                result *= i;
            }
            return result;
        }

        /// <summary>
        /// Computes n! / (r! (n - r)!), e.g. nCr(5, 2) = 120 / (2 * 6) = 10; an r greater than n
        /// gives 0.
        /// </summary>
        public static double nCr(int n, int r)
        {
            if (r > n)
            {
                return 0;
            }
            return Factorial(n) / (Factorial(r) * Factorial(n - r));
        }

        /// <summary>
        /// Computes n! / (n - r)!, e.g. nPr(5, 2) = 120 / 6 = 20; an r greater than n gives 0.
        /// </summary>
        public static double nPr(int n, int r)
        {
            if (r > n)
            {
                return 0;
            }
            return Factorial(n) / Factorial(n - r);
        }

        /// <summary>
        /// Ends by handing the text to CalcToXFunc, so it returns the evaluated result string
        /// rather than rewritten text. Every recursive call below therefore yields a value.
        /// </summary>
        public string TransformExpression(string input)
        {
            string result = input.Replace("log", "Math.Log10").Replace("ln", "Math.Log").Replace("π", "Math.PI");
            int percentIndex = result.IndexOf("%");

            while (percentIndex != -1)
            {
                // A percent after a bracketed group scales that group. The start index steps back
                // from the "(" to just after the previous space or bracket, so a function name in
                // front stays in the span. For example, "Math.Sqrt(16)%" is evaluated recursively
                // as a whole and then divided by 100.
                int openIndex = result.LastIndexOf("(", percentIndex);

                if (openIndex != -1)
                {
                    int start = result.Substring(0, openIndex).LastIndexOfAny(new char[] { ' ', '(', ')' }) + 1;
                    string subExpression = result.Substring(start, percentIndex - start + 1);
                    decimal subValue = Convert.ToDecimal(TransformExpression(subExpression.TrimEnd('%')))
                        / 100;
                    result = result.Remove(start, percentIndex - start + 1).Insert(start, subValue.ToString());
                }
                else
                {
                    // With no "(" before it, every remaining "%" becomes a division, e.g. "50%"
                    // becomes "50/100.0", which ends the loop.
                    result = result.Replace("%", "/100.0");
                }

                percentIndex = result.IndexOf("%");
            }

            // An integer operand is used as is. A call or bracketed group without a nested ")" is
            // transformed and run through Evaluate, waited on with .Result, and its answer must
            // parse as an int; e.g. "5!" becomes "120".
            result = Regex.Replace(result, @"(([\w,\.]*\([^\)]+\)|\d+))\s*!", m =>
            {
                int number;
                if (!Int32.TryParse(m.Groups[1].Value, out number))
                {
                    string expression = TransformExpression(m.Groups[1].Value);
                    number = Int32.Parse(Evaluate(expression).Result);
                }
                return Factorial(number).ToString();
            });

            // Each |x| is evaluated on its own. A decimal answer becomes Math.Abs(value), an
            // answer holding i but not "sin" becomes modulus text, and any other answer, such as
            // "" after a failure, goes back in unchanged.
            foreach (Match match in Regex.Matches(result, @"\|([^\|]+)\|"))
            {
                string expression = match.Groups[1].Value;
                string evaluatedExpression = Evaluate(expression).Result;
                decimal numericValue = 0;

                if (decimal.TryParse(evaluatedExpression, out numericValue))
                {
                    result = result.Replace(match.Value, $"Math.Abs({numericValue})");
                }
                //もし絶対値の中が虚数の場合
                //√(ルート)の後にく<))を入れる＝つまり絶対視する表記をする
                // Math.Sqrt(4+3^(2))
                // 4+3^(2)
                else if (!evaluatedExpression.Contains("sin") && evaluatedExpression.Contains("i"))
                {
                    // Splitting on "+" and "-" drops signs that squaring would remove anyway. The
                    // first part opens Math.Sqrt( and the last part closes it without its i, e.g.
                    // "3 + 4i" gives "Math.Sqrt(3 ^(2)+ 4^(2))".
                    char[] separatorCharCollection = { '+', '-' };

                    string[] value = evaluatedExpression.Split(separatorCharCollection, StringSplitOptions.None);
                    for (int i = 0; i <= value.Length - 1; i++)
                    {
                        if (i == 0)
                        {

                            if (value[i] != "")
                            {
                                evaluatedExpression = "Math.Sqrt(" + value[i] + "^(2)";

                            }
                            else
                            {
                                evaluatedExpression = "Math.Sqrt(";

                            }

                        }
                        else if (i == value.Length - 1)
                        {
                            evaluatedExpression = evaluatedExpression + "+" + value[i].Replace("i", "") + "^(2))";
                        }
                        else
                        {
                            evaluatedExpression = evaluatedExpression + "+" + value[i] + "^(2)";
                        }
                    }
                    //+とーいずれかで分解してさらにー＋で繋げてrealとiを((2))に入れ込む
                    result = result.Replace(match.Value, evaluatedExpression);
                }
                else
                {
                    result = result.Replace(match.Value, evaluatedExpression);
                }
            }

            // Only C(n,r) with plain digits matches, e.g. "C(5,2)" becomes "10". Replace changes
            // every identical occurrence at once, and the P loop below works the same way for nPr.
            foreach (Match match in Regex.Matches(result, @"C\(\d*,\d*\)"))
            {
                string[] combinationParts = match.Value.Trim('C', '(', ')').Split(',');
                int n = int.Parse(combinationParts[0]);
                int r = int.Parse(combinationParts[1]);
                double combinations = nCr(n, r);
                result = result.Replace(match.Value, combinations.ToString());
            }

            foreach (Match match in Regex.Matches(result, @"P\(\d*,\d*\)"))
            {
                string[] combinationParts = match.Value.Trim('P', '(', ')').Split(',');
                int n = int.Parse(combinationParts[0]);
                int r = int.Parse(combinationParts[1]);
                double permutations = nPr(n, r);
                result = result.Replace(match.Value, permutations.ToString());
            }
            if (result.Contains("√["))
            {
                // The lookarounds capture just the text between "√[" and "]", leaving the brackets
                // to be removed below. A negative number gets an imaginary root from Complex.Sqrt,
                // written with a trailing i.
                Regex regex = new Regex(@"(?<=√\[)(.*?)(?=\])");
                result = regex.Replace(result, Match =>
                {
                    string numberString = Match.Groups[0].Value;
                    double number = 0;

                    // 数値が含まれている場合はルートを計算
                    if (double.TryParse(numberString, out number))
                    {
                        Complex sqrtResult = Complex.Sqrt(new Complex(number, 0));
                        if (sqrtResult.Imaginary == 0)
                        {
                            return sqrtResult.Real.ToString();
                        }
                        else if (sqrtResult.Real == 0)
                        {
                            return $"{sqrtResult.Imaginary}i";
                        }
                        else
                        {
                            return $"{sqrtResult.Real} + {sqrtResult.Imaginary}i";
                        }
                    }
                    else
                    {
                        numberString = numberString.Replace("[", "");
                        numberString = numberString.Replace("]", "");
                        numberString = TransformExpression("Math.Sqrt(" + numberString + ")");
                        // 数値が含まれていない場合は変数を返す
                        return numberString;
                    }
                });
            }
            // With the radicands replaced, any leftover "√[" markers and every "]" are removed,
            // e.g. "√[4]" ends as "2".
            if (result.Contains("√["))
            {
                result = result.Replace("√[", "");
            }

            if (result.Contains("]"))
            {
                result = result.Replace("]", "");
            }

            result = CalcToXFunc(result);
            return result;
        }

        /// <summary>
        /// Turns "base ^ exponent" into Math.Pow(base,exponent), then renames each Math.Pow(a,b) to
        /// pow(a,b) for the parser, e.g. "2^3" becomes "pow(2,3)". Neither side may hold nested
        /// brackets.
        /// </summary>
        private static string ReplacePowFunction(string input)
        {
            //2つの正規表現パターンを順番に実行しています

            string patternPow = @"(\w+\s*\([^()]*\)|\([^()]+\)|\w+(\.\w+)?|\d+(\.\d+)?)\s*\^\s*(\w+\([^()]+\)|\([^()]+\)|\d+(\.\d+)?)";
            string replacementPow = "Math.Pow($1,$4)";

            input = Regex.Replace(input, patternPow, replacementPow);

            string patternPowAfter = @"Math\.Pow\(([^,]+),([^)]+)\)";
            string replacementPowAfter = "pow($1,$2)";



            input = Regex.Replace(input, patternPowAfter, replacementPowAfter);

            return input;
        }

        /// <summary>
        /// For example, "log10(100)" becomes "log(10, 100)"; the first ")" ends the argument.
        /// </summary>
        private static string ReplaceLog10Function(string input)
        {

            string patternLog10 = @"log10\(([^)]+)\)";
            string replacementLog10 = "log(10, $1)";

            input = Regex.Replace(input, patternLog10, replacementLog10);
            return input;

        }

        /// <summary>
        /// Gives the natural log its two-argument form, so "log(x)" becomes "log(e, x)". "log10("
        /// does not match, because "(" must follow "log" directly.
        /// </summary>
        private static string ReplaceLogeFunction(string input)
        {

            string patternLoge = @"log\(([^)]+)\)";
            string replacementLoge = "log(e, $1)";

            input = Regex.Replace(input, patternLoge, replacementLoge);
            return input;
        }



        /// <summary>
        /// Rewrites sin, cos and tan calls that are not preceded by a word character, so arcsin( is
        /// skipped, and whose argument has no ")". In each, pi becomes a numeric literal and
        /// DataTable.Compute works out the argument. The value is then multiplied by 180/π and
        /// written back with a "°" suffix, e.g. "sin(pi/2)" gives about "sin(90°)". An argument
        /// that Compute rejects comes back with only pi replaced.
        /// </summary>
        private static string ConvertRadiansToDegrees(string input)
        {
            string pattern = @"(?<!\w)(sin|cos|tan)\(([^)]+)\)";



            return Regex.Replace(input, pattern, match =>
            {


                string functionName = match.Groups[1].Value;
                string parameter = match.Groups[2].Value.Trim();
                parameter = parameter.Replace("pi", "Math.PI");
                if (parameter.Contains("Math.PI") == true)
                {

                    parameter = parameter.Replace("Math.PI", "3.14159265358979");
                }
                decimal parameterValue;
                try
                {
                    parameterValue = Convert.ToDecimal(new System.Data.DataTable().Compute(parameter, null));
                }
                catch
                {
                    // エラーが発生した場合は元の式を返す
                    return functionName + "(" + parameter + ")";
                }

                decimal parameterRadians = parameterValue * (Convert.ToDecimal(180) / Convert.ToDecimal(3.14159265358979));

                return $"{functionName}({parameterRadians}°)";
            });



        }


        /// <summary>
        /// Applies each mapping in turn, rewriting powers, the log forms and any "!" after each
        /// one. It then converts trig arguments and executes the parsed text with pi, e and i bound
        /// to Math.PI, Math.E and Complex.ImaginaryOne; a null result gives "".
        /// </summary>
        public string CalcToXFunc(string input)
        {
            string result1 = input;
            Parser parse = new Parser();
            var logReplaced = 0;
            string? result5 = "";
            foreach (var mapping in functionMapping)
            {
                result1 = Regex.Replace(result1, mapping.Key, mapping.Value);

                if (result1.Contains("^") == true)
                {
                    result1 = ReplacePowFunction(result1);
                }

                if (result1.Contains("log") == true)
                {
                    // The natural-log rewrite runs only once, so a "log(10, x)" made later by the
                    // log10 rewrite is not turned into "log(e, 10, x)". Because "log10" contains
                    // "log", the flag is set no later than that rewrite.
                    if (logReplaced == 0)
                    {
                        result1 = ReplaceLogeFunction(result1);
                        logReplaced = 1;
                    }
                }
                if (result1.Contains("log10") == true)
                {
                    result1 = ReplaceLog10Function(result1);
                }

                // TransformExpression replaces n! by its value and also evaluates the whole text,
                // so result1 becomes that result string.
                if (result1.Contains("!"))
                {
                    result1 = TransformExpression(result1);
                }

            }
            if (result1.Contains("Asin") == false || result1.Contains("Acos") == false || result1.Contains("Atan") == false)
            {
                result1 = ConvertRadiansToDegrees(result1);
            }

            result1 = result1.Replace("{i}", "i");
            var expression = parse.Parse(result1);
            var parameters = new ExpressionParameters();
            parameters["pi"] = Math.PI;
            parameters["e"] = Math.E;
            //虚数は値が複素数でありimaginaryoneを使う
            parameters["i"] = Complex.ImaginaryOne;
           

            if ((result5 = expression.Execute(parameters)?.ToString()) == null)
            {
                result5 = "";
            }

            return result5;
        }

    }
}
