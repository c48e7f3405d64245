using UnityEngine;

/// <summary>
/// Named keys for PlayerPrefs and reply fields. Changing a value orphans data already saved under
/// the old one.
/// </summary>
public class LocalKeyConst : MonoBehaviour {
    /// <summary>
    /// 用户Id
    /// </summary>
    public const string USRID = "usrId";
    /// <summary>
    /// 当前用户Id
    /// </summary>
    public const string CURRENTUSERID = "currentUserId";
    /// <summary>
    /// 用户类型
    /// </summary>
    public const string USRTYPE = "usrType";
    /// <summary>
    /// 头像路径
    /// </summary>
    public const string PHOTOPATH = "photoPath";
    /// <summary>
    /// 真实姓名或公司名称
    /// </summary>
    public const string REALNAME = "realName";
    /// <summary>
    /// 实名认证状态
    /// </summary>
    public const string INSATHSTAT = "indAthStat";
    /// <summary>
    /// 权限锁
    /// </summary>
    public const string ANTHLCKTYP = "authLckTyp";
    /// <summary>
    /// 密码
    /// </summary>
    public const string PASSWORD = "password";
    /// <summary>
    /// 是否记住密码
    /// </summary>
    public const string ISSAVEDPASSWORD = "isSavedPassword";
    /// <summary>
    /// token
    /// </summary>
    public const string TOKEN = "token";
    /// <summary>
    /// 当前操作平台标识
    /// </summary>
    public const string PLTNUM = "pltNum";
    /// <summary>
    /// 出发地
    /// </summary>
    public const string FROMCITY = "fromCity";
    /// <summary>
    /// 到达地
    /// </summary>
    public const string TOCITY = "toCity";
    /// <summary>
    /// 出发地
    /// </summary>
    public const string FROMCITYID = "fromCityId";
    /// <summary>
    /// 到达地
    /// </summary>
    public const string TOCITYID = "toCityId";
    /// <summary>
    /// 货物类别
    /// </summary>
    public const string CATEGORY = "category";
    /// <summary>
    /// 订单ID
    /// </summary>
    public const string ORDERID = "orderId";
    /// <summary>
    /// 出发地数据
    /// </summary>
	public const string FROMCITYDATA = "fromCityData";
    /// <summary>
    /// 到达地数据
    /// </summary>
	public const string TOCITYDATA = "toCityData";
    /// <summary>
    /// 出发地省市区数据
    /// </summary>
	public const string PROVINCE_CITY= "provinceCity";
    /// <summary>
    /// 城市选择器控件点击当时选中的城市
    /// </summary>
	public const string CURRENTCITY = "currentCity";
    /// <summary>
    /// 报价
    /// </summary>
	public const string AMOUNT = "amount";
    /// <summary>
    /// 立即货源的车源推荐
    /// </summary>
	public const string MANFSTSEP ="manfstsep";
    /// <summary>
    /// 发布者ID
    /// </summary>
	public const string SENDERID ="senderid";
    /// <summary>
    /// 发布者名称
    /// </summary>
	public const string SENDERNAME ="sendername";
    /// <summary>
    /// 线下货物查找类型
    /// </summary>
	public const string OFFPAYTYPE = "offpaytype";
    /// <summary>
    /// 更新运力
    /// </summary>
    public const string FUNC_CAPACITY_UPDATE ="capacityUpdate";
    /// <summary>
    /// 货源认证界面
    /// </summary>
	public const string FUNC_CARGO_OWNER_LOGIN ="cargoOwnerLogin";
    /// <summary>
    /// 运输轨迹界面
    /// </summary>
    public const string FUNC_TRANSPORT_MONITORING = "transportMonitoring";
    /// <summary>
    /// 运输轨迹详细列表界面
    /// </summary>
    public const string FUNC_TRANSPORT_MONITORING_DETAIL = "transportMonitoringDetail";
    /// <summary>
    /// 车主账目明细
    /// </summary>
    public const string FUNC_CAR_OWNER_AMOUNTMANAGE ="carOwnerAmountManage";
    /// <summary>
    /// 车主货单列表界面
    /// </summary>
    public const string FUNC_CAR_OWNER_ADDTRUKLIST ="carOwnerAddTrukList";
    /// <summary>
    /// 运单界面
    /// </summary>
    public const string FUNC_CAR_OWNER_RECEIPT = "carOwnerReceipt";
    /// <summary>
    /// 线下的订单界面
    /// </summary>
    public const string FUNC_TRUK_OWNER_OFFPAY_START = "trukOwnerOffPayStart";
    /// <summary>
    /// 记录最后一个场景；在UniWebView中使用
    /// </summary>
    public const string LAST_SCENE_NAME = "lastSceneName";

    /// <summary>
    /// 返回码
    /// </summary>
    public const string ErrorCode = "ErrorCode";
    /// <summary>
    /// 返回信息
    /// </summary>
    public const string ErrorMessage = "ErrorMessage";
    /// <summary>
    /// 新信息提示
    /// </summary>
    public const string NewMessageCount = "NewMessageCount";
}
