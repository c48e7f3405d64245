/*
 * A pop-up date and time picker. Start fills the year, month, hour, minute and second fields from
 * the current clock and draws the grid. The year and month buttons rewrite those text fields and
 * then call UpdateMonth, which parses them back and redraws through ShowMonth. A day cell's
 * DateControl sets curDate and calls SelectDate, which builds a DateTime, destroys the picker and
 * passes the value to the parent DataControl. Update hides the picker when a press or touch lands
 * while the pointer is outside it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DateCalender : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	/// <summary>
	/// The day of the month that SelectDate uses. DateControl.OnClick writes it just before calling
	/// SelectDate.
	/// </summary>
	public int curDate;
	public GameObject monthCtrl;
	public GameObject yearCtrl;
	public GameObject dayContainer;
	public GameObject hourCtrl;
	public GameObject minuteCtrl;
	public GameObject secondCtrl;
	public Font font;
	public Color fontColor;
	/// <summary>
	/// Starts true, so a press that comes before any pointer-exit event leaves the picker shown.
	/// OnPointerEnter and OnPointerExit keep it current for Update.
	/// </summary>
	bool isMouseIn = true;
	void Start () {
		yearCtrl.GetComponentInChildren<InputField>().text = DateTime.Now.Year.ToString();
		monthCtrl.GetComponentInChildren<Text>().text = DateTime.Now.Month.ToString();
		hourCtrl.GetComponent<InputField>().text = DateTime.Now.Hour.ToString();
		minuteCtrl.GetComponent<InputField>().text = DateTime.Now.Minute.ToString();
		secondCtrl.GetComponent<InputField>().text = DateTime.Now.Second.ToString();
		UpdateMonth();
	}
	
	public void AddYear(){
		string year = yearCtrl.GetComponentInChildren<InputField>().text;
		// int.Parse throws on text that is not a whole number, such as an emptied field, and the
		// year then stays unchanged.
		int iYear = int.Parse(year);
		iYear ++;
		yearCtrl.GetComponentInChildren<InputField>().text = iYear + "";
		UpdateMonth();
	}
	
	public void SubYear(){
		string year = yearCtrl.GetComponentInChildren<InputField>().text;
		int iYear = int.Parse(year);
		iYear --;
		yearCtrl.GetComponentInChildren<InputField>().text = iYear + "";
		UpdateMonth();
	}
	
	int GetYear(){
		string year = yearCtrl.GetComponentInChildren<InputField>().text;
		return int.Parse(year);
	}
	
	public void AddMonth(){		
		string month = monthCtrl.GetComponentInChildren<Text>().text;
		int iMonth = int.Parse(month);
		iMonth ++;
		// Month wraps from 12 to 1 into the next year. SubMonth wraps 1 to 12 into the year before.
		if(iMonth == 13){
			iMonth = 1;
			yearCtrl.GetComponentInChildren<InputField>().text = GetYear() + 1 + "";
		}
		monthCtrl.GetComponentInChildren<Text>().text = iMonth + "";
		UpdateMonth();
	}
	
	int GetMonth(){
		string month = monthCtrl.GetComponentInChildren<Text>().text;
		return int.Parse(month);
	}
	
	public void SubMonth(){
		string month = monthCtrl.GetComponentInChildren<Text>().text;
		int iMonth = int.Parse(month);
		iMonth --;
		if(iMonth == 0){
			iMonth = 12;
			yearCtrl.GetComponentInChildren<InputField>().text = GetYear() - 1 + "";
		}
		monthCtrl.GetComponentInChildren<Text>().text = iMonth.ToString();
		UpdateMonth();
	}
	
	public void UpdateMonth(){
		int month = GetMonth();
		int year = GetYear();
		ShowMonth(year, month);
	}
	
	public void SelectDate(){
		DataControl ctr = GetComponentInParent<DataControl>();
		if(ctr != null){
			if(ctr.dataType == DataTypeId.Datetime){
				// The DateTime constructor throws if any part is out of range, for example hour
				// 24. FormatHour, FormatMinute and FormatSecond change such values to 0 only when
				// they are called.
				DateTime dateTime = new DateTime(GetYear(), GetMonth(), this.curDate, GetHour(), GetMinute(), GetSecond());
				DestroyImmediate(this.gameObject);
				ctr.SetData(dateTime);
			}
		}
	}
	
	void Update(){
		// The picker is only deactivated, not destroyed, so Start does not run again when it is
		// shown later and the fields keep their last values.
		if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0)){
			if(!isMouseIn){
				gameObject.SetActive(false);
			}
		}
	}
	
	public int GetHour(){
		return int.Parse(hourCtrl.GetComponent<InputField>().text);
	}
	
	public int GetMinute(){
		return int.Parse(minuteCtrl.GetComponent<InputField>().text);
	}
	
	public int GetSecond(){
		return int.Parse(secondCtrl.GetComponent<InputField>().text);
	}
	
	public void FormatSecond(){
		int second = int.Parse(secondCtrl.GetComponent<InputField>().text);
		// A value of 60 or more becomes 0, and {0:00} pads to two digits: 7 shows as 07 and 75 as
		// 00.
		second = (second >= 60) ? 0 : second;
		secondCtrl.GetComponent<InputField>().text = string.Format("{0:00}", second);
	}
	
	public void FormatMinute(){
		int minute = int.Parse(minuteCtrl.GetComponent<InputField>().text);
		minute = (minute >= 60) ? 0 : minute;
		minuteCtrl.GetComponent<InputField>().text = string.Format("{0:00}", minute);
	}
	
	public void FormatHour(){
		int hour = int.Parse(hourCtrl.GetComponent<InputField>().text);
		// Same as the minute and second cases, but the wrap is at 24, so 24 or more shows as 00.
		hour = (hour >= 24) ? 0 : hour;
		hourCtrl.GetComponent<InputField>().text = string.Format("{0:00}", hour);
	}
	
	/// <summary>
	/// pos indexes dayContainer's children directly. That child needs a Button and a DateControl,
	/// and the label color set here is what DateControl.OnClick checks to ignore gray days.
	/// </summary>
	public void ShowDate(int pos, int date, Color color){
		Button btn = dayContainer.transform.GetChild(pos).GetComponent<Button>();
		DateControl ctrl = btn.GetComponent<DateControl>();
		ctrl.SetDate(date);
		Text text = ctrl.GetComponentInChildren<Text>();
		text.color = color;
	}
	
	/// <summary>
	/// Children 0 to 6 are never written, and day cells start at index 7. The first day's column is
	/// its DayOfWeek, with Sunday as 0, so a month that begins on a Sunday puts day 1 at index 7.
	/// </summary>
	public void ShowMonth(int year, int month){
		int days = DateTime.DaysInMonth(year, month);
		DateTime dateTime = new DateTime(year, month, 1);
		DayOfWeek day = dateTime.DayOfWeek;
		if(day != DayOfWeek.Sunday){//需要绘制上个月的日期
			int prevDays = 0;
			// In January the previous month is December of the year before.
			if(month > 1){
				prevDays = DateTime.DaysInMonth(year, month - 1);
			}
			else{
				prevDays = DateTime.DaysInMonth(year - 1, 12);
			}
			// Worked example, a month that begins on Wednesday (3) after a 30-day month: i runs 2,
			// 1, 0 and puts 28, 29, 30 in gray at indices 7, 8, 9. Day 1 then goes to index 10.
			for(int i = (int)day - 1; i >= 0; i --){
				ShowDate((int)day - i + 6, prevDays - i, Color.gray);
			}
		}
		for(int i = 1; i <= days; i ++){
			ShowDate((int)day + i + 6, i, Color.black);
		}
		// This is the index after the month's last day. In the Wednesday example with 30 days the
		// last day sits at 39, so gray 1, 2, … fill index 40 up to the last child.
		int pos = (int)day + days + 7;
		int date = 1;
		while(pos < dayContainer.transform.childCount){
			ShowDate(pos, date, Color.gray);
			pos ++;
			date ++;
		}
	}
	
	public void OnPointerEnter(PointerEventData eventData){
		isMouseIn = true;
	}
	
	public void OnPointerExit(PointerEventData eventData){
		isMouseIn = false;
	}
}
