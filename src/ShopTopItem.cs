/*
 * Shop card for one top type: it shows the config's name and an icon sprite named from the type.
 * The buy button sends the player to an external shop page.
 */
using UnityEngine;

public class ShopTopItem : MonoBehaviour
{
    private UILabel lblName;
    private UISprite topIcon;

    private UILabel lblCoin;

    private UILabel lblLeftCnt;

    private GameObject btnExchange;
    private GameObject btnNoExchange;

    private GameObject btnBuy;

    private TopConfig.TopStruct config;

    void Awake()
    {
        lblName = GameUtility.FindDeepChild<UILabel>(gameObject, "nameBg/lblName");
        topIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "topIcon");
        btnBuy = GameUtility.FindDeepChild(gameObject, "btnBuy").gameObject;

        UIEventListener.Get(btnBuy).onClick = OnClickBuy;
    }

    public void InitItem(TopConfig.TopStruct _config)
    {
        config = _config;
        lblName.text = config.name;
        // Example: type 3 selects sprite "topicon_3", so each type needs a sprite with that name
        // in the atlas.
        topIcon.spriteName = "topicon_" + config.type.ToString();
    }

    public void UpdateItem(int leftCnt)
    {
    }

    private void OnClickExchange(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        Facade.Instance.SendMessageCommand("Shop_Top_Item_Click_Exchange", config.type);
    }

    private void OnClickNoExchange(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        if (GameData.playerData.gold < config.price)
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_gold_not_enough"));
        }
        else
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_exchange_top_cnt_not_enough"));
        }
    }

    //购买花魁
    private void OnClickBuy(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // The click is logged as an Umeng analytics event before the item id and link are handed
        // to PlatformTools.ShopJump.
        Umeng.Analytics.Event("buy_top_click_shop");
        PlatformTools.ShopJump("540755758824", "https://shop.example/item.htm?id=540755758824");
    }
}
