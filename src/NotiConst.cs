/// <summary>
/// Notification names as string constants, such as the one GameManager.ShowVersionResult passes to
/// Facade.Instance.SendMessageCommand. Senders and listeners meet on the string value, not the
/// constant's name, so a duplicate value would make two notifications indistinguishable and a
/// changed value must reach both sides. Because these are const, other assemblies compile the
/// literal in and must be rebuilt after a change.
/// </summary>
public class NotiConst
{


    /// <summary>
    /// These two values are PascalCase, unlike most here; keep the exact casing, since a
    /// differently cased string is a different value.
    /// </summary>
    public const string START_UP = "StartUp";
    public const string DISPATCH_MESSAGE = "DispatchMessage";
    public const string NFC_NOT_SUPPORT = "nfc_not_support";
    /// <summary>
    /// The value reads "nfc_not_open" although the constant is NFC_NOT_OPENT; code sending a
    /// literal must use the value.
    /// </summary>
    public const string NFC_NOT_OPENT = "nfc_not_open";
    public const string NFC_ID_GET = "nfc_id_get";
    public const string QRCODE_GET = "qrcode_get";
    public const string BLE_NFC_ID_GET = "ble_nfc_id_get";
    public const string NFC_ENTER_SETTING_FALSE = "nfc_enter_setting_false";
    public const string PLATE_CONNECT = "plate_connect";
    public const string PLATE_DISCONNECT = "plate_disconnect";


    public const string DELETE_NOTICE = "delete_notice";


    public const string USER_DATA_UPDATE = "user_data_update";
   
    public const string FRIEND_ADD_REPLY_OK = "friend_add_reply_ok";
    public const string FRIEND_ADD_REPLY_NOT_OK = "friend_add_reply_not_ok";
    public const string HIDE_BTN_FRIEND_REQUEST = "hide_btn_friend_request";
    public const string GET_TASK_REWARD = "get_task_reward";
    
    public const string VS_PLAYER_INFO_DELETE = "vs_player_info_delete";


    public const string GET_ACTIVITY_SIGN_REWARD = "get_activity_sign_reward";

    public const string SMALL_MATCH_PLAYER_INFO_DELETE = "small_match_player_info_delete";
    public const string CLICK_VS_GROUP_ITEM = "click_vs_group_item";
    public const string UPDATE_SMALL_VS_VIEW = "update_small_vs_view";
    public const string UPDATE_ACTIVITY_VIEW = "update_activity_view";
    public const string GET_ACTIVITY_HERO_REWARD = "get_activity_hero_reward";
    public const string ONCLICK_ROOM_ITEM = "onclick_room_item";
    public const string ONCLICK_COACH_ITEM_START = "onclick_coach_item_start";
    public const string ONCLICK_GROUP_MATCH_START = "onclick_group_match_start";

    public const string UPDATE_MONTH_VS_VIEW = "update_month_vs_view";
    public const string ENTER_FINAL_MONTH_MATCH = "enter_final_month_match";
    public const string UPDATE_MONTH_FINAL_MATCH_VS_VIEW = "update_month_final_match_vs_view";
    /// <summary>
    /// The value drops "result" from the constant's name, so a literal built from the name would
    /// not match.
    /// </summary>
    public const string SEND_GROUP_MATCH_RESULT_TO_SERVER = "send_group_match_to_server";
   
    public const string GET_TOP_INFO = "get_top_info";
    public const string CHANGE_TOP_NAME = "change_top_name";
    public const string OPEN_ACTIVITY_VS_VIEW = "open_activity_vs_view";
    /// <summary>
    /// Mixed case here and in the two address constants below, unlike the lowercase snake_case used
    /// elsewhere.
    /// </summary>
    public const string SHOP_TOP_ITEM_CLICK_EXCHANGE = "Shop_Top_Item_Click_Exchange";
    public const string RESEND_CHAT_MSG = "resend_chat_msg";

    public const string ONCLICK_ADDRESS_SELECT_ITEM = "Onclick_Address_Select_Item";
    public const string AREA_ADDRESS_SELECT = "Area_Address_Select";

    public const string MINI_GAME_OVER = "mini_game_over";

    public const string UPDATE_MINI_GAME_VIEW = "update_mini_game_view";

    public const string MINI_GAME_CONTINUE = "mini_game_continue";
 

    public const string GET_QQ_ACCOUNT = "get_qq_account";

    public const string BINDING_PLAYER_INFO_SUCCESS = "binding_player_info_success";

    public const string GET_USER_INFO = "get_user_info";

    public const string DELETE_FRIEND_UPDATE_FRIEND_VIEW = "delete_friend_update_friend_view";

    public const string CLICK_SHOP_TOP_NAME_ITEM = "click_shop_top_name_item";

    /// <summary>
    /// The value spells "name" while the constant is spelled NAEM; reference the constant rather
    /// than retyping either.
    /// </summary>
    public const string CLICK_SHOP_ACCESSORY_NAEM_ITEM = "click_shop_accessory_name_item";

    public const string BUY_ACCESSORY = "buy_accessory";

    public const string EXCHANGE_HUNLI_SUCCESS = "exchange_hunli_success";

    public const string CLICK_TO_RECHARGE = "click_to_recharge";

    /// <summary>
    /// GameManager.ShowVersionResult sends this with a null body after every version result it
    /// handles, whatever the result.
    /// </summary>
    public const string UPDATE_RECHARGE_BTN = "update_recharge_btn";

    public const string OPEN_CYCC_MATCH_OR_ACT_INFO = "open_cycc_match_or_act_info";

    public const string APPLY_FOR_CYCC = "apply_for_cycc";

    public const string UPDATE_RECHARGE_VIEW_ITEM = "update_recharge_view_item";

    public const string UPDATE_SHARE_TO_QZONE_UI = "update_share_to_qzone_ui";

    public const string SHARE_QZONE_REWARD = "share_qzone_reward";


    public const string CLICK_BTN_LIKE = "click_btn_like";

}
