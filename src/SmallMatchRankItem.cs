using UnityEngine;

/// <summary>
/// One row of a match's results, champion first: the player's number, name and top, and the
/// reward of that place (none when the place has no reward).
/// </summary>
public class SmallMatchRankItem : MonoBehaviour
{
    private UILabel lblNo;
    private UILabel lblName;
    private UILabel lblTopName;
    private GameObject rewardObj;
    private UILabel lblHunli;
    private UILabel lblExp;
    private UILabel lblGold;

    void Awake()
    {
        lblNo = GameUtility.FindDeepChild<UILabel>(gameObject, "lblNo");
        lblName = GameUtility.FindDeepChild<UILabel>(gameObject, "lblName");
        lblTopName = GameUtility.FindDeepChild<UILabel>(gameObject, "lblTopName");
        rewardObj = GameUtility.FindDeepChild(gameObject, "Reward").gameObject;
        lblHunli = GameUtility.FindDeepChild<UILabel>(gameObject, "Reward/lblHunli");
        lblExp = GameUtility.FindDeepChild<UILabel>(gameObject, "Reward/lblExp");
        lblGold = GameUtility.FindDeepChild<UILabel>(gameObject, "Reward/lblGold");
    }

    /// <summary>
    /// result holds player_no, char_name ("" for a top bound to no account) and top_name.
    /// </summary>
    public void InitItem(PKConfig.OfficialStruct reward, SpObject result)
    {
        lblNo.text = result["player_no"].AsInt().ToString();
        lblName.text = result["char_name"].AsString();
        if (lblName.text == string.Empty)
        {
            lblName.text = OTManager.Get("text_not_binding_account");
        }
        lblTopName.text = result["top_name"].AsString();

        rewardObj.SetActive(reward != null);
        if (reward != null)
        {
            lblHunli.text = reward.hunli.ToString();
            lblExp.text = reward.exp.ToString();
            lblGold.text = reward.gold.ToString();
        }
    }
}
