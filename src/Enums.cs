/// <summary>
/// Validation rule operators; each member carries its display label through StringValue. Values
/// follow declaration order, so reordering changes any stored numbers.
/// </summary>
public enum CompareOper
{
    [StringValue("大于")]
    bigger,
    [StringValue("小于")]
    smaller,
    [StringValue("等于")]
    equal,
    [StringValue("不小于")]
    notSmaller,
    [StringValue("不大于")]
    notBigger,
    [StringValue("包含")]
    include,
    [StringValue("类型")]
    dataType,
    [StringValue("长度大于")]
    lengthBigger,
    [StringValue("长度等于")]
    lengthEqual,
    [StringValue("长度小于")]
    lengthSmaller,
    [StringValue("长度不小于")]
    lengthNoSmaller,
    [StringValue("长度不大于")]
    lengthNoBigger,
    [StringValue("必填字段")]
    required,
    [StringValue("不等于")]
    notEqual,
    [StringValue("不包含")]
    notInclude,
    [StringValue("正则表达式")]
    normalRegex
}

/// <summary>
/// Field data types; each label equals its member name.
/// </summary>
public enum DataTypeId
{
    [StringValue("ShortText")]
    ShortText,
    [StringValue("LongText")]
    LongText,
    [StringValue("Money")]
    Money,
    [StringValue("Number")]
    Number,
    [StringValue("Datetime")]
    Datetime,
    [StringValue("Image")]
    Image,
    [StringValue("Command")]
    Command,
    [StringValue("Bool")]
    Bool,
    [StringValue("Float")]
    Float,
    [StringValue("SingleChoice")]
    SingleChoice,
    [StringValue("MultiChoice")]
    MultiChoice,
    [StringValue("NumberSequence")]
    NumberSequence,
}
/// <summary>
/// 行上的状态
/// </summary>
public enum RowStatus
{
    /// <summary>
    /// Members combine origin (New/Old) with edit state (Row/Modified).
    /// </summary>
    [StringValue("NewRow")]
    NewRow,
    [StringValue("NewModified")]
    NewModified,
    [StringValue("OldRow")]
    OldRow,
    [StringValue("OldModified")]
    OldModified,
}
/// <summary>
/// Explicit values: Portrait is 0, LandScape is 1.
/// </summary>
public enum UniWebViewOrientation {
    /// <summary>
    /// The vertical orientation.
    /// </summary>
    Portrait = 0,

    /// <summary>
    /// The horizontal orientation.
    /// </summary>
    LandScape = 1
}
/// <summary>
/// 获得头像
/// </summary>
public enum ENUM_AVATAR_RESULT
{
    /// <summary>
    /// Failed is 0, so an unset result reads as Failed; the rest count up from 1.
    /// </summary>
    eResult_Failed =0,	
    eResult_Camera,
    eResult_Picture,
    eResult_Cancel,
    eResult_Success,
    eResult_Finish
}

/// <summary>
/// None is the first member and so the default value.
/// </summary>
public enum UniWebViewTransitionEdge
{
    /// <summary>
    /// System default transition.
    /// </summary>
    None,
    /// <summary>
    /// Transition by swiping from device screen Top edge.
    /// </summary>
    Top,
    /// <summary>
    /// Transition by swiping from device screen Left edge.
    /// </summary>
    Left,
    /// <summary>
    /// Transition by swiping from device screen Bottom edge.
    /// </summary>
    Bottom,
    /// <summary>
    /// Transition by swiping from device screen Right edge.
    /// </summary>
    Right
}
