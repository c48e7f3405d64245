/*
 * Manages the order's goods list in a DataTable. Start waits 0.1 s, sets orderId in the
 * CDataWindow, submits it and fills the table from the reply. Delete and the final upload both
 * need selected rows and a confirmation. Delete posts the selected rows' manfstSeq values and then
 * reloads the list, while upload posts only orderId. Editing stores the first selected row's
 * manfstSeq under manfstSeqTxt before opening WareEdit.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

public class WareCheck : MonoBehaviour
{

    public DataTable table;
    
	// Use this for initialization
    void Start ()
    {
         StartInit();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void StartInit()
    {
        StartCoroutine(InitData());
    }
    //删除
    public void DeleteTruk()
    {
        //数据表选项和全选内容
        List<int> selectedRowIndexList=table.GetSelectedRows();
        // A null or empty selection stops here, before any confirmation handler is attached.
        if (selectedRowIndexList == null||selectedRowIndexList.Count==0)
        {
            MessageBox.ShowMessage("您还没有清点您的货物！", "示例物流——温馨提示");
            return;
        }
        // Confirming the question runs DeleteTrukSubmit, which reads the selection again at that
        // moment.
        MessageBox.SureCloseCallBack += () =>
        {
            DeleteTrukSubmit();
        };
 
        //消息提示
        MessageBox.ShowQuestion("货物清单数据删除后将无法复原。\n确定要执行该操作？");
    }
    // 点击提示后删除判断
    void DeleteTrukSubmit()
    {

        
        // The selection is read fresh rather than passed in, so it matches the table at confirm
        // time.
        List<int> idxList = table.GetSelectedRows();
        WWWForm form = new WWWForm();

        // Each selected row adds another field with the same name, so selecting rows 0 and 2 sends
        // two manfstSep values.
        for (int i = 0; i < idxList.Count; i++)
        {
            //添加表单
            form.AddField("manfstSep", table.GetItemData(idxList[i], "manfstSeq").ToString());
        }
        form.AddField("orderId", LocalInfoAccess.GetLocalInfo("orderId"));

        CWebServiceClient.Request("CarCheckScene", "DeleteTrukList", form, DeleteTrukCallback);

    }



    /// <summary>
    /// The reply is not inspected; the list is reloaded whatever the result.
    /// </summary>
    void DeleteTrukCallback(string JSONString)
    {
        StartInit();
    }

   
    //提交清单
    public void SubmitWareEditInfo()
    {
        // The selection is checked only for being non-empty; the upload itself sends orderId
        // alone, not the selected rows.
        List<int> idxList= table.GetSelectedRows();
        if (idxList == null ||idxList.Count==0)
        {
            MessageBox.ShowMessage("您还没有清点您的货物", "示例物流——温馨提示");
            return;
        }

        MessageBox.SureCloseCallBack += () =>
        {
            UpLoadEvent();
        };
        MessageBox.ShowQuestion("货物清单一经提交后将无法再次提交。\n确定要执行该操作？");

    }
    void UpLoadEvent()
    {
        WWWForm form = new WWWForm();
        form.AddField("orderId", LocalInfoAccess.GetLocalInfo("orderId"));
        CWebServiceClient.Request("CarCheckScene", "CarOwnerUpLoadTrukList", form, UpLoadCallBack);
    }
    void UpLoadCallBack(string jsonString)
    {
        JObject res = JObject.Parse(jsonString);
        if (res["ErrorCode"].ToString() == "0000")
        {
            MessageBox.ShowMessage("货物清单提交成功！", "示例物流——温馨提示");
        }
        else
        {
            MessageBox.ShowMessage("货物清单提交失败。原因："+res["ErrorMessage"].ToString(), "示例物流——温馨提示");
        }
    }

    public void ToAddWare()
    {
        BackButtonScript.LoadPage("WareAdd");
    }

    public void ToEditWare()
    {
        // 编辑第一条勾选的清单
        List<int> idxList = table.GetSelectedRows();
        if (idxList.Count == 0)
        {
            MessageBox.ShowMessage("您还没有清点您的货物！", "示例物流——温馨提示");
            return;
        }
        // Only the first selected row is edited; its manfstSeq is stored under manfstSeqTxt, the
        // key the edit page reads on Start.
        LocalInfoAccess.SetLocalInfo("manfstSeqTxt", table.GetItemData(idxList[0], "manfstSeq").ToString());
        BackButtonScript.LoadPage("WareEdit");
    }



    IEnumerator InitData()
    {
        yield return new WaitForSeconds(0.1f);
        // orderId is set right before each submit, so reloads after a delete also use the current
        // local value.
        GetComponent<CDataWindow>().SetData("orderId", LocalInfoAccess.GetLocalInfo("orderId"));
        GetComponent<CDataWindow>().Submit(InitDataResult, null);
        yield return new WaitForSeconds(0.1f);
    }

    void InitDataResult(string initDataResult)
    {
        JObject res = JObject.Parse(initDataResult);
        if (res["ErrorCode"].ToString() == "0000")
        {
            table.ShowDataByPrefab(initDataResult);
        }
        else
        {
            MessageBox.ShowMessage(res["ErrorMessage"].ToString(), "示例物流——温馨提示");
        }
    }

    // 返回
    public void Back()
    {
        BackButtonScript.Back();
    }
}
