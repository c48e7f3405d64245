/*
 * Gets and sets one row's cell values through the DataControl components found under this object,
 * either by position in the array GetComponentsInChildren returns or by a trimmed dataField name.
 * Each call searches the children again, so nothing is cached. Negative, out-of-range, blank or
 * unmatched lookups return null or change nothing.
 */
using UnityEngine;

public class DataRow : MonoBehaviour {

	public int rowNumber = 0;
	public RowStatus	rowStatus = RowStatus.OldRow;

	public DataRow(){}

	public object GetData(int column)
	{
		if(column	<	0)
		{
			return null;
		}

		// The column index counts DataControl components in hierarchy order, so with three
		// controls, index 2 is the third and index 3 returns null.
		DataControl[]	list = GetComponentsInChildren<DataControl>();

		if(list == null || column >= list.Length)
		{
			return	null;
		}

		return	list[column].GetData();
	}

	public object GetData(string columnName)
	{
		if(columnName == null || columnName.Trim().Length <= 0)
		{
			return	null;
		}

		DataControl[]	list = GetComponentsInChildren<DataControl>();

		if(list == null)
		{
			return	null;
		}

		// Both names are trimmed, so " id" matches "id"; the first matching control wins.
		foreach(DataControl column in list)
		{
			if(column.dataField.Trim() == columnName.Trim())
			{
				return	column.GetData();
			}
		}

		return	null;
	}

	public void SetData(int column, object data)
	{
		if(column	<	0)
		{
			return;
		}

		DataControl[]	list = GetComponentsInChildren<DataControl>();
		
		if(list == null || column >= list.Length)
		{
			return;
		}
		
		list[column].SetData(data);
	}

	public void SetData(string columnName, object data)
	{
		if(columnName == null || columnName.Trim().Length <= 0)
		{
			return;
		}
		
		DataControl[]	list = GetComponentsInChildren<DataControl>();

		if(list == null)
		{
			return;
		}

		foreach(DataControl column in list)
		{
			if(column.dataField.Trim() == columnName.Trim())
			{
				column.SetData(data);
				// Only the first control with this name is written.
				break;
			}
		}
	}

	public DataControl	GetColumn(string columnName)
	{
		if(columnName == null || columnName.Trim().Length <= 0)
		{
			return	null;
		}

		DataControl[]	list = GetComponentsInChildren<DataControl>();

		if(list == null)
		{
			return	null;
		}

		foreach(DataControl column in list)
		{
			if(column.dataField.Trim() == columnName.Trim())
			{
				return	column;
			}
		}

		return	null;
	}


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
