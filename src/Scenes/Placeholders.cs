using static Layout;

/// <summary>
/// Pages whose scripts are not in the project (an empty canvas each), and pages that later
/// layouts replace.
/// </summary>
public static class Placeholders
{
    static void Empty()
    {
        Canvas();
    }
}
