/// <summary>
/// Starts the compiled Small Basic program.
/// </summary>
internal static class Start
{
    private static void Main()
    {
        _SmallBasicProgram._Main();
    }
}
