/*
 * Shop panel for buying timed or permanent accessories for the player's activated tops: view type
 * 1 shows the selected top's skins, 2 halos and 3 pets. ShowView rebuilds the top-name strip,
 * loads showConfigs and calls TopNameClick, which sets topData and calls AccessoryNameClick. That
 * highlights a row and runs UpdateDetailView and then UpdatePriceView, which fill the labels from
 * config. The arrow and period buttons change selectAccessoryIndex or selectTimeType and re-run
 * part of this chain. Buying only sends a "buy_accessory" command, and UpdateViewAfterBuy re-reads
 * topData and the price view afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccessoryContent : MonoBehaviour
{
    /// <summary>
    /// Cloned into nameGrid when it has fewer children than there are activated tops, so it must
    /// carry the ShopTopNameItem component that the list code fetches from each child.
    /// </summary>
    public GameObject topNameItemTemplate;
    public GameObject accessoryItemTemplate;

    private UIScrollView nameScroll;
    private UIGrid nameGrid;

    private UIScrollView accessoryScroll;
    private UIGrid accessoryGrid;

    private GameObject btnLeft;
    private GameObject btnRight;
    private GameObject btnBuy;

    private UILabel lblName;
    private UILabel lblEt;
    private UILabel lblEffect;
    private UILabel lblTime;
    private GameObject btnSubTime;
    private GameObject btnAddTime;
    private UILabel lblPrice;

    private UILabel lblHunli;
    private GameObject btnAdd;
    private GameObject btnRun;

    private UILabel lblTips;

    /// <summary>
    /// Entries of the current view, in the same order as the accessoryGrid children. Handlers index
    /// it with selectAccessoryIndex, so it must not be empty when they run.
    /// </summary>
    private List<AccessoryConfig.AccessoryDescStruct> showConfigs = new List<AccessoryConfig.AccessoryDescStruct>();

    /// <summary>
    /// Rental period, kept between 1 and 3 by the period buttons and reset to 1 by each
    /// UpdateDetailView. It is passed to GetPriceConfig and sent as time_type when buying.
    /// </summary>
    private int selectTimeType;

    /// <summary>
    /// Set by ShowView. It decides whether TopNameClick reloads the skin list, which
    /// ShowTopInShopUI argument gets the selection, and whether the run button acts.
    /// </summary>
    private int selectViewType;
    private int selectAccessoryIndex;

    /// <summary>
    /// Price row last found by UpdatePriceView; OnClickBuy checks its price against topData.hunli
    /// without looking the price up again.
    /// </summary>
    private AccessoryConfig.AccessoryPriceStruct selectPriceConfig;

    /// <summary>
    /// The top whose accessories are shown; its hunli is the balance that is displayed and compared
    /// with prices.
    /// </summary>
    private TopData topData;

    /// <summary>
    /// Every child is found by a fixed path and used without null checks, so these paths must match
    /// the prefab hierarchy.
    /// </summary>
    void Awake()
    {
        nameScroll = GameUtility.FindDeepChild<UIScrollView>(gameObject, "TopNames/TopNameScroll");
        nameGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "TopNames/TopNameScroll/Grid");

        accessoryScroll = GameUtility.FindDeepChild<UIScrollView>(gameObject, "Select/ScrollView");
        accessoryGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "Select/ScrollView/Grid");

        btnLeft = GameUtility.FindDeepChild(gameObject, "Select/btnLeft").gameObject;
        btnRight = GameUtility.FindDeepChild(gameObject, "Select/btnRight").gameObject;
        btnBuy = GameUtility.FindDeepChild(gameObject, "Desc/btnBuy").gameObject;

        lblName = GameUtility.FindDeepChild<UILabel>(gameObject, "Desc/lblName");
        lblEt = GameUtility.FindDeepChild<UILabel>(gameObject, "Desc/lblEt");
        lblEffect = GameUtility.FindDeepChild<UILabel>(gameObject, "Desc/lblEffect");
        lblTime = GameUtility.FindDeepChild<UILabel>(gameObject, "Desc/lblTime");
        lblPrice = GameUtility.FindDeepChild<UILabel>(gameObject, "Desc/lblPrice");
        btnSubTime = GameUtility.FindDeepChild(gameObject, "Desc/btnSubTime").gameObject;
        btnAddTime = GameUtility.FindDeepChild(gameObject, "Desc/btnAddTime").gameObject;
        lblHunli = GameUtility.FindDeepChild<UILabel>(gameObject, "HunliAdd/lblHunli");
        btnAdd = GameUtility.FindDeepChild(gameObject, "HunliAdd/btnAdd").gameObject;
        btnRun = GameUtility.FindDeepChild(gameObject, "Select/btnRun").gameObject;

        lblTips = GameUtility.FindDeepChild<UILabel>(gameObject, "tips");

        UIEventListener.Get(btnLeft).onClick = OnClickLeft;
        UIEventListener.Get(btnRight).onClick = OnClickRight;
        UIEventListener.Get(btnBuy).onClick = OnClickBuy;
        UIEventListener.Get(btnSubTime).onClick = OnClickSubTime;
        UIEventListener.Get(btnAddTime).onClick = OnClickAddTime;

        UIEventListener.Get(btnAdd).onClick = OnClickAdd;
        UIEventListener.Get(btnRun).onClick = OnClickRun;
    }

    /// <summary>
    /// The offset math treats the strip as 150-unit slots with three of them visible. With the grid
    /// at x = -150 index 0 sits leftmost, so (-x - 150) / 150 gives the leftmost index. If the
    /// selection is in that slot, the grid first shifts 150 right. Example: x = -300 gives leftmost
    /// 1; with selection 1 the grid moves to -150 and index 0 is selected. With three or fewer
    /// entries nothing scrolls.
    /// </summary>
    private void OnClickLeft(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        if (selectAccessoryIndex < 1)
            return;
        if (showConfigs.Count > 3)
        {
            if ((int)(-accessoryGrid.transform.localPosition.x - 150f) / 150 == selectAccessoryIndex)
            {
                accessoryGrid.transform.localPosition = new Vector3(150f, 0, 0) + accessoryGrid.transform.localPosition;
            }
        }
        selectAccessoryIndex--;
        AccessoryNameClick(selectAccessoryIndex);
    }

    /// <summary>
    /// This mirrors OnClickLeft: the rightmost visible slot holds leftmost + 2. Example: x = -150
    /// and selection 2 match 0 + 2, so the grid moves to -300 and index 3 fills the right slot.
    /// Nothing happens at the last entry.
    /// </summary>
    private void OnClickRight(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        if (selectAccessoryIndex >= showConfigs.Count - 1)
            return;

        if (showConfigs.Count > 3)
        {
            if ((int)(-accessoryGrid.transform.localPosition.x - 150f) / 150 + 2 == selectAccessoryIndex)
            {
                accessoryGrid.transform.localPosition = new Vector3(-150f, 0, 0) + accessoryGrid.transform.localPosition;
            }
        }
        selectAccessoryIndex++;
        AccessoryNameClick(selectAccessoryIndex);
    }

    private void OnClickBuy(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // Owning the accessory permanently is checked first, so its owner sees this tip rather
        // than a balance tip.
        if (topData.IsAccessoryForEver(showConfigs[selectAccessoryIndex].accessory_type))
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_accessory_used_for_ever"));
            return;
        }

        if (selectPriceConfig.price > topData.hunli)
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_hunli_not_enough_shop"));
            return;
        }

        // This lookup only supplies desc, the period text that goes into the confirmation message
        // next to the accessory name.
        AccessoryConfig.AccessoryPriceStruct config = ConfigData.instance.accessoryConfig.GetPriceConfig(showConfigs[selectAccessoryIndex].accessory_type, selectTimeType);
        UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_if_buy_accessory_or_not", showConfigs[selectAccessoryIndex].name, config.desc),
            (go1) =>
            {
                UIManager.GetInstance().CloseMessageBox();
                // The lambda reads selectAccessoryIndex, selectTimeType and topData when confirm
                // is pressed, not when the box opened, so the request carries whatever is selected
                // at that moment.
                SpObject so = new SpObject(SpObject.ArgType.Table, new object[]
                {
                    "account",GameData.playerData.account,
                    "top_id",topData.top_id,
                    "accessory_type",showConfigs[selectAccessoryIndex].accessory_type,
                    "time_type",selectTimeType
                });
                Facade.Instance.SendMessageCommand("buy_accessory", so);
            },
            (go2) =>
            {
                UIManager.GetInstance().CloseMessageBox();
            });
    }

    /// <summary>
    /// Stops at period 1, where UpdatePriceView also hides this button.
    /// </summary>
    private void OnClickSubTime(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        if (selectTimeType > 1)
        {
            selectTimeType--;
            UpdatePriceView();
        }
    }

    private void OnClickAddTime(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Stops at period 3, where UpdatePriceView also hides this button.
        if(selectTimeType < 3)
        {
            selectTimeType++;
            UpdatePriceView();
        }
    }

    private void OnClickAdd(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // The static field must be set before the window opens, because it is the only way the top
        // id reaches that window here.
        UIExchangeHunli.top_id = topData.top_id;
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_ExchangeHunli);
    }

    private void OnClickRun(GameObject go)
    {
        // Outside the pet view the click is ignored, and no sound plays.
        if (selectViewType != 3)
            return;
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        ModelManager.Instance.SetPetState(2);
    }

    /// <summary>
    /// The name strip is rebuilt before TopNameClick, which reads its children. Halo and pet lists
    /// are loaded here, but the skin list depends on the top and is loaded inside TopNameClick.
    /// activatedTops[0] is always selected, so the list must not be empty.
    /// </summary>
    public void ShowView(int viewType)
    {
        gameObject.SetActive(true);
        selectViewType = viewType;
        UpdateTopNameList();
        if(selectViewType == 2)
        {
            showConfigs = ConfigData.instance.accessoryConfig.GetHaloConfig();
            UpdateAccessoryNameList();
            lblTips.gameObject.SetActive(true);
            lblTips.text = OTManager.Get("tips_halo_effect_pk");
        }
        else if(selectViewType == 3)
        {
            showConfigs = ConfigData.instance.accessoryConfig.GetPetConfig();
            UpdateAccessoryNameList();
            lblTips.gameObject.SetActive(false);
        }
        else
        {
            lblTips.gameObject.SetActive(true);
            lblTips.text = OTManager.Get("tips_skin_effect_pk");
        }
        TopNameClick(GameData.playerData.activatedTops[0].top_id);
    }

    /// <summary>
    /// In the skin view this reloads showConfigs for the top's type, which resets the selection to
    /// 0. If no activated top has this id, topData keeps its previous value.
    /// </summary>
    public void TopNameClick(int top_id)
    {
        if(selectViewType == 1)
        {
            for (int i = 0; i < GameData.playerData.activatedTops.Count; ++i)
            {
                if (top_id == GameData.playerData.activatedTops[i].top_id)
                {
                    showConfigs = ConfigData.instance.accessoryConfig.GetSkinDescConfig(GameData.playerData.activatedTops[i].type);
                    UpdateAccessoryNameList();
                    break;
                }
            }
        }

        // Assumes nameGrid child i matches activatedTops[i]; UpdateTopNameList fills the children
        // in that order, and hidden surplus children are never visited.
        for(int i = 0; i < GameData.playerData.activatedTops.Count; ++i)
        {
            ShopTopNameItem itemScript = nameGrid.transform.GetChild(i).gameObject.GetComponent<ShopTopNameItem>();
            if(top_id == itemScript.GetTopId())
            {
                itemScript.UpdateBtnStatus(true);
            }
            else
            {
                itemScript.UpdateBtnStatus(false);
            }

            if(top_id == GameData.playerData.activatedTops[i].top_id)
            {
                topData = GameData.playerData.activatedTops[i];
            }
        }
        lblHunli.text = topData.hunli.ToString();
        // The selected accessory stays, where the grid is scrolled; a rebuilt list starts at 0.
        AccessoryNameClick(selectAccessoryIndex);
    }

    /// <summary>
    /// Reuses the grid's children: surplus ones are hidden from the end down and missing ones are
    /// cloned, then the first listCnt are filled. Example: 5 children and 3 tops hide children 4
    /// and 3; 2 children and 4 tops add 2 clones.
    /// </summary>
    public void UpdateTopNameList()
    {
        int length = 0;

        int listCnt = GameData.playerData.activatedTops.Count;

        if (listCnt < nameGrid.transform.childCount)
        {
            length = nameGrid.transform.childCount - 1;
            while (length > listCnt - 1)
            {
                nameGrid.transform.GetChild(length).gameObject.SetActive(false);
                length--;
            }
        }
        else
        {
            length = nameGrid.transform.childCount;
            while (length < listCnt)
            {
                NGUITools.AddChild(nameGrid.gameObject, topNameItemTemplate);
                length++;
            }
        }

        //填充数据
        for (int i = 0; i < listCnt; i++)
		{
            GameObject itemObj = nameGrid.transform.GetChild( i).gameObject;
			itemObj.SetActive(true);
			ShopTopNameItem itemScript = itemObj.GetComponent<ShopTopNameItem>();
            itemScript.InitItem(GameData.playerData.activatedTops[i].top_id, GameData.playerData.activatedTops[i].topName);
            itemScript.UpdateBtnStatus(i == 0);
		}

        nameGrid.Reposition();

        nameScroll.ResetPosition();
    }

    //更新左侧选项名字列表
    private void UpdateAccessoryNameList()
    {
        // Same reuse scheme as UpdateTopNameList, applied to showConfigs; each item stores its
        // list index so that its click can report it.
        int length = 0;

        int listCnt =  showConfigs.Count;

        if (listCnt < accessoryGrid.transform.childCount)
        {
            length = accessoryGrid.transform.childCount - 1;
            while (length > listCnt - 1)
            {
                accessoryGrid.transform.GetChild(length).gameObject.SetActive(false);
                length--;
            }
        }
        else
        {
            length = accessoryGrid.transform.childCount;
            while (length < listCnt)
            {
                NGUITools.AddChild(accessoryGrid.gameObject, accessoryItemTemplate);
                length++;
            }
        }

        //填充数据
        for (int i = 0; i < listCnt; i++)
		{
            GameObject itemObj = accessoryGrid.transform.GetChild(i).gameObject;
			itemObj.SetActive(true);
			AccessoryItem itemScript = itemObj.GetComponent<AccessoryItem>();
            itemScript.InitItem(i, showConfigs[i].name);
            itemScript.UpdateBtnStatus(i == 0);
		}

        accessoryGrid.Reposition();
        // Centers short strips: one item at 0, two at -75 (half a slot) and three or more at -150,
        // where the arrow math puts index 0 leftmost. An empty list leaves the position unchanged.
        if (listCnt == 1)
        {
            accessoryGrid.transform.localPosition = Vector3.zero;
        }
        else if (listCnt == 2)
        {
            accessoryGrid.transform.localPosition = new Vector3(-75, 0, 0);
        }
        else if (listCnt >= 3)
        {
            accessoryGrid.transform.localPosition = new Vector3(-150f, 0, 0);
        }

        selectAccessoryIndex = 0;
    }

    /// <summary>
    /// If no desc config is found, the labels keep their old text. The period always returns to 1,
    /// so picking another accessory or top drops the chosen period.
    /// </summary>
    private void UpdateDetailView()
    {
        AccessoryConfig.AccessoryDescStruct config = ConfigData.instance.accessoryConfig.GetDescConfigByAccessoryType(showConfigs[selectAccessoryIndex].accessory_type);
        if (config != null)
        {
            lblName.text = config.name;
            // The hundreds of accessory_type give the kind: 1 is a pet, 2 is a halo,
            // anything else is a skin.
            if (config.accessory_type / 100 == 1)
            {
                lblEt.text = OTManager.Get("text_pet_effect");
            }
            else if (config.accessory_type / 100 == 2)
            {
                lblEt.text = OTManager.Get("text_halo_effect");
            }
            else
            {
                lblEt.text = OTManager.Get("text_skin_effect");
            }
            lblEffect.text = config.desc;
        }

        selectTimeType = 1;
        UpdatePriceView();
    }

    //更新效果价格显示
    private void UpdatePriceView()
    {
        // When no price row exists, the price labels and selectPriceConfig keep their old values,
        // but the period buttons still update.
        AccessoryConfig.AccessoryPriceStruct config = ConfigData.instance.accessoryConfig.GetPriceConfig(showConfigs[selectAccessoryIndex].accessory_type, selectTimeType);
        if (config != null)
        {
            lblPrice.text = config.price.ToString();
            lblTime.text = config.desc;
            selectPriceConfig = config;

            // For a permanently owned accessory the buy button always shows its second child,
            // whatever the balance; only the price color still follows affordability.
            if (topData.IsAccessoryForEver(showConfigs[selectAccessoryIndex].accessory_type))
            {
                btnBuy.transform.GetChild(0).gameObject.SetActive(false);
                btnBuy.transform.GetChild(1).gameObject.SetActive(true);

                if(config.price <= topData.hunli)
                {
                    lblPrice.color = new Color(0f / 255f, 255f / 255f, 245f / 255f);
                }
                else
                {
                    lblPrice.color = new Color(255f / 255f, 18f / 255f, 18f / 255f);
                }
            }
            else
            {
                // Otherwise the first child shows when hunli covers the price (an equal balance
                // counts) and the second when it does not, with the price in teal or red to match.
                if(config.price <= topData.hunli)
                {
                    btnBuy.transform.GetChild(0).gameObject.SetActive(true);
                    btnBuy.transform.GetChild(1).gameObject.SetActive(false);
                    lblPrice.color = new Color(0f / 255f, 255f / 255f, 245f / 255f);
                }
                else
                {
                    btnBuy.transform.GetChild(0).gameObject.SetActive(false);
                    btnBuy.transform.GetChild(1).gameObject.SetActive(true);
                    lblPrice.color = new Color(255f / 255f, 18f / 255f, 18f / 255f);
                }
            }
        }

        // Any period other than 1 or 2 is treated as the top end and hides the up button.
        if(selectTimeType == 1)
        {
            btnSubTime.SetActive(false);
            btnAddTime.SetActive(true);
        }
        else if(selectTimeType == 2)
        {
            btnSubTime.SetActive(true);
            btnAddTime.SetActive(true);
        }
        else
        {
            btnSubTime.SetActive(true);
            btnAddTime.SetActive(false);
        }
    }

    //点击选项名字
    public void AccessoryNameClick(int selectIndex)
    {
        // Only the chosen item is highlighted, then details and price are refilled. The model is
        // shown with the one-based position in the argument for the current view and zeros
        // elsewhere. Example: in the halo view, index 2 calls ShowTopInShopUI(topData, 0, 3, 0).
        selectAccessoryIndex = selectIndex;
        for (int i = 0; i < showConfigs.Count; ++i)
        {
            AccessoryItem itemScript = accessoryGrid.transform.GetChild(i).gameObject.GetComponent<AccessoryItem>();
            itemScript.UpdateBtnStatus(i == selectAccessoryIndex);
        }
        UpdateDetailView();

        if(selectViewType == 1)
        {

            ModelManager.Instance.ShowTopInShopUI(topData, selectAccessoryIndex + 1, 0, 0);
        }
        else if(selectViewType == 2)
        {
            ModelManager.Instance.ShowTopInShopUI(topData, 0, selectIndex + 1, 0);
        }
        else if(selectViewType == 3)
        {
            ModelManager.Instance.ShowTopInShopUI(topData, 0, 0, selectIndex + 1);
        }
    }

    /// <summary>
    /// Unlike UpdateDetailView, this keeps the chosen period. topData is swapped for the matching
    /// activatedTops entry, so the new hunli and ownership are read.
    /// </summary>
    public void UpdateViewAfterBuy()
    {
        for (int i = 0; i < GameData.playerData.activatedTops.Count; ++i)
        {
            if (topData.top_id == GameData.playerData.activatedTops[i].top_id)
            {
                topData = GameData.playerData.activatedTops[i];
                break;
            }
        }
        lblHunli.text = topData.hunli.ToString();
        AccessoryConfig.AccessoryPriceStruct config = ConfigData.instance.accessoryConfig.GetPriceConfig(showConfigs[selectAccessoryIndex].accessory_type, selectTimeType);
        Dictionary<string, string> attrDic = new Dictionary<string, string>();
        // The event attribute is the name plus the period, e.g. name A with time_type 2 gives
        // "A_2".
        attrDic["accessory_name"] = showConfigs[selectAccessoryIndex].name + "_" + config.time_type.ToString();
        Umeng.Analytics.Event("accessory_buy_cnt", attrDic);
        UpdatePriceView();
    }
}
