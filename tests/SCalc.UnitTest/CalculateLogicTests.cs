using SCalc.Logic;
using System.Globalization;
using Xunit;

namespace SCalc.UnitTest
{
    /// <summary>
    /// Formula text as the keypad builds it, through CalculateLogic.TransformExpression as
    /// MainWindow's "=" handler calls it.
    /// </summary>
    public class CalculateLogicTests
    {
        private readonly CalculateLogic calculateLogic = new CalculateLogic();

        public CalculateLogicTests()
        {
            // The culture of SCalc's users: its number texts, such as "∞", are culture specific.
            CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
        }

        [Theory]
        [InlineData("1+2*3", "7")]
        [InlineData("2^(10)", "1024")]
        [InlineData("log(100)", "2")]
        [InlineData("ln(e)", "1")]
        [InlineData("√[16]", "4")]
        [InlineData("5!", "120")]
        [InlineData("C(5,2)", "10")]
        [InlineData("50%", "0.5")]
        [InlineData("(50)%", "0.5")]
        [InlineData("1/0", "∞")]
        [InlineData("3+2i", "<3; 2>")]
        [InlineData("10^(log(100))", "100")]
        [InlineData("2^(2^(2))", "16")]
        public void TransformExpression_EvaluatesKeypadFormula(string formula, string expected)
        {
            Assert.Equal(expected, calculateLogic.TransformExpression(formula));
        }

        [Fact]
        public void TransformExpression_ThrowsOnTextItCannotParse()
        {
            // MainWindow catches the exception and shows its message.
            Assert.Throws<FormatException>(() => calculateLogic.TransformExpression("1+*2"));
        }

        [Theory]
        [InlineData("sin(30°)", 0.5)]
        [InlineData("arcsin(0.5)", 0.5235987755982989)]
        [InlineData("arctan(1)", Math.PI / 4)]
        public void TransformExpression_EvaluatesAngles(string formula, double expected)
        {
            Assert.Equal(expected, double.Parse(calculateLogic.TransformExpression(formula)), 10);
        }
    }
}
