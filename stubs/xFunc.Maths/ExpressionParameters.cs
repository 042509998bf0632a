// Stand-in for the xFunc.Maths library, which no package registry here serves: only the members
// that SCalc's CalculateLogic calls. Holds the values of the named parameters (pi, e, i).
using System.Numerics;

namespace xFunc.Maths.Expressions.Parameters
{
    public class ExpressionParameters
    {
        private readonly Dictionary<string, Complex> values = new Dictionary<string, Complex>();

        public Complex this[string name]
        {
            get => values.TryGetValue(name, out var value) ? value : throw new KeyNotFoundException($"Unknown parameter '{name}'.");
            set => values[name] = value;
        }
    }
}
