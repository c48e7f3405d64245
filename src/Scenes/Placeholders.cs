using static Layout;

/// <summary>
/// Pages whose scripts are not in the project: an empty canvas each. Carriage's script is not in
/// the project; payment (PayOff) is outside the scripts.
/// </summary>
public static class Placeholders
{
    [Builds("Carriage")]
    [Builds("PayOff")]
    [Builds("OrderManageCargo")]
    static void Empty()
    {
        Canvas();
    }
}
