/*
 * A list of server rows with pull-to-refresh and load-more. Retrieve clears the rows and requests
 * the first page through CWebServiceClient.RequestAsync, and ShowData caches the reply in allDatas
 * and shows up to ten rows. Update reads the DragableScrollRect flags: a pull at the top reloads,
 * and a pull at the bottom calls OnEndDrag, which shows five more cached rows or, once all are
 * shown, requests the next page for AddRows. beLoading keeps requests from overlapping, and
 * readEnded stops page requests after a short page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// One filter condition. GetRetrieveForm sends each filter as a filterColumn, filterCompare,
/// filterValue triple, repeating the same field names for every filter.
/// </summary>
public class RetrieveFilter{
	public string column;
	public string compare;
	public string value;
	
	public RetrieveFilter(string col, string comp, string val){
		this.column = col;
		this.compare = comp;
		this.value = val;
	}
}

[RequireComponent(typeof(DragableScrollRect))]
public class DragableTable : MonoBehaviour {
	DragableScrollRect scrollRect;
	public GameObject DragDownNotify;
	public GameObject DragUpNotify;
	[SerializeField]
	public string retrieveService;
	public string retrieveMethod;
	public List<RetrieveFilter> retrieveArgs;
	public string orderby;
	
	[SerializeField]
	private GameObject rowModel;
	/// <summary>
	/// The number of rows instantiated so far. When it is below totalCount, cached rows remain to
	/// be shown. ShowData resets it to 0; ClearRows does not.
	/// </summary>
	int rowCount;
	JArray allDatas;
	/// <summary>
	/// The number of rows cached in allDatas. It is also sent as startPos, so the next page begins
	/// after the cached rows.
	/// </summary>
	int totalCount;
	bool beLoading;
	bool readEnded;
    public Sprite blankImage;
	GameObject blankPanel;
	void Start(){
		scrollRect = GetComponent<DragableScrollRect>();
		// Rows are stacked by a VerticalLayoutGroup and the content grows through a
		// ContentSizeFitter set to preferred height. This is why verticalNormalizedPosition leaves
		// 0 once rows are added.
		VerticalLayoutGroup layout = scrollRect.content.GetComponent<VerticalLayoutGroup>();
		if(layout == null){
			layout = scrollRect.content.gameObject.AddComponent<VerticalLayoutGroup>();
			
		}
	    layout.childForceExpandHeight = false;
		ContentSizeFitter fit = scrollRect.content.GetComponent<ContentSizeFitter>();
		if(fit == null){
			fit = scrollRect.content.gameObject.AddComponent<ContentSizeFitter>();
		}
		fit.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
	}
	
	public void OnEndDrag(){
		if(scrollRect.verticalNormalizedPosition <= 0){//拖入底部
			if(rowCount < totalCount){
				// Shows five more cached rows at most. With rowCount 10 and totalCount 23 it adds
				// rows 10 to 14, since AddRow raises rowCount but end stays fixed.
				for(int i = rowCount, end = rowCount + 5; (i < end) && (i < totalCount); i ++)
				{
					AddRow(allDatas[i]);
				}
			}
			else if(!beLoading && !readEnded){
				// Requested only when every cached row is shown, so the reply's rows follow on
				// directly from the ones displayed.
				CWebServiceClient.RequestAsync(retrieveService, retrieveMethod, GetRetrieveForm(), new CWebServiceClient.CommandEndFunc(AddRows));
				beLoading = true;
			}
		}
		else if(scrollRect.verticalNormalizedPosition >= 1){//拖入顶部
			Retrieve();
		}
		
		if(null != DragUpNotify)
		{
			DragUpNotify.SetActive(false);
		}
		
		if(null != DragDownNotify)
		{
			DragDownNotify.SetActive(false);
		}
	}
	
	public void ClearRows(){
		allDatas = null;
		// Each row is detached and destroyed at once. allDatas and totalCount are emptied, so the
		// next request asks from startPos 0.
		DataRow[] rows = GetComponentsInChildren<DataRow>();
		if(rows != null && rows.Length > 0){
			foreach(DataRow row in rows){
				row.transform.parent = null;
				DestroyImmediate(row.gameObject);
			}
		}
		totalCount = 0;
	}
	
	WWWForm GetRetrieveForm(){
		WWWForm form = new WWWForm();
		if(retrieveArgs != null && retrieveArgs.Count > 0){
			foreach(RetrieveFilter arg in retrieveArgs){
				form.AddField("filterColumn", arg.column);
				form.AddField("filterCompare", arg.compare);
				form.AddField("filterValue", arg.value);
			}
		}
		form.AddField("orderby", orderby);
		form.AddField("startPos", totalCount);
		// Each request asks for 20 rows. AddRows and ShowData treat a reply with fewer rows as the
		// last page.
		form.AddField("count", 20);
		return form;
	}

	public void Retrieve(){
		// The wait box is shown only when a load starts, as only the reload's ShowData hides it.
		if(beLoading){
			return;
		}
		MessageBox.ShowWait("正在读取数据，请稍候……");	
		beLoading = true;
		ClearRows();
		
		CWebServiceClient.RequestAsync(retrieveService, retrieveMethod, GetRetrieveForm(), new CWebServiceClient.CommandEndFunc(ShowData));
	}
	
	void Update(){
		// beDraged is handled once and then cleared. A load runs only at the bottom with the
		// pointer moved up (dragedY > 0), or at the top with it moved down by more than one pixel.
		if(scrollRect.beDraged){
			if((scrollRect.verticalNormalizedPosition <= 0 && scrollRect.dragedY > 0)
			   ||
			   (scrollRect.verticalNormalizedPosition >= 1 && scrollRect.dragedY < -1)){
				if(null != DragDownNotify)
				{
					DragDownNotify.SetActive(false);
				}
				if(null != DragUpNotify)
				{
					DragUpNotify.SetActive(false);
				}
				OnEndDrag();
			}
			scrollRect.beDraged = false;
		}
		// While the drag goes on, DragDownNotify shows for a pull at the top. DragUpNotify shows
		// at the bottom only when nothing more can come: readEnded is set and every cached row is
		// shown.
		if(scrollRect.beDraging){
			if(scrollRect.verticalNormalizedPosition >= 1 && scrollRect.dragedY < -1)
			{
				if(null != DragDownNotify)
				{
					DragDownNotify.SetActive(true);
				}
			}
			else if(scrollRect.verticalNormalizedPosition <= 0 && scrollRect.dragedY > 0
			   && readEnded && (rowCount >= totalCount))
			{
				if(null != DragUpNotify)
				{
					DragUpNotify.SetActive(true);
				}
			}
		}
	}
	
	public void AddRows(string jsonstring){
		beLoading = false;
		// beLoading is already cleared, so a later drag can send the request again after an empty
		// reply.
		if(string.IsNullOrEmpty(jsonstring) || jsonstring.Length < 2){
			return;
		}
		try{
			JObject reply = JObject.Parse(jsonstring);
			// When ErrorCode is not 0000, the cache, totalCount and readEnded stay as they were.
			if(reply["ErrorCode"].ToString() != "0000"){
				MessageBox.ShowMessage(reply["ErrorMessage"].ToString(), "蓝鲸物流——温馨提示");
			
				MessageBox.HideMessage();
				return;
			}
			int rowNumber = (int)(reply["RowNumber"]);
			if(rowNumber > 0){ 
				// New rows are appended to the cache, begun here when no load filled it before. Only
				// the first five are displayed now.
				if(allDatas == null){
					allDatas = new JArray();
				}
				allDatas.Merge((JArray)(reply["Datas"]));
				totalCount += rowNumber;			

				// Showing from index 0 of the reply is right because the request went out only
				// when every cached row was on screen. The remaining rows come five at a time from
				// OnEndDrag.
				for(int i = 0; (i < 5) && (i < rowNumber); i ++)
				{
					AddRow(reply["Datas"][i]);
				}
                HideBlankImage();
			}
            else if (rowCount == 0) {
                if (rowCount == 0)
                {
                    ShowBlankImage();
                }
            }
			// A page of 7 rows, for example, sets readEnded and OnEndDrag stops requesting. A full
			// 20 allows another request.
			if(rowNumber < 20){
				readEnded = true;
			}
			else{
				readEnded = false;
			}
		}
		catch(Exception ex){
			print("DragableTable.AddRows 异常："  + ex.Message);
		}
	}
	
	/// <summary>
	/// Copies rowModel's size into each new row, resets scale to 1 and z to 0, and fills each child
	/// DataControl from the field named by its dataField. When rowData is a JObject that lacks that
	/// field, the indexer gives null.
	/// </summary>
	public void AddRow(JToken rowData){
		GameObject row = GameObject.Instantiate(rowModel, scrollRect.content.transform);
		row.transform.localScale = new Vector3(1,1,1);  //重置缩放因子
		row.GetComponent<RectTransform>().sizeDelta = new Vector2(rowModel.GetComponent<RectTransform>().sizeDelta.x,
		                                                          rowModel.GetComponent<RectTransform>().sizeDelta.y);
		row.transform.localPosition = new Vector3(row.transform.localPosition.x, row.transform.localPosition.y, 0);
		
		DataRow dataRow = row.GetComponent<DataRow>();
		if(dataRow == null){
			dataRow = row.AddComponent<DataRow>();	
		}
		
		DataControl[] controls = row.GetComponentsInChildren<DataControl>();
		foreach(DataControl dc in controls){
			
				dc.SetData(rowData[dc.dataField]);
			
		}
		rowCount ++;
	}
	
	void ShowData(string jsonString){
		readEnded = false;
		beLoading = false;
		// rowCount starts again from 0 here because ClearRows, called by Retrieve, has already
		// destroyed the displayed rows.
		rowCount = 0;
		if(string.IsNullOrEmpty(jsonString) || jsonString.Length < 2){
			MessageBox.HideMessage();
			return;
		}
		try{
			JObject reply = JObject.Parse(jsonString);
			if(reply["ErrorCode"].ToString() != "0000"){
				
				MessageBox.ShowMessage(reply["ErrorMessage"].ToString(), "蓝鲸物流——温馨提示");
				MessageBox.HideMessage();
				return;
			}
			int rowNumber = (int)(reply["RowNumber"]);
			if(rowNumber > 0){
				// The reply replaces the cache, and totalCount becomes its length.
				allDatas = (JArray)(reply["Datas"]);
				totalCount = allDatas.Count;

                HideBlankImage();
            }
            else if (rowCount == 0)
            {
                ShowBlankImage();
            }
			// A reload shows up to ten rows at once; each later page shows five.
			for(int i = 0; (i < 10) && (i < rowNumber); i ++)
			{
				AddRow(reply["Datas"][i]);
			}
			
			if(rowNumber < 20){
				readEnded = true;
			}
			else{
				readEnded = false;
			}
		}
		catch(Exception ex){
			print("DragableTable.ShowData 异常："  + ex.Message);
		}
		// This runs after the success path and after an exception, so the wait box from Retrieve
		// is hidden in every case.
		MessageBox.HideMessage();
	}

    /// <summary>
    /// Builds the placeholder only once: a 252 by 252 image anchored at the viewport centre and
    /// moved up 386 units. Later calls only reactivate it, and nothing happens without a blankImage
    /// sprite.
    /// </summary>
    private void ShowBlankImage()
    {
        if (null == blankImage)
            return;
        if(null == blankPanel)
        {
            blankPanel = new GameObject("GridTableBlankImage");
            RectTransform rectTransform = blankPanel.AddComponent<RectTransform>();
            blankPanel.transform.SetParent(GetComponent<ScrollRect>().viewport.transform);
            rectTransform.sizeDelta = new Vector2(252, 252);
            rectTransform.anchorMin = rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            rectTransform.anchoredPosition = new Vector2(0, 386);
            Image image = blankPanel.AddComponent<Image>();
            image.sprite = blankImage;
        }
        else
        {
            blankPanel.SetActive(true);
        }
    }

    private void HideBlankImage()
    {
        if(null != blankPanel)
        {
            blankPanel.SetActive(false);
        }
    }
}
