using System;
using System.Reflection;

/// <summary>
/// Provides a method to obtain the text values of
/// enums known as StringValues.
/// </summary>
public static class  StringEnum
{
    /// <summary>
    /// Retrieves the StringValue associated with an enumeration (if available).
    /// </summary>
    /// <param name="value">the enum</param>
    public static string GetStringValue(Enum value)
    {
        // Stays null when the member has no StringValue attribute.
        string output = null;
        Type type = value.GetType();

        //Look for our 'StringValueAttribute' 
        //in the field's custom attributes
        FieldInfo fi = type.GetField(value.ToString());
        StringValue[] attrs =
           fi.GetCustomAttributes(typeof(StringValue),
                                   false) as StringValue[];
        if (attrs.Length >0 )
        {
            // Only the first attribute counts.
            output = attrs[0].Value;
        }

		return output;
    }

    /// <summary>
    /// Retrieves the "Enum" type (if available).
    /// </summary>
    public static Enum GetEnumValue(Type type, string s)
    {
        // GetFields also returns the instance value field, which has no attribute and is skipped.
        FieldInfo[] fields = type.GetFields();

        //Look for our string value associated with fields in this enum
        foreach (FieldInfo fi in fields)
        {
            //Check for our custom attribute
            StringValue[] attrs =
               fi.GetCustomAttributes(typeof(StringValue),
                                       false) as StringValue[];
            // Text comparison is exact and case-sensitive; the first member with matching text
            // wins.
            if (attrs.Length > 0 && attrs[0].Value == s)
            {
                return (Enum)Enum.Parse(type, fi.Name);
            }
        }
		// Null when no member carries the text.
		return null;
    }
}
