/// <summary>
/// Truncate keeps short strings; longer ones keep MaxLength chars plus "...", so max 3 yields six.
/// </summary>
public static class StringExtensions
{
    public static string Truncate(this string input, int MaxLength)
    {
        if (input.Length <= MaxLength)
        {
            return input; //no need to truncate
        }
        return input.Substring(0, MaxLength) + "...";
    }
}
