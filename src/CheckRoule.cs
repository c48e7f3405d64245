/*
 * Serializable check pairing a CompareOper and value with its note message.
 */
using UnityEngine;

[System.Serializable]
public class CheckRoule
{
    public CompareOper compare;
    public string compareValue;
    public string noteMessage;   
  
}
