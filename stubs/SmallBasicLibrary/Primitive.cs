// Stand-in for Small Basic's library, which no package registry here serves: Primitive, its one
// value type. A value is text, which counts as a number where it reads as one, or an array of
// values by index.
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
    public readonly struct Primitive : IEquatable<Primitive>
    {
        private readonly string? text;
        private readonly Dictionary<string, Primitive>? array;

        private Primitive(string? text, Dictionary<string, Primitive>? array)
        {
            this.text = text;
            this.array = array;
        }

        private bool IsNumber => decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

        private decimal Number => decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal number) ? number : 0;

        public static implicit operator Primitive(string value) => new Primitive(value, null);

        public static implicit operator Primitive(int value) => (decimal)value;

        public static implicit operator Primitive(double value) => (decimal)value;

        public static implicit operator Primitive(decimal value) => new Primitive(value.ToString("G29", CultureInfo.InvariantCulture), null);

        /// <summary>Adds two numbers; joins the texts where either is no number.</summary>
        public static Primitive operator +(Primitive a, Primitive b) => a.IsNumber && b.IsNumber ? a.Number + b.Number : a.ToString() + b.ToString();

        public static Primitive operator -(Primitive a, Primitive b) => a.Number - b.Number;

        public static Primitive operator *(Primitive a, Primitive b) => a.Number * b.Number;

        /// <summary>A division by zero gives 0 rather than ending the program.</summary>
        public static Primitive operator /(Primitive a, Primitive b) => b.Number == 0 ? 0 : a.Number / b.Number;

        /// <summary>Numbers compare by value, other texts without regard to case.</summary>
        public static bool operator ==(Primitive a, Primitive b) => a.Equals(b);

        public static bool operator !=(Primitive a, Primitive b) => !a.Equals(b);

        public static bool operator <(Primitive a, Primitive b) => a.Number < b.Number;

        public static bool operator >(Primitive a, Primitive b) => a.Number > b.Number;

        public static bool operator <=(Primitive a, Primitive b) => a.Number <= b.Number;

        public static bool operator >=(Primitive a, Primitive b) => a.Number >= b.Number;

        public static Primitive GetArrayValue(Primitive array, Primitive index)
        {
            return array.array != null && array.array.TryGetValue(index.ToString(), out Primitive value) ? value : "";
        }

        /// <summary>A copy of the array with the value set at the index.</summary>
        public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index)
        {
            var values = array.array == null
                ? new Dictionary<string, Primitive>(StringComparer.OrdinalIgnoreCase)
                : new Dictionary<string, Primitive>(array.array, StringComparer.OrdinalIgnoreCase);
            values[index.ToString()] = value;
            return new Primitive(null, values);
        }

        public bool Equals(Primitive other)
        {
            return IsNumber && other.IsNumber ? Number == other.Number : string.Equals(ToString(), other.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object? obj) => obj is Primitive other && Equals(other);

        public override int GetHashCode() => IsNumber ? Number.GetHashCode() : StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

        public override string ToString()
        {
            return text ?? "";
        }
    }
}
