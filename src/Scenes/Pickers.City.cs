using UnityEngine;
using static Layout;

public static partial class Pickers
{
    /// <summary>
    /// The city picker of a city field: the province and city wheels of a CityScrollManager, and 确定,
    /// which writes the city into the field and closes the picker. The wheels' row height is set as the prefab holds it, so
    /// that a picker fed from the cached city list (without the wheels' Init) still snaps.
    /// </summary>
    public static GameObject City()
    {
        return Prefab(() =>
        {
            var picker = new GameObject("CityPicker");
            var manager = picker.AddComponent<CityScrollManager>();
            manager.provinceScrollPanel = Wheel(picker, "Province");
            manager.cityScrollPanel = Wheel(picker, "City");
            manager.provinceScrollPanel.rowHeight = manager.cityScrollPanel.rowHeight = 70;
            Button(picker, "SureButton", manager.SelectCity, "确定").onClick.AddListener(picker.Close);
            return picker;
        });
    }

    /// <summary>Closes a picker, as SetActive(false) wired on its button in the inspector: a method group the copies keep.</summary>
    static void Close(this GameObject picker)
    {
        picker.SetActive(false);
    }
}
