using UnityEngine;
using UnityEngine.UI;

//抢单记录
public class CargoResRecord : MonoBehaviour {


    // Use this for initialization
    void Start()
    {
        //订单列表记录展示
        RecordShow();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 返回
    /// </summary>
    public void back()
    {
        BackButtonScript.Back();
    }

    /// <summary>
    /// 按钮时间->抢单记录列表
    /// </summary>
    public void RecordShow()
    {
        // The request arguments come from however the DragableTable was set up. No filter is set
        // here.
        DragableTable dt = GetComponent<DragableTable>();
        dt.Retrieve();
    }


}
