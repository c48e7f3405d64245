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
        return Prefab(() =>
        {
            GameObject go = Panel("CarTypePicker");
            var picker = go.AddComponent<CarTypeScrollPanel>();
            picker.floatScroll = Wheel(go, "TypeWheel");
            Button(go, "OkButton", picker.OnDataChanged, "确定");
            return go;
        });
    }

    /// <summary>The vehicle length, metres and tenths, written as "12.5米" (LengthSelectPanel).</summary>
    public static GameObject Length()
    {
        return Prefab(() =>
        {
            GameObject go = Panel("LengthPicker");
            var picker = go.AddComponent<LengthSelectPanel>();
            picker.intScroll = Wheel(go, "MetreWheel");
            picker.floatScroll = Wheel(go, "TenthWheel");
            Button(go, "OkButton", picker.OnDataChanged, "确定");
            return go;
        });
    }

    /// <summary>The picker's root, five rows of a wheel high (the height the pickers count their rows by).</summary>
    static GameObject Panel(string name)
    {
        var go = new GameObject(name);
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 350);
        return go;
    }
}
