using UnityEngine;

/// <summary>
/// Describes the insets from four directions of a rectangle.
/// </summary>
[System.Serializable]
public class UniWebViewEdgeInsets {
	
	/// <summary>
	/// The top offset.
	/// </summary>
	public int top;
	
	/// <summary>
	/// The left offset.
	/// </summary>
	public int left;
	
	/// <summary>
	/// The bottom offset.
	/// </summary>
	public int bottom;
	
	/// <summary>
	/// The right offset.
	/// </summary>
	public int right;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="UniWebViewEdgeInsets"/> class.
	/// </summary>
	/// <param name="aTop">A top offset from parent top.</param>
	/// <param name="aLeft">A left offset from parent left.</param>
	/// <param name="aBottom">A bottom offset from parent bottom.</param>
	/// <param name="aRight">A right offset from parent right.</param>
	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
	
	// Override the Object.GetHashCode() method:
	public override int GetHashCode()
	{
		// Hash is the sum, so insets 1,2,3,4 and 4,3,2,1 share a hash; Equals still tells them
		// apart.
		return (top + left + bottom + right).GetHashCode(); 
	}
 
	// Override the Object.Equals(object o) method:
	public override bool Equals(object obj) 
	{
		// Exact type match, so an instance of a derived type never equals a base instance.
		if (obj == null || GetType() != obj.GetType()) {  
			return false;
		}
		
		UniWebViewEdgeInsets other = (UniWebViewEdgeInsets)obj;
		return top == other.top && left == other.left && bottom == other.bottom && right == other.right;
	}

	public static bool operator == (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)  
	{  
		// Null is tested by reference; using == here would call this operator again.
		if (ReferenceEquals(inset1, null))
			return ReferenceEquals(inset2, null);
		return inset1.Equals(inset2);  
	}  
	public static bool operator != (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)  
	{  
		// Mirrors the == operator so that != is always its exact negation, nulls included.
		if (ReferenceEquals(inset1, null))
			return !ReferenceEquals(inset2, null);
		return !inset1.Equals(inset2);  
	}
}
