/*
 * Binds one data field to a UI element and keeps the two in step. GetData reads the element's
 * current value according to dataType: one Toggle, a set of Toggles, or an InputField or Text.
 * SetData writes a value back, and for images it loads the file from a local cache or from the
 * server. VerifyData and VerifyDataZX run the rules list against the value GetData returns and
 * stop at the first rule that fails. Clicks open a picker built from calenderControl, start image
 * selection, or show a large image. Setting dataChanged to true also moves the status of the
 * parent DataRow forward.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//数据到界面的绑定控件
public class DataControl : MonoBehaviour, IPointerClickHandler, IPointerDownHandler {

	//数据类型标记
	[SerializeField]
	public DataTypeId dataType;

	//验证规则组标记
	public List<  CheckRoule> rules;

	//绑定数据字段标记
	[SerializeField]
	public string dataField;

	//数据修改标识
	private bool _dataChanged = false;
	[SerializeField]
	public bool dataChanged
	{
		// Only the setter has side effects; reading the flag never touches the row.
		get { return _dataChanged; }
		set
		{
			_dataChanged = value;
			// Only true moves the row status; setting false just clears the flag.
			if (value)
			{
				DataRow row = GetComponentInParent<DataRow>();
				if (row != null)
				{
					// Enum arithmetic moves NewRow or OldRow to the member declared right after it
					// in RowStatus; rows in any other status keep their status.
					if (row.rowStatus == RowStatus.NewRow || row.rowStatus == RowStatus.OldRow)
					{
						row.rowStatus = row.rowStatus + 1;
					}
				}
			}
		}
	}

	[SerializeField]
	private GameObject calenderControl;
	/// <summary>
	/// Used for more than dates: GetData uses it as the short date pattern when parsing, and
	/// SetData uses it as the format string for Datetime, Float and Number values.
	/// </summary>
	public string DateTimeFormat = string.Empty;
	/// <summary>
	/// Prefab that ShowDetailPanel creates at most once per control; detailInst keeps that instance
	/// so later calls only show or hide it.
	/// </summary>
	public GameObject detailPanel;
	private GameObject detailInst;

	/// <summary>
	/// Public, so an instance assigned from outside stops InitDropDown from creating another one.
	/// </summary>
	public GameObject DateScrollInst;

	void Start()
	{
		// Built in a coroutine so the picker is created only after the first frame ends.
		StartCoroutine(InitDropDown());
	}

	//初始化下拉控件
	private IEnumerator InitDropDown()
	{
		// Waiting until the end of the frame means a value set through SetData earlier in the same
		// frame is what GetData reads below.
		yield return new WaitForEndOfFrame();

		//获取日期组件
		if(calenderControl!=null&&DateScrollInst==null)
		{
			// The picker is placed under the root canvas rather than under this control, so the
			// control's own layout does not move or clip it.
			GameObject canvas = MessageBox.GetRootCanvas();
			//实例化一个日期滚轮控件
			DateScrollInst = Instantiate(calenderControl,canvas.transform);
			DateScrollInst.SetActive(false);
			DateScrollInst.transform.localScale = new Vector3(1f, 1f, 1f);
			//固定它的位置到中底部
			RectTransform rtran = DateScrollInst.GetComponent<RectTransform>();
			// The size is read while anchors are collapsed to the centre, so sizeDelta.y holds the
			// real height. The anchors are then moved to bottom-centre, the offsets zeroed and the
			// height given back, as the pickers count their rows from it.
			rtran.anchorMin = rtran.anchorMax = new Vector2(0.5f, 0.5f);
			float height = rtran.sizeDelta.y;
			rtran.anchorMin = rtran.anchorMax = new Vector2(0.5f, 0.0f);
			rtran.offsetMin = rtran.offsetMax = new Vector2(0.0f, 0f);
			rtran.sizeDelta = new Vector2(rtran.sizeDelta.x, height);
			//查找其中的日期滚轮组件
			DataInputer input = DateScrollInst.GetComponent<DataInputer>();
			if (input != null)
			{
				// The back-reference tells the picker which control to write into; the click path
				// refreshes it the same way but calls InitData instead of InitControl.
				input.destDataControl = this;
				//赋值原来的数据
				var orginValue = this.GetData();
				if(orginValue!=null)
				{
					// The picker receives the value as text, so a Datetime arrives as
					// DateTime.ToString() in the current culture.
					input.orginData = orginValue.ToString();
				}
				else
				{
					input.orginData = null;
				}
				input.InitControl();
			}
		}

		yield break;
	}

	void Update()
	{
	}

	//输入类型
	public  void InputTypeSet(){
		if(gameObject.GetComponent<InputField>()!=null)
		{
			// Only integer and decimal content types switch to the NamePhonePad keyboard; every
			// other content type keeps its keyboard.
			if (gameObject.GetComponent<InputField>().contentType == InputField.ContentType.IntegerNumber || gameObject.GetComponent<InputField>().contentType == InputField.ContentType.DecimalNumber)
			{
				gameObject.GetComponent<InputField>().keyboardType = TouchScreenKeyboardType.NamePhonePad;
			}
		}
	}

	//数据验证 
	public bool VerifyDataZX(GameObject message)
	{
		// The message object is hidden first, so a passing check leaves no old message on screen.
		message.SetActive(false);
		if (this.rules == null || this.rules.Count <= 0)
		{
			return true;
		}

		// The value is read once and shared by all rules, except normalRegex, which reads raw text
		// itself.
		object value = this.GetData();
		//逐个验证规则
		bool verifyResult = true;
		// Rules run in list order. The first failure returns at once, so later rules and their
		// messages are never evaluated.
		foreach (CheckRoule roule in this.rules)
		{
			switch (roule.compare)
			{
				//是否必需
				case CompareOper.required:
					// A null value, an empty string or whitespace fails; for example "  " trims to
					// length 0.
					if (value == null || value.ToString().Trim().Length <= 0)
					{
						verifyResult = false;
					}
					break;
				//大于
				case CompareOper.bigger:
					verifyResult = CheckBigger(value, roule.compareValue);
					break;
				//等于
				case CompareOper.equal:
					verifyResult = CheckEqual(value, roule.compareValue);
					break;
				//不等于
				case CompareOper.notEqual:
					verifyResult = CheckNotEqual(value, roule.compareValue);
					break;
				//小于
				case CompareOper.smaller:
					verifyResult = CheckSmaller(value, roule.compareValue);
					break;
				//不大于
				case CompareOper.notBigger:
					verifyResult = CheckNotBigger(value, roule.compareValue);
					break;
				//不小于
				case CompareOper.notSmaller:
					verifyResult = CheckNotSmaller(value, roule.compareValue);
					break;
				//长度不大于
				case CompareOper.lengthNoBigger:
					verifyResult = CheckLengthNotBigger(value, roule.compareValue);
					break;
				//长度不小于
				case CompareOper.lengthNoSmaller:
					verifyResult = CheckLengthNotSmaller(value, roule.compareValue);
					break;
				//包含
				case CompareOper.include:
					verifyResult = CheckInclude(value, roule.compareValue);
					break;
				//类型判断
				case CompareOper.dataType:
					verifyResult = CheckDataType(value);
					break;
				//长度等于
				case CompareOper.lengthEqual:
					verifyResult = CheckLengthEqual(value, roule.compareValue);
					break;
				//长度大于
				case CompareOper.lengthBigger:
					verifyResult = CheckLengthBigger(value, roule.compareValue);
					break;
				//长度小于
				case CompareOper.lengthSmaller:
					verifyResult = CheckLengthSmaller(value, roule.compareValue);
					break;
				//不包含
				case CompareOper.notInclude:
					verifyResult = CheckNotInclude(value, roule.compareValue);
					break;
				case CompareOper.normalRegex:
					// Works on untrimmed text from the InputField on this object, or else from the
					// first child Text, and falls back to an empty string when neither exists.
					string currentValue = string.Empty;
					InputField input = GetComponent<InputField>();
					if (input != null)
					{
						currentValue = input.text;
					}
					else
					{
						Text text = GetComponentInChildren<Text>();
						if (text != null)
						{
							currentValue = text.text;
						}
					}
					// IsMatch succeeds on a match anywhere in the text unless the pattern is
					// anchored; for example "\d" matches "a1", and "^\d+$" does not.
					verifyResult = Regex.IsMatch(currentValue, roule.compareValue);
					break;
				// A rule kind with no case keeps verifyResult true, so it passes.
				default:
					print("规则检查尚未完成，待更新DataControl组件");
					break;
			}

			if (!verifyResult)
			{
				message.SetActive(true);
				// The message object must carry a CDataWindow; the failing rule's noteMessage goes
				// into its "message" field.
				message.GetComponent<CDataWindow>().SetData("message", roule.noteMessage);
				return false;
			}
		}

		return true;
	}

	//数据验证
	public bool VerifyData()
	{
		// Same rule dispatch as VerifyDataZX, but a failure is shown through
		// MessageBox.ShowMessage, and there is no message object to hide first.
		if (this.rules == null || this.rules.Count <= 0)
		{
			return true;
		}
	
		object value = this.GetData();
		//逐个验证规则
		bool verifyResult = true;
        foreach (CheckRoule roule in this.rules)
        {
            switch (roule.compare)
            {
                //是否必需
                case CompareOper.required:
                    if (value == null || value.ToString().Trim().Length <= 0)
                    {
                        verifyResult = false;
                    }
                    break;
                //大于
                case CompareOper.bigger:
                    verifyResult = CheckBigger(value, roule.compareValue);
                    break;
                //等于
                case CompareOper.equal:
                    verifyResult = CheckEqual(value, roule.compareValue);
                    break;
                //不等于
                case CompareOper.notEqual:
                    verifyResult = CheckNotEqual(value, roule.compareValue);
                    break;
                //小于
                case CompareOper.smaller:
                    verifyResult = CheckSmaller(value, roule.compareValue);
                    break;
                //不大于
                case CompareOper.notBigger:
                    verifyResult = CheckNotBigger(value, roule.compareValue);
                    break;
                //不小于
                case CompareOper.notSmaller:
                    verifyResult = CheckNotSmaller(value, roule.compareValue);
                    break;
                //长度不大于
                case CompareOper.lengthNoBigger:
                    verifyResult = CheckLengthNotBigger(value, roule.compareValue);
                    break;
                //长度不小于
                case CompareOper.lengthNoSmaller:
                    verifyResult = CheckLengthNotSmaller(value, roule.compareValue);
                    break;
                //包含
                case CompareOper.include:
                    verifyResult = CheckInclude(value, roule.compareValue);
                    break;
                //类型判断
                case CompareOper.dataType:
                    verifyResult = CheckDataType(value);
                    break;
                //长度等于
                case CompareOper.lengthEqual:
                    verifyResult = CheckLengthEqual(value, roule.compareValue);
                    break;
                //长度大于
                case CompareOper.lengthBigger:
                    verifyResult = CheckLengthBigger(value, roule.compareValue);
                    break;
                //长度小于
                case CompareOper.lengthSmaller:
                    verifyResult = CheckLengthSmaller(value, roule.compareValue);
                    break;
                //不包含
                case CompareOper.notInclude:
                    verifyResult = CheckNotInclude(value, roule.compareValue);
                    break;
                case CompareOper.normalRegex:
                    string currentValue = string.Empty;
                    InputField input = GetComponent<InputField>();
                    if (input != null)
                    {
                        currentValue = input.text;
                    }
                    else
                    {
                        Text text = GetComponentInChildren<Text>();
                        if (text != null)
                        {
                            currentValue = text.text;
                        }
                    }
                    verifyResult = Regex.IsMatch(currentValue, roule.compareValue);
                    break;
                default:
                    print("规则检查尚未完成，待更新DataControl组件");
                    break;
            }

		    if(!verifyResult)
		    {
                // Only the first failing rule's noteMessage is shown, because the method returns
                // straight after it.
                MessageBox.ShowMessage(roule.noteMessage, "蓝海物流——温馨提示");
			    return false;
		    }
        }

        return true;
	}

	//检查两个对象的值是否相等
	public bool CheckEqual(object value, string compareValue)
	{
		// Both strings are parsed to the type given by dataType and then compared. A parse error,
		// or a null value (the ToString call throws), is caught and gives false. Image always
		// passes, and types without a case print a note and pass.
		switch (this.dataType)
		{
			case DataTypeId.Bool:
				try
				{
					bool v1 = bool.Parse(compareValue);
					bool v2 = bool.Parse(value.ToString());
					if (v1 != v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.LongText:
			case DataTypeId.ShortText:
				try
				{
					if (value.ToString() != compareValue)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Datetime:
				try
				{
					DateTime v1 = System.DateTime.Parse(compareValue);
					DateTime v2 = System.DateTime.Parse(value.ToString());
					if (v1 != v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Float:
				try
				{
					float v1 = float.Parse(compareValue);
					float v2 = float.Parse(value.ToString());
					if (v1 != v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Image:
				return true;
			case DataTypeId.Number:
				try
				{
					// Comparing as long ignores leading zeros, so "007" equals "7".
					long v1 = long.Parse(compareValue);
					long v2 = long.Parse(value.ToString());
					if (v1 != v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Money:
				try
				{
					// Money is compared as double here, while the ordering checks parse Money as
					// float.
					double v1 = double.Parse(compareValue);
					double v2 = double.Parse(value.ToString());
					if (v1 != v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			default:
				print("规则检查尚未完成，待更新DataControl组件");
				break;
		}

		return true;
	}

	//检查两个对象的值是否不等
	public bool CheckNotEqual(object value, string compareValue)
	{
		// Mirror of CheckEqual. A value that cannot be parsed returns false here too, so it fails
		// both the equal rule and the notEqual rule.
		switch (this.dataType)
		{
			case DataTypeId.Bool:
				try
				{
					bool v1 = bool.Parse(compareValue);
					bool v2 = bool.Parse(value.ToString());
					if (v1 == v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.LongText:
			case DataTypeId.ShortText:
				try
				{
					if (value.ToString() == compareValue)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Datetime:
				try
				{
					DateTime v1 = System.DateTime.Parse(compareValue);
					DateTime v2 = System.DateTime.Parse(value.ToString());
					if (v1 == v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Float:
				try
				{
					float v1 = float.Parse(compareValue);
					float v2 = float.Parse(value.ToString());
					if (v1 == v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Image:
				return true;
			case DataTypeId.Number:
				try
				{
					long v1 = long.Parse(compareValue);
					long v2 = long.Parse(value.ToString());
					if (v1 == v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Money:
				try
				{
					float v1 = float.Parse(compareValue);
					float v2 = float.Parse(value.ToString());
					if (v1 == v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			default:
				print("规则检查尚未完成，待更新DataControl组件");
				break;
		}

		return true;
	}

	//检查两个对象的值是否小于
	public bool CheckSmaller(object value, string compareValue)
	{
		// v1 is the rule's value and v2 is the field's value, and the check passes only when v2 <
		// v1. For example, Number with rule "10" and value "9" passes; value "10" fails.
		switch (this.dataType)
		{
			case DataTypeId.Bool:
				try
				{
					bool v1 = bool.Parse(compareValue);
					bool v2 = bool.Parse(value.ToString());
					if (v1 != v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.LongText:
			case DataTypeId.ShortText:
				try
				{
					// Text is compared by the length of the rule string itself, not by a number
					// parsed from it: rule "abcd" and value "abc" give 3 < 4 and pass.
					if (value.ToString().Length >= compareValue.Length)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Datetime:
				try
				{
					DateTime v1 = System.DateTime.Parse(compareValue);
					DateTime v2 = System.DateTime.Parse(value.ToString());
					// Only a date strictly earlier than the rule date passes; an equal date fails.
					if (v1 <= v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Float:
				try
				{
					float v1 = float.Parse(compareValue);
					float v2 = float.Parse(value.ToString());
					if (v1 <= v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Image:
				return true;
			case DataTypeId.Number:
				try
				{
					long v1 = long.Parse(compareValue);
					long v2 = long.Parse(value.ToString());
					if (v1 <= v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Money:
				try
				{
					float v1 = float.Parse(compareValue);
					float v2 = float.Parse(value.ToString());
					if (v1 <= v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			default:
				print("规则检查尚未完成，待更新DataControl组件");
				break;
		}

		return true;
	}

	//检查两个对象的值是否不小于
	public bool CheckNotSmaller(object value, string compareValue)
	{
		// Passes when the value is not below the rule value (v1 > v2 fails). Bool always passes.
		switch (this.dataType)
		{
			case DataTypeId.Bool:
				return true;
			case DataTypeId.LongText:
			case DataTypeId.ShortText:
				try
				{
					// The length of the rule string is the threshold: rule "ab" and value "a"
					// gives 1 < 2 and fails.
					if (value.ToString().Length < compareValue.Length)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Datetime:
				try
				{
					DateTime v1 = System.DateTime.Parse(compareValue);
					DateTime v2 = System.DateTime.Parse(value.ToString());
					if (v1 > v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Float:
				try
				{
					float v1 = float.Parse(compareValue);
					float v2 = float.Parse(value.ToString());
					if (v1 > v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Image:
				return true;
			case DataTypeId.Number:
				try
				{
					long v1 = long.Parse(compareValue);
					long v2 = long.Parse(value.ToString());
					if (v1 > v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Money:
				try
				{
					float v1 = float.Parse(compareValue);
					float v2 = float.Parse(value.ToString());
					if (v1 > v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			default:
				print("规则检查尚未完成，待更新DataControl组件");
				break;
		}

		return true;
	}

	//检查两个对象的值是否不大于
	public bool CheckNotBigger(object value, string compareValue)
	{
		// Passes when the value is not above the rule value (v1 < v2 fails). For text, the value's
		// length must not exceed the length of the rule string.
		switch (this.dataType)
		{
			case DataTypeId.Bool:
				return true;
			case DataTypeId.LongText:
			case DataTypeId.ShortText:
				try
				{
					if (value.ToString().Length > compareValue.Length)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Datetime:
				try
				{
					DateTime v1 = System.DateTime.Parse(compareValue);
					DateTime v2 = System.DateTime.Parse(value.ToString());
					if (v1 < v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Float:
				try
				{
					float v1 = float.Parse(compareValue);
					float v2 = float.Parse(value.ToString());
					if (v1 < v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Image:
				return true;
			case DataTypeId.Number:
				try
				{
					long v1 = long.Parse(compareValue);
					long v2 = long.Parse(value.ToString());
					if (v1 < v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Money:
				try
				{
					float v1 = float.Parse(compareValue);
					float v2 = float.Parse(value.ToString());
					if (v1 < v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			default:
				print("规则检查尚未完成，待更新DataControl组件");
				break;
		}

		return true;
	}

	//检查对象的值包含于
	public bool CheckInclude(object value, string compareValue)
	{
		// Only text and NumberSequence are tested; every other dataType passes.
		if (this.dataType == DataTypeId.LongText ||
			this.dataType == DataTypeId.ShortText ||
			this.dataType == DataTypeId.NumberSequence)
		{
			// IndexOf(string) is culture-sensitive, and the match is case-sensitive: rule "ab"
			// fails on "xAB".
			if (value.ToString().IndexOf(compareValue) < 0)
			{
				return false;
			}
		}

		return true;
	}

	//检查对象的值不包含于
	public bool CheckNotInclude(object value, string compareValue)
	{
		// Passes when the rule text does not occur in the value; dataTypes outside the three
		// listed always pass.
		if (this.dataType == DataTypeId.LongText ||
			this.dataType == DataTypeId.ShortText ||
			this.dataType == DataTypeId.NumberSequence)
		{
			if (value.ToString().IndexOf(compareValue) >= 0)
			{
				return false;
			}
		}

		return true;
	}

	//检查长度小于
	public bool CheckLengthSmaller(object value, string compareValue)
	{
		// The length is counted with StrinBytesCount and the rule value is parsed as int. A null
		// value passes. Unlike the three length checks further down, this one and CheckLengthEqual
		// also cover NumberSequence.
		if (this.dataType == DataTypeId.LongText ||
			this.dataType == DataTypeId.ShortText ||
			this.dataType == DataTypeId.NumberSequence)
		{
			if (value != null)
			{
				return this.StrinBytesCount(value.ToString()) < int.Parse(compareValue);
			}
		}
		return true;
	}

	//检查字符串长度等于
	public bool CheckLengthEqual(object value, string compareValue)
	{
		if (this.dataType == DataTypeId.LongText ||
			this.dataType == DataTypeId.ShortText ||
			this.dataType == DataTypeId.NumberSequence)
		{
			if (value != null)
			{
				// int.Parse is not guarded, so a rule value that is not a number throws out of the
				// verify loop.
				return this.StrinBytesCount(value.ToString()) == int.Parse(compareValue);
			}
		}
		return true;
	}

	//获取字符串所占字节数，非ASCII字符按2个字节计算
	public int StrinBytesCount(string destStr)
	{
		// Each UTF-16 char becomes one ASCII byte, which makes the count a char count weighted by
		// ASCII-ness; for example "ab中" gives 1+1+2 = 4.
		int intLength = 0;
		//按ASCII编码，无法编码的字符会变为'?'
		byte[] bs = Encoding.ASCII.GetBytes(destStr);     
		foreach (byte b in bs)
		{
			//'?'按2个字节计算，其余按1个字节计算
			if (b == '?')  
				intLength += 2;  
			else         
			   intLength += 1;
		}
		return intLength;
	}

	//检查长度大于
	public bool CheckLengthBigger(object value, string compareValue)
	{
		// Covers only LongText and ShortText; a NumberSequence field always passes.
		if (this.dataType == DataTypeId.LongText||
			this.dataType == DataTypeId.ShortText)
		{
			if (value != null)
			{
				return this.StrinBytesCount(value.ToString()) > int.Parse(compareValue);
			}
		}
		return true;
	}

	//检查长度不小于
	public bool CheckLengthNotSmaller(object value, string compareValue)
	{
		if (this.dataType == DataTypeId.LongText||
			this.dataType == DataTypeId.ShortText)
		{
			if (value != null)
			{
				// Inclusive bound: with rule "4", "ab中" (count 4) passes and "abc" (count 3)
				// fails.
				return this.StrinBytesCount(value.ToString()) >= int.Parse(compareValue);
			}
		}
		return true;
	}

	//检查长度不大于
	public bool CheckLengthNotBigger(object value, string compareValue)
	{
		if (this.dataType == DataTypeId.LongText||
			this.dataType == DataTypeId.ShortText)
		{
			if (value != null)
			{
				return this.StrinBytesCount(value.ToString()) <= int.Parse(compareValue);
			}
		}

		return true;
	}

	//检查两个对象的值是否大于
	public bool CheckBigger(object value, string compareValue)
	{
		// Passes only when the field's value is strictly greater than the rule's. Bool and Image
		// always pass.
		switch (this.dataType)
		{
			case DataTypeId.Bool:
				return true;
			case DataTypeId.LongText:
			case DataTypeId.ShortText:
				try
				{
					// Unlike the other ordering checks, the text case parses the rule as a number:
					// rule "5" and value "abcdef" gives 6 > 5 and passes.
					if (value.ToString().Length <= int.Parse(compareValue))
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Datetime:
				try
				{
					DateTime v1;
					//判断特殊情况
					if(compareValue=="DateTime.Now")
					{
						// "DateTime.Now" means today at midnight, so any time later than 00:00
						// today passes, including a time earlier today than the moment of
						// checking.
						v1 = System.DateTime.Now.Date;
					}
					else
					{
						v1 = System.DateTime.Parse(compareValue);
					}
					DateTime v2 = System.DateTime.Parse(value.ToString());
					if (v1 >= v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Float:
				try
				{
					float v1 = float.Parse(compareValue);
					float v2 = float.Parse(value.ToString());
					if (v1 >= v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Image:
				return true;
			case DataTypeId.Number:
				try
				{
					long v1 = long.Parse(compareValue);
					long v2 = long.Parse(value.ToString());
					if (v1 >= v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Money:
				try
				{
					float v1 = float.Parse(compareValue);
					float v2 = float.Parse(value.ToString());
					if (v1 >= v2)
					{
						return false;
					}
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			default:
				print("规则检查尚未完成，待更新DataControl组件");
				break;
		}

		return true;
	}

	//检查数据类型是否正确
	public bool CheckDataType(object value)
	{
		// Checks only that the value parses as the declared type. Bool and text always pass, and a
		// type without a case prints a note and passes.
		switch (this.dataType)
		{
			case DataTypeId.Bool:
			case DataTypeId.LongText:
			case DataTypeId.ShortText:
				return true;
			case DataTypeId.Datetime:
				try
				{
					System.DateTime.Parse(value.ToString());
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Image:
				string imagePath = value.ToString();
				// The path must name an existing file before the extension test.
				FileInfo fileInfo = new FileInfo(imagePath);
				if (!fileInfo.Exists)
				{
					return false;
				}
				// Extensions are compared in lower case, so "A.JPG" is accepted.
				imagePath = imagePath.ToLower();
				if (!imagePath.EndsWith(".jpg") &&
						!imagePath.EndsWith(".png") &&
						!imagePath.EndsWith(".gif") &&
						!imagePath.EndsWith(".bmp") &&
						!imagePath.EndsWith(".jpeg"))
				{
					return false;
				}
				break;
			case DataTypeId.Number:
				try
				{
					long.Parse(value.ToString());
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Float:
				try
				{
					float.Parse(value.ToString());
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			case DataTypeId.Money:
				try
				{
					float.Parse(value.ToString());
					// At most two digits may follow the decimal point: "12.34" has pos 2 and
					// length 5, and 2 < 2 is false, so it passes; "12.345" has 2 < 3, so it fails.
					// A leading "." (pos 0) skips this test.
					int pos = value.ToString().IndexOf('.');
					if (pos > 0 && pos < value.ToString().Length - 3)
					{
						return false;
					}
				}
				catch (Exception)
				{
					return false;
				}
				break;
			default:
				print("规则检查尚未完成，待更新DataControl组件");
				break;
		}

		return true;
	}

	//从视图中取出所绑定的数据
	public object GetData()
	{
		// Returns a bool for Bool, a trimmed string for SingleChoice, and a List<string> for
		// MultiChoice. Datetime gives a DateTime or null; every other type gives the trimmed text,
		// so the Check methods parse strings rather than typed numbers.
		switch (this.dataType)
		{
			case DataTypeId.Bool:
				Toggle singleToggle = GetComponentInChildren<Toggle>();
				if (singleToggle != null)
				{
					return singleToggle.isOn;
				}
				// With no Toggle present, the Bool value reads as false instead of null.
				return false;
			case DataTypeId.SingleChoice:
				Toggle[] toogles = GetComponentsInChildren<Toggle>();
				// The label of the first toggle that is on is returned; an empty string means none
				// is on.
				foreach (Toggle tg in toogles)
				{
					if (tg.isOn)
					{
						Text ctlText = tg.GetComponentInChildren<Text>();
						if (ctlText.text != null)
						{
							return ctlText.text.Trim();
						}
					}
				}
				return string.Empty;
			case DataTypeId.MultiChoice:
				List<string> values = new List<string>();
				Toggle[] toggleGroup = GetComponentsInChildren<Toggle>();
				foreach (Toggle tg in toggleGroup)
				{
					if (tg.isOn)
					{
						Text ctrlText = tg.GetComponentInChildren<Text>();
						if (ctrlText.text != null)
						{
							values.Add(ctrlText.text.Trim());
						}
					}
				}
				return values;
		}

		string strvalue = string.Empty;
		// GetComponentInChildren also searches this object, so its own InputField wins over a
		// child's, and a Text is used only when no InputField exists.
		InputField ctrl = GetComponentInChildren<InputField>();
		if (ctrl == null)
		{
			Text ctrlText = GetComponentInChildren<Text>();
			if (ctrlText != null)
			{
				strvalue = ctrlText.text;
			}
		}
		else
		{
			strvalue = ctrl.text;
		}

		//日期类型特殊转换
		if (this.dataType == DataTypeId.Datetime)
		{
			if (strvalue != null && strvalue.Trim().Length > 0)
			{
				// DateTimeFormat becomes the short date pattern. Text that does not parse throws
				// out of GetData, and so out of the verify methods that call it.
				DateTimeFormatInfo dateFormat = new DateTimeFormatInfo();
				dateFormat.ShortDatePattern = this.DateTimeFormat;
				return DateTime.Parse(strvalue.Trim(), dateFormat);
			}
			else
			{
				return null;
			}
		}

		// Every type without its own branch comes back as trimmed text.
		if (strvalue != null)
		{
			return strvalue.Trim();
		}
		else
		{
			return null;
		}
	}

	//把数据设置到视图中
	public void SetData(object data)
	{
		switch (this.dataType)
		{
			case DataTypeId.Bool:
				Toggle singleToggle = GetComponentInChildren<Toggle>();
				if (singleToggle != null)
				{
					// A null or empty value turns the toggle off. bool.Parse ignores case, so
					// "True" and "false" both work; any other text throws.
					if (data != null &&
						data.ToString().Length > 0)
					{
						singleToggle.isOn = bool.Parse(data.ToString());
					}
					else
					{
						singleToggle.isOn = false;
					}
				}
				break;
			case DataTypeId.SingleChoice:
				Toggle[] toggles = GetComponentsInChildren<Toggle>();
				// Turns on only the first toggle whose label equals the data exactly, without
				// trimming; the other toggles are not changed here.
				foreach (Toggle tg in toggles)
				{
					if (tg.GetComponentInChildren<Text>().text == data.ToString())
					{
						tg.isOn = true;
						break;
					}
				}
				break;
			case DataTypeId.MultiChoice:
				try
				{
					// If data is not a List<string>, the cast throws, the catch swallows it, and
					// every toggle keeps its state.
					List<string> values = (List<string>)data;
					Toggle[] toggleGroup = GetComponentsInChildren<Toggle>();
					foreach (Toggle tg in toggleGroup)
					{
						// Labels are compared untrimmed, while GetData trims them, so a label with
						// padding reads back but never matches here.
						if (values.Contains(tg.GetComponentInChildren<Text>().text))
						{
							tg.isOn = true;
						}
						else
						{
							tg.isOn = false;
						}
					}
				}
				catch (Exception)
				{

				}
				break;
			case DataTypeId.Image:
				RawImage imageComponent = GetComponentInChildren<RawImage>();
				//图片控件不存在，需要在当前位置上实例化一个
				if (imageComponent == null)
				{
					GameObject insCrop = new GameObject();

					insCrop.transform.SetParent(transform);
					insCrop.transform.localPosition = new Vector3(0, 0, 0);
					insCrop.transform.localScale = new Vector3(1, 1, 1);
					insCrop.AddComponent<RectTransform>();
					// The new child carries an ImageCallBcak, which ChooseImage looks for, so
					// choosing an image later reuses this object.
					insCrop.AddComponent<ImageCallBcak>().ImageLoadedFromWeb = true;
					// The GUID name is unique under the canvas, and ChooseImage hands it to the
					// native call as the name of the callback object.
					insCrop.name = Guid.NewGuid().ToString("D");
					// A zero sizeDelta on this control falls back to the parent's size for the
					// image.
					if (this.transform.GetComponent<RectTransform>().sizeDelta == new Vector2(0f, 0f))
					{
						insCrop.GetComponent<RectTransform>().sizeDelta = transform.parent.GetComponent<RectTransform>().sizeDelta;
					}
					else
					{
						insCrop.GetComponent<RectTransform>().sizeDelta = transform.GetComponent<RectTransform>().sizeDelta;
					}
					imageComponent = insCrop.AddComponent<RawImage>();
				}

				//如果数据为空，直接显示一个空白图片
				if (data == null || data.ToString().Trim().Length <= 0)
				{
					imageComponent.texture = null;
					return;
				}
				//记录图片的服务器路径
				string serverSavePath = data.ToString();
				// The server path is kept in the Text of a child named "bigImagePath";
				// OnPointerClick reads it to build the large-image address.
				if (this.transform.FindChild("bigImagePath") == null)
				{
					GameObject savePathObject = new GameObject();
					savePathObject.name = "bigImagePath";
					savePathObject.transform.SetParent(this.transform);
					savePathObject.transform.localPosition = new Vector3(0, 0, 0);
					savePathObject.transform.localScale = new Vector3(1, 1, 1);
					savePathObject.AddComponent<RectTransform>();
					savePathObject.AddComponent<Text>().text = serverSavePath;
				}
				else
				{
					GameObject savePathObject = this.transform.FindChild("bigImagePath").gameObject;
					savePathObject.name = "bigImagePath";
					savePathObject.transform.SetParent(this.transform);
					savePathObject.transform.localPosition = new Vector3(0, 0, 0);
					savePathObject.transform.localScale = new Vector3(1, 1, 1);
					RectTransform rect = savePathObject.GetComponent<RectTransform>();
					savePathObject.GetComponent<Text>().text = serverSavePath;
				}
				//图片路径：从图片路径串知道远程路径：/UpLoadFile/draft/image/77544402-c5bb-46ec-a64f-54596b9ca0ab.png
				string[] path = serverSavePath.Split('/');
				//图片文件名
				string filename = path[path.Length - 1];
				//本地图片储存路径
				string realPath = Application.persistentDataPath + "/" + filename;
				//在本机中判断是否有保存图片
				if (File.Exists(realPath))
				{
					var www = new WWW("file://" + realPath);
					// Waits for the file to be read, as the download below waits.
					while (!www.isDone)
					{
						new WaitForSeconds(0.3f);
					}
					imageComponent.texture = www.texture;
				}
				else
				{
					//没有就网络请求获取图片
					WWW www = new WWW(CWebServiceClient.serverUrl + serverSavePath);
					while (!www.isDone)
					{
						new WaitForSeconds(0.3f);
					}
					// On error the image keeps its current texture and nothing is written to the
					// cache.
					if (www.error == null || www.error.Length <= 0)
					{
						//获取图片
						imageComponent.texture = www.texture;
						//保存图片
						SaveTexture(www.texture, realPath);
					}
				}
				break;
			default:
				// Datetime, Float, Number and text types all land here. A null value writes an
				// empty string, and a value that fails the Parse for its type throws.
				InputField txtCtrl = GetComponentInChildren<InputField>();
				string filltext = string.Empty;
				if (data != null)
				{
					//判断数据类型、日期类型使用，当数据是日期类型时，指定输出格式
					if (this.dataType == DataTypeId.Datetime)
					{
						DateTime filldateTime = System.DateTime.Parse(data.ToString());
						if (this.DateTimeFormat != null && this.DateTimeFormat.Trim().Length > 0)
						{
							filltext = filldateTime.ToString(this.DateTimeFormat);
						}
						else
						{
							// Without DateTimeFormat, dates are shown with seconds, for example
							// "2020-01-02 03:04:05".
							filltext = filldateTime.ToString("yyyy-MM-dd HH:mm:ss");
						}
					}
					else if (this.dataType == DataTypeId.Float)
					{
						float fillfloat = float.Parse(data.ToString());
						if (this.DateTimeFormat != null && this.DateTimeFormat.Trim().Length > 0)
						{
							// DateTimeFormat is used as a numeric format here: "0.00" turns 3.5
							// into "3.50".
							filltext = fillfloat.ToString(this.DateTimeFormat);
						}
						else
						{
							filltext = data.ToString();
						}
					}
					else if (this.dataType == DataTypeId.Number)
					{
						long fillnumber = long.Parse(data.ToString());
                        if (this.DateTimeFormat != null && this.DateTimeFormat.Trim().Length > 0)
						{
							filltext = fillnumber.ToString(this.DateTimeFormat);
						}
						else
						{
							filltext = data.ToString();
						}
					}
					else
					{
						filltext = data.ToString();
					}
				}

				if (txtCtrl != null)
				{
					txtCtrl.text = filltext;
				}
				else
				{
					Text txtCtrl2 = GetComponentInChildren<Text>();
					if (txtCtrl2 != null)
					{
						txtCtrl2.text = filltext;
						// Only the Text path can show the detail panel; an InputField never does.
						ShowDetailPanel(txtCtrl2, filltext);
					}
					else
					{
						//既没有输入框也没有显示标签,那么创建一个默认的显示标签
						GameObject labInst = new GameObject();
						labInst.transform.SetParent(this.transform);
						// The new label is a child of this control, so later GetData and SetData
						// calls find it through GetComponentInChildren.
						labInst.AddComponent<Text>().text = filltext;
					}
				}
				break;
		}
    }

	private void ShowDetailPanel(Text txt,string data)
	{
		if(detailPanel==null)
		{
			return;
		}

		// Width is estimated as characters times font size, e.g. 10 chars at size 28 gives 280. If
		// that exceeds the Text's width the panel is shown, otherwise it is hidden.
		int length = data.Length * txt.fontSize;
		if(length>txt.GetComponent<RectTransform>().sizeDelta.x)
		{
			if(detailInst!=null)
			{
				detailInst.SetActive(true);
			}
			else
			{
				// The panel becomes a child of the Text, so it moves with it. Its width is 4.6
				// font sizes, and its height matches the Text.
				detailInst = GameObject.Instantiate(detailPanel,txt.transform);
				detailInst.transform.localScale = new Vector3(1f,1f,1f);
				detailInst.GetComponentInChildren<Text>().fontSize = txt.fontSize;
				if(txt.GetComponentInParent<Image>()!=null)
				{
					detailInst.GetComponent<Image>().color = txt.GetComponentInParent<Image>().color;
				}
				detailInst.GetComponent<RectTransform>().sizeDelta = new Vector2(txt.fontSize*4.6f,txt.GetComponent<RectTransform>().sizeDelta.y);
				detailInst.transform.localPosition = new Vector3(txt.GetComponent<RectTransform>().sizeDelta.x/2+460-detailInst.GetComponent<RectTransform>().sizeDelta.x/2,0,0);
			}
		}
		else
		{
			if(detailInst!=null)
			{
				detailInst.SetActive(false);
			}
		}
	}

	//鼠标点击事件,接口继承
	public  void OnPointerDown(PointerEventData eventData)
	{
		
	}

	/// <summary>  
	/// 保存图片为Texture2D为本地文件夹  
	/// </summary>  
	/// <param name="inputTex"></param>  
	public void SaveTexture(Texture inputTex,string filename)
	{  
		//查找着色器 Sprites/Default  
		Shader shader = Shader.Find("Sprites/Default");  
		//创建一个RenderTexture  
		RenderTexture temp = RenderTexture.GetTemporary(inputTex.width, inputTex.height, 0, RenderTextureFormat.ARGB32);  
		//创建一个材质  
		Material material = new Material(shader);  
		// Drawing through a temporary RenderTexture and reading back with ReadPixels yields pixels
		// even from textures that cannot be read directly.
		Graphics.Blit(inputTex, temp, material);//把inputTex  pass给shader--》material, 而后把结果画到Temp上了  
		// The active RenderTexture is saved here and restored after ReadPixels, so other rendering
		// keeps its target.
		RenderTexture previous = RenderTexture.active;  //经常用于保存一个RenderTexture是否激活  
		RenderTexture.active = temp;

		//创建一个新的Texture2D  
		Texture2D tex = new Texture2D(temp.width, temp.height, TextureFormat.ARGB32, false); 
		//从RenderTexture的Temp读取像素到Texture2D  
		tex.ReadPixels(new Rect(0, 0, temp.width, temp.height), 0, 0); 
		// The bytes are always JPEG, whatever extension the file name has; a cached "b.png" holds
		// JPEG data.
		byte[] bytes = tex.EncodeToJPG(10240);
		RenderTexture.active = previous;
		RenderTexture.ReleaseTemporary(temp);
		Destroy(material);
		Destroy(tex);

		// File.Create replaces an existing file with the same name.
		FileStream fsWrite = File.Create(filename);
		fsWrite.Seek(0, SeekOrigin.Begin);
		fsWrite.Write(bytes, 0, bytes.Length);
		fsWrite.Close();
		fsWrite.Dispose();
		fsWrite = null;
	}

	//选择图片
	public void ChooseImage()
	{
		//调用原生接口选择图片
		NativeHandle nativeHandle = new NativeHandle();
		// An existing ImageCallBcak child, such as one SetData created, is reused, so the control
		// holds one callback target.
		ImageCallBcak[] com = this.gameObject.GetComponentsInChildren<ImageCallBcak>();
		if (com == null || com.Length == 0)
		{
			//回调控件不存在，需要在当前位置上实例化一个
			GameObject insCrop = new GameObject();
			insCrop.transform.SetParent(this.transform);
			insCrop.name = "Image" + Guid.NewGuid().ToString("D");
			//添加CallBcak脚本到实例化物体上
			insCrop.AddComponent<ImageCallBcak>();
			insCrop.AddComponent<RawImage>().color = new Color(255f,255f,255f,0f);
			insCrop.transform.localPosition = new Vector3(0, 0, 0);
			insCrop.transform.localScale = new Vector3(1, 1, 1);
			insCrop.GetComponent<RectTransform>().sizeDelta = this.gameObject.GetComponent<RectTransform>().sizeDelta;
			// The native call gets the callback object's name, the method "OnAvaterCallBack" and a
			// file name built from the object name plus ".jpg".
			nativeHandle.SettingAvaterFormMobile(insCrop.name, "OnAvaterCallBack", insCrop.name + ".jpg");
		}
		else
		{
			ImageCallBcak ic = this.gameObject.GetComponentInChildren<ImageCallBcak>();
			nativeHandle.SettingAvaterFormMobile(ic.gameObject.name, "OnAvaterCallBack", ic.gameObject.name + ".jpg");
		}
	}

	//鼠标点击事件,接口继承
	public void OnPointerClick(PointerEventData eventData)
	{
		//判断类型是日期
		if(this.calenderControl!=null)
		{
			// The first click before the picker exists only starts its creation; it appears at the
			// end of the frame and is hidden until the next click.
			if(DateScrollInst == null)
			{
				StartCoroutine(InitDropDown());
			}
			else
			{
				// Each later click toggles the picker and refreshes it with the current value,
				// even when the click hides it.
				DateScrollInst.SetActive(!DateScrollInst.activeSelf);
				//查找其中的日期滚轮组件
				DataInputer input = DateScrollInst.GetComponent<DataInputer>();
				if (input != null)
				{
					input.destDataControl = this;
					//赋值原来的数据
					var orginValue = this.GetData();
					if(orginValue!=null)
					{
						input.orginData = orginValue.ToString();
					}
					else
					{
						input.orginData = null;
					}
					input.InitData();
				}
			}
			
		}
		//判断类型是图片并且指定了是可以选择图片
		if(this.dataType ==DataTypeId.Image && isImageChoose)
		{
			this.ChooseImage();
		}
		//判断类型是图片并且指定了可以点击查看大图
		// An image that SetData never gave a path ("bigImagePath") has nothing to show large.
		if(this.dataType==DataTypeId.Image && imageCheck && this.transform.FindChild("bigImagePath") != null)
		{
			GameObject savePathObject = this.transform.FindChild("bigImagePath").gameObject;
			// Strips the extension and appends "big.jpg". For example, ".../a1.png" becomes
			// ".../a1big.jpg" on the server.
			string bigimagepath = savePathObject.GetComponent<Text>().text.Substring(0,savePathObject.GetComponent<Text>().text.LastIndexOf("."));
			//显示大图
			WWW www = new WWW(CWebServiceClient.serverUrl+ bigimagepath + "big.jpg");
			// The image address is requested from the server on every click; nothing is cached for
			// it.
			while (!www.isDone) {
				new WaitUntil(()=>(www.isDone));
			}
			if (www.error == null || www.error.Length == 0)
			{
				//实例化半透明背景
				GameObject hImage = new GameObject();
				// The overlay goes under the object named "Canvas" at a fixed 1080x1920 size, and
				// CheckImage is added to it.
				hImage.transform.SetParent(GameObject.Find("Canvas").transform);
				hImage.transform.localPosition = new Vector3(0, 0, 0);
				hImage.transform.localScale = new Vector3(1, 1, 1);
				hImage.AddComponent<RectTransform>().sizeDelta = new Vector2(1080f,1920f);
				hImage.AddComponent<RawImage>().color = new Color(0f,0f,0f,0.6f);
				hImage.AddComponent<CheckImage>();
				//实例化图片
				GameObject showImage = new GameObject();
				showImage.transform.SetParent(hImage.transform);
				showImage.transform.localPosition = new Vector3(0, 0, 0);
				showImage.transform.localScale = new Vector3(1, 1, 1);
				// The large image is shown at the texture's own pixel size.
				showImage.AddComponent<RectTransform>().sizeDelta = new Vector2(www.texture.width,www.texture.height);
				showImage.AddComponent<RawImage>().texture = www.texture;
			}
			else
			{
				MessageBox.ShowMessage("找不到图片", "蓝海物流——温馨提示");
			}
		}
	}

	/// <summary>
	/// Enables the large-image view on click; SetData must have stored a path first.
	/// </summary>
	public bool imageCheck = false;

	/// <summary>
	/// Enables image selection through ChooseImage on click for Image fields.
	/// </summary>
	public bool isImageChoose = false;
}
