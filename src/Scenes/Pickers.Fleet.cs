using UnityEngine;
using static Layout;

/// <summary>
/// Picker prefabs, each the calenderControl of the DataControl it writes into: the field opens it
/// with a click, a click on a row turns the wheel to it, 确定 writes the choice into the field.
/// </summary>
public static partial class Pickers
{
    /// <summary>The vehicle type: 普通车 or 冷藏车 (CarTypeScrollPanel).</summary>
    public static GameObject CarType()
    {
        return Picker<CarTypeScrollPanel>(5, p => p.OnDataChanged, (p, go) => p.floatScroll = Wheel(go, "TypeWheel"), "CarTypePicker");
    }

    /// <summary>The vehicle length, metres and tenths, written as "12.5米" (LengthSelectPanel).</summary>
    public static GameObject Length()
    {
        return Picker<LengthSelectPanel>(5, p => p.OnDataChanged, (p, go) =>
        {
            p.intScroll = Wheel(go, "MetreWheel");
            p.floatScroll = Wheel(go, "TenthWheel");
        }, "LengthPicker");
    }
}
