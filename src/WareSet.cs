/*
 * Maps a comma-separated goods-type text to five toggles and back. InitData clears toggles 0–4 and
 * turns on each one whose fixed name appears in wareText. SetWareData rebuilds wareText from the
 * labels of the toggles that are on. wareTextClear raises the static clearInfo event, which
 * WordColorChange instances use to reset themselves, and then empties the text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class WareSet : MonoBehaviour
{
    public InputField wareText;
    [Serializable]
    	
        public class WareType
        {
            public Toggle ware;
        }

        /// <summary>
        /// Because this is static, every subscriber across all instances hears each clear; it stays
        /// null until something subscribes.
        /// </summary>
        public static Action clearInfo = null;

        public List<WareType> wares;
        static Dictionary<string, int> dq = new Dictionary<string, int>();

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        //初始化数据
        public void InitData()
        {
            // wares must hold at least five entries, or these indexes throw
            // ArgumentOutOfRangeException.
            wares[0].ware.isOn = false;
            wares[1].ware.isOn = false;
            wares[2].ware.isOn = false;
            wares[3].ware.isOn = false;
            wares[4].ware.isOn = false;

            // Names must match exactly, with no spaces after the commas: "肉类,医药" turns on toggles
            // 0 and 4, and unknown names are ignored.
            string[] wareNames = wareText.text.Split(',');
            foreach (string wareName in wareNames)
            {
                switch (wareName)
                {
                    case "肉类":
                        wares[0].ware.isOn = true;
                        break;
                    case "水产品":
                        wares[1].ware.isOn = true;
                        break;
                    case "果蔬":
                        wares[2].ware.isOn = true;
                        break;
                    case "速冻食品":
                        wares[3].ware.isOn = true;
                        break;
                    case "医药":
                        wares[4].ware.isOn = true;
                        break;
                }
            }
        }

        public void SetWareData()
        {
            string tempStr = string.Empty;
            // Order follows the child toggles in the hierarchy, not the wares list; two labels A
            // and B that are on build "A,B,", which is trimmed to "A,B".
            Toggle[] tgs = gameObject.GetComponentsInChildren<Toggle>();
            foreach (Toggle tg in tgs)
            {
                if (tg.isOn)
                {
                    tempStr += tg.GetComponentInChildren<Text>().text + ",";
                }

                if (tg.isOn == false)
                {
                    continue;
                }
            }

            // When no toggle is on, tempStr is empty and the text is cleared.
            if (tempStr.Length > 0)
            {
                wareText.text= tempStr.TrimEnd(',');
            }
            else
            {
                wareText.text = tempStr;
            }
        }

        public void wareTextClear()
        {
            // clearInfo is invoked directly, so it needs at least one subscriber or it throws
            // NullReferenceException.
            clearInfo();
            wareText.text = string.Empty;
        }
}
