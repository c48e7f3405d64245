/*
 * String constants for key names; ErrorCode, ErrorMessage and NewMessageCount have the same values
 * as in LocalKeyConst. Several constants share a name with one in LocalKeyConst but have a
 * different value: FROMCITYDATA is FromCityData here, MANFSTSEP is upper case, and ISSAVEDPASSWORD
 * is isSavePassWord. So the two classes do not address the same stored entry for those names.
 */
using UnityEngine;

public class LocalkeyConst : MonoBehaviour {
	public const string USRID = "usrId";
	public const string PASSWORD = "password";
	public const string TOKEN ="token";
	public const string PLTNUM ="pltNum";
	public const string FROMCITY ="fromCity";
    public const string TOCITY = "toCity";
	public const string FROMCITYID = "fromCityId";
	public const string TOCITYID = "toCityId";
    public const string CATEGORY = "category";
    public const string USER_TYPE = "user_type";
    public const string UPDATE_LOCK = "update_lock";

    public const string ISADDCARGO = "isAddCargo";
    public const string EXECINIT = "execinitialization";
    public const string RESPONSE = "response";
    public const string IS_DRVIER_AUTHED = "is_driver_authed";
	public const string FROMCITYDATA = "FromCityData";
	public const string TOCITYDATA = "toCityData";
	public const string CURRENTCITY = "currentCity";
	public const string AMOUNT = "amount";
	public const string VHCLEEDITTYPE ="vhcleEditType";
	public const string DRIVERID ="driverId";
	public const string DRIVERLISTYPE ="driverListType";
	public const string MANFSTSEP ="MANFSTSEP";
	public const string DRIVEREDITTYPE ="driverEditType";
	public const string CARORDERDETAIL ="carOrderDetail";
	
	public const string SENDERID ="senderid";
	public const string SENDERNAME ="sendername";
	public const string ROUTEEDITTYPE ="routeEdit";
	/// <summary>
	/// ORDER_TYPE and ROUTEEDITTYPE have the same value, routeEdit, so storing under either one
	/// overwrites the other.
	/// </summary>
	public const string ORDER_TYPE ="routeEdit";
	public const string FUNC_CAPACITY_UPDATE ="capacityUpdate";
	public const string FUNC_CARGO_OWNER_LOGIN ="cargoOwnerLogin";
	/// <summary>
	/// The value starts with a space, and that space is part of the key.
	/// </summary>
	public const string FUNC_CAR_OWNER_RECEIPT =" FUNC_CAR_OWNER_RECEIPT";
	
	public const string FUNC_ROUTE_EDIT ="FUNC_ROUTE_EDIT";
	public const string FUNC_ORDERMESSAGE ="FUNC_ORDERMESSAGE";
	public const string FUNC_DRIVER_LIST ="driverList";
	public const string FUNC_CRAETE_ORDER ="crarteOrder";
	public const string ORDERID = "orderId";
	public const string FUNC_CAR_OWNER_LOGIN ="carOwnerLogin";
	public const string ISSAVEDPASSWORD ="isSavePassWord";
	public const string FUNC_CAR_OWNER_AMOUNTMANAGE ="carOwnerAmountManage";
	public const string FUNC_DRIVER_EDIT ="driverEdit";
	public const string FUNC_VHCLE_EDIT ="vhcleEdit";
	public const string FUNC_CAR_OWNER_ADDTRUKLIST ="FUNC_CAR_OWNER_ADDTRUKLIST";
	public const string FUNC_CAR_OWNER_ORDER_DETAIL ="FUNC_CAR_OWNER_ORDER_DETAIL";
	public const string FUNC_CAR_ORDER_DETAIL = "FUNC_CAR_ORDER_DETAIL";

    public const string ErrorCode = "ErrorCode";
    public const string ErrorMessage = "ErrorMessage";
    public const string NewMessageCount = "NewMessageCount";
}
