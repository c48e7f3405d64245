using UnityEngine;
using static Layout;

public static partial class Pickers
{
    /// <summary>
    /// The cargo-category picker of a manifest line: the TurkListScroll wheel of the six categories,
    /// seven rows high (TurkListScroll pads three blank rows a side), and 确定, which writes the
    /// category into the field and closes the picker.
    /// </summary>
    public static GameObject TurkList()
    {
        return Prefab(() =>
        {
            var picker = new GameObject("TurkListPicker");
            var scroll = picker.AddComponent<TurkListScroll>();
            scroll.cityScrollPanel = Wheel(picker, "Category");
            scroll.cityScrollPanel.panelHeight = 7 * 70;
            Button(picker, "SureButton", scroll.SelectCity, "确定").onClick.AddListener(picker.Close);
            return picker;
        });
    }
}
