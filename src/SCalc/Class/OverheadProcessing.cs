/*
 * Declares an empty internal class, with no fields, properties or methods.
 */
using System.Runtime.CompilerServices;

namespace SCalc.Class
{
    internal class OverheadProcessing
    {
    }
}
