/*
 * One row of the exchange record list, filled from a record table with name, phone, address and a
 * title built from the exchange time and top type.
 */
using UnityEngine;

public class ExChangeRecordItem : MonoBehaviour
{
    private UILabel lblTitle;
    private UILabel lblName;
    private UILabel lblTel;
    private UILabel lblAddr;
    void Awake()
    {
        lblTitle = GameUtility.FindDeepChild<UILabel>(gameObject, "TitleBg/lbltitle");
        lblName = GameUtility.FindDeepChild<UILabel>(gameObject, "lblname");
        lblTel = GameUtility.FindDeepChild<UILabel>(gameObject, "lblTel");
        lblAddr = GameUtility.FindDeepChild<UILabel>(gameObject, "lblAddr");
    }

    /// <summary>
    /// Missing fields become empty text or 0. The exchange time integer goes to Util.GetTime as a
    /// string and is shown in the culture's short date pattern "d".
    /// </summary>
    public void InitItem(SpObject record_info)
    {
        lblName.text = SOReader.ReadString(record_info, "name", string.Empty);
        lblTel.text = SOReader.ReadString(record_info, "tel", string.Empty);
        lblAddr.text = SOReader.ReadString(record_info, "addr", string.Empty);
        
        System.DateTime time =  Util.GetTime(SOReader.ReadInt(record_info, "exchange_time",0).ToString());
        lblTitle.text = OTManager.Get("text_exchange_record",time.ToString("d"), ConfigData.instance.topConfig.GetTopNameByType(SOReader.ReadInt(record_info,"top_type",0)));
    }
}
