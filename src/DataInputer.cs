using System;
using UnityEngine;

public class DataInputer : MonoBehaviour
{
    /// <summary>
    /// 显示数据的目地
    /// </summary>
    public DataControl destDataControl;

    /// <summary>
    /// 需要显示的源数据:为空则默认使用destDataControl中的数据
    /// </summary>
    public string orginData;

    /// <summary>
    /// 初始化组件
    /// </summary>
    public virtual void InitControl()
    {}

    /// <summary>
    /// 数据的初始化
    /// </summary>
    public virtual void InitData()
    {
    }

    /// <summary>
    /// 重置某些数据
    /// </summary>
    public void ResetData()
    {
        // An empty value, or one that DateTime.Parse cannot read, leaves the destination
        // unchanged. Parse errors are swallowed.
        if (orginData != null && orginData.Trim().Length > 0)
        {
            try
            {
                destDataControl.SetData(DateTime.Parse(orginData));
            }
            catch (FormatException)
            {
            }
        }
    }
}
