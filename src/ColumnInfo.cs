using UnityEngine;

[System.Serializable]
public class ColumnInfo {

	public string		title;			//타이틀
	public DataTypeId	dataType;		//데이타 컬럼 타입
	[SerializeField]
	public string		dataField;		//데이타 필드명, 이름으로 접근할때 사용됨
	public int			width;			//폭
	public bool			editable;		//수정 가능여부
	public string		format;			//포멧
	/// <summary>
	/// Defaults to 100 unless set.
	/// </summary>
	public int			maxLength = 100;//최대 길이

	public ColumnInfo (){}
}

public class FilterArg{
	public string filterColumn;			//필드명
	public CompareOper	filterCompare;	//비교 연산자
	/// <summary>
	/// Compared against filterColumn using filterCompare.
	/// </summary>
	public object	filterValue;		//값
	
	public FilterArg(){		}
}
