using static Layout;

/// <summary>
/// Pages whose scripts are not in the project (an empty canvas each), and pages that later
/// layouts replace.
/// </summary>
public static class Placeholders
{
    [Builds("Main")]
    [Builds("Main1")]
    [Builds("ForgetPassword")]
    [Builds("Register")]
    [Builds("LoginQuick")]
    [Builds("Carriage")]
    [Builds("PayOff")]
    static void Empty()
    {
        Canvas();
    }
}
