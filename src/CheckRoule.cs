using UnityEngine;

/// <summary>
/// Values start at 1, so a default of 0 matches no named operator.
/// </summary>
public enum CompareOper
{
    Equal=1,NotEqual,Greater,Lesser,GreaterEqual,LesserEqual
}
[System.Serializable]
public class CheckRoule
{
    public CompareOper compare;
    public string compareValue;
    public string noteMessage;   
  
}
