/*
 * One day cell of the calendar grid. SetDate shows and keeps a day number, and OnClick passes that
 * number to the parent DateCalender unless the label is gray, the color ShowDate gives to days
 * outside the shown month.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 功能描述  日期格子控制类
/// </summary>
public class DateControl : MonoBehaviour {
	int curDate;
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	public void SetDate(int date){
		Text text = GetComponentInChildren<Text>();
		text.text = date.ToString();
		curDate = date;
	}
	
	public int GetDate(){
		return curDate;
	}
	
	public void OnClick(){
		if(GetComponentInChildren<Text>().color == Color.gray){
			return;
		}
		
		DateCalender dc = GetComponentInParent<DateCalender>();
		if(dc != null){
			dc.curDate = curDate;
			dc.SelectDate();
		}
		else{
			print("DateCalender is null");
		}
	}
}
