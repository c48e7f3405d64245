using System;

/// <summary>
/// Specifies the Text value to be associated with
/// an enum.
/// </summary>
public class StringValue : System.Attribute
{
    private string _value;
   
    /// <summary>
    /// The text is returned unchanged by Value.
    /// </summary>
    public StringValue(string value) 
    { 
        _value = value; 
    }
   
    public string Value 
    {
        get { return _value; } 
    }
}
