/*
 * Lays out three name lists stacked vertically inside a scroll view, plus a "more" button that
 * opens a web page. UpdateContent sets each label and sizes its background from the label height.
 * It then resizes that block's click collider and places the next block below it. Each position
 * depends on heights worked out earlier in the same call, so the steps must stay in order 1, 2, 3
 * and then the button.
 */
using UnityEngine;

public class PlayerListOfMacth : MonoBehaviour
{
    private UIScrollView scroll;

    private GameObject content1;
    private UISprite listBg1;
    private UILabel lblNameList1;

    private GameObject content2;
    private UISprite listBg2;
    private UILabel lblNameList2;

    private GameObject content3;
    private UISprite listBg3;
    private UILabel lblNameList3;

    private GameObject btnMore;

    /// <summary>
    /// Padding added under the label height to get the background height.
    /// </summary>
    private int extraHeight1 = 20;
    /// <summary>
    /// Extra height added to the background to get the collider height and the vertical step
    /// between blocks.
    /// </summary>
    private int extraHeight2 = 50;
    /// <summary>
    /// Shifts the collider centre upward so the collider starts near the block's top edge.
    /// </summary>
    private int offsetHeight1 = 25;
    /// <summary>
    /// Gap left between stacked blocks; it is doubled above the button.
    /// </summary>
    private int offsetHeight2 = 15;

    public PlayerListOfMacth()
    {
    }

    private void Awake()
    {
        this.scroll = GameUtility.FindDeepChild<UIScrollView>(this.gameObject, "ScrollView");

        this.content1 = GameUtility.FindDeepChild(this.gameObject, "ScrollView/Content1").gameObject;
        this.listBg1 = GameUtility.FindDeepChild<UISprite>(this.gameObject, "ScrollView/Content1/listBg");
        this.lblNameList1 = GameUtility.FindDeepChild<UILabel>(this.gameObject, "ScrollView/Content1/listBg/lblNameList");

        this.content2 = GameUtility.FindDeepChild(this.gameObject, "ScrollView/Content2").gameObject;
        this.listBg2 = GameUtility.FindDeepChild<UISprite>(this.gameObject, "ScrollView/Content2/listBg");
        this.lblNameList2 = GameUtility.FindDeepChild<UILabel>(this.gameObject, "ScrollView/Content2/listBg/lblNameList");

        this.content3 = GameUtility.FindDeepChild(this.gameObject, "ScrollView/Content3").gameObject;
        this.listBg3 = GameUtility.FindDeepChild<UISprite>(this.gameObject, "ScrollView/Content3/listBg");
        this.lblNameList3 = GameUtility.FindDeepChild<UILabel>(this.gameObject, "ScrollView/Content3/listBg/lblNameList");

        this.btnMore = GameUtility.FindDeepChild(this.gameObject, "ScrollView/btnMore").gameObject;

        UIEventListener.Get(this.btnMore).onClick = this.OnClickMore;
    }

    public void UpdateContent(string list1, string list2, string list3)
    {
        this.lblNameList1.text = list1;
        this.lblNameList2.text = list2;
        this.lblNameList3.text = list3;

        // Example: a label 100 high gives a background of 120, a collider 170 high and a centre at
        // -(170/2 - 25) = -60. The division is integer division, so 171 also gives 85.
        this.listBg1.height = (int)this.lblNameList1.localSize.y + this.extraHeight1;
        this.content1.GetComponent<BoxCollider>().size = new Vector3(940, this.listBg1.height + this.extraHeight2, 1);
        this.content1.GetComponent<BoxCollider>().center = new Vector3(0, -((this.listBg1.height + this.extraHeight2) / 2 - this.offsetHeight1), 0);

        this.listBg2.height = (int)this.lblNameList2.localSize.y + this.extraHeight1;
        this.content2.GetComponent<BoxCollider>().size = new Vector3(940, this.listBg2.height + this.extraHeight2, 1);
        this.content2.GetComponent<BoxCollider>().center = new Vector3(0, -((this.listBg2.height + this.extraHeight2) / 2 - this.offsetHeight1), 0);
        // content1 stays where it is and acts as the anchor. With a first background of 120,
        // content2 sits 120 + 50 + 15 = 185 below content1.
        this.content2.transform.localPosition = new Vector3(0, this.content1.transform.localPosition.y - (this.listBg1.height + this.extraHeight2 + this.offsetHeight2), 0);

        this.listBg3.height = (int)this.lblNameList3.localSize.y + this.extraHeight1;
        this.content3.GetComponent<BoxCollider>().size = new Vector3(940, this.listBg3.height + this.extraHeight2, 1);
        this.content3.GetComponent<BoxCollider>().center = new Vector3(0, -((this.listBg3.height + this.extraHeight2) / 2 - this.offsetHeight1), 0);
        this.content3.transform.localPosition = new Vector3(0, this.content2.transform.localPosition.y - (this.listBg2.height + this.extraHeight2 + this.offsetHeight2), 0);

        // The button keeps a fixed x and sits below block 3 with a gap of 2 × 15 = 30 instead of
        // 15.
        this.btnMore.transform.localPosition = new Vector3(297, this.content3.transform.localPosition.y - (this.listBg3.height + this.extraHeight2 + this.offsetHeight2 * 2), 0);
    }

    private void OnClickMore(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Opens the page in the external browser.
        Application.OpenURL("http://competition.example/cansai.html");
    }
}
