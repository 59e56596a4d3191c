/*
 * Shows the players who have joined a monthly-match group, and lets the group start once at least
 * two are in. Awake creates twenty player slots and keeps their scripts. ShowConnectView activates
 * the view and calls UpdateConnetView, which starts a BLE or NFC scan for more players while fewer
 * than twenty have joined. It then lays out filled, connecting, unconnected and hidden slots.
 * HideConnectView ends that scanning. The start button builds the win list and random pairings in
 * the group data before sending the start command.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonthConnectView : MonoBehaviour
{
    public GameObject playerInfoTemplate;

    private UIScrollView scrollView;
    private UIGrid grid;

    private GameObject btnStartMatch;
    private List<SmallPlayerInfo> itemScripts = new List<SmallPlayerInfo>();

    /// <summary>
    /// UpdateConnetView clears this flag on a device without NFC support, and HideConnectView stops
    /// the NFC scan only while it stays set.
    /// </summary>
    public bool isUsedNFC = true;

    private bool isTest = true;

    void Awake()
    {
        scrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "ScrollView");
        grid = GameUtility.FindDeepChild<UIGrid>(gameObject, "ScrollView/Grid");
        btnStartMatch = GameUtility.FindDeepChild(gameObject, "btnStartMatch").gameObject;

        for(int i = 0; i < 20; i++)
        {
            NGUITools.AddChild(grid.gameObject, playerInfoTemplate);
        }

        // Scripts are added in child order, so itemScripts[i] lines up with takePartInList[i] in
        // UpdateConnetView.
        itemScripts.Clear();
        for(int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject item = grid.transform.GetChild(i).gameObject;
            itemScripts.Add(item.GetComponent<SmallPlayerInfo>());
            item.SetActive(true);
        }

        UIEventListener.Get(btnStartMatch).onClick = OnClickStartMatch;
    }

    public void ShowConnectView()
    {
        this.gameObject.SetActive(true);
        grid.Reposition();
        scrollView.ResetPosition();
        UpdateConnetView();
    }

    IEnumerator Test()
    {
        for(int i = 22; i < 24; i++)
        {
            string qrcode = "qrcode0" + i;
            Facade.Instance.SendMessageCommand("qrcode_get", qrcode);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void HideConnectView()
    {
        // In plate mode, hiding only clears the receive flag. In NFC mode, the scan is stopped
        // only if this view is using NFC.
        if (GameData.isUsePlate)
        {
            GameData.isReceiveBle = false;
        }
        else
        {
            if (isUsedNFC)
                PlatformTools.StopNFCScan();
        }

        this.gameObject.SetActive(false);
    }

    // 更新界面
    public void UpdateConnetView()
    {
        if (GameData.isUsePlate)
        {
            // Scanning starts only while fewer than twenty players have joined, the number of
            // slots Awake creates.
            if (GameData.modelMonthMatchData.groupModelData.takePartInList.Count < 20)
            {
                PlatformTools.StartBleWork();
                GameData.isReceiveBle = true;
            }
        }
        else
        {
            if (GameData.isSupportNfc && isUsedNFC)
            {
                if (GameData.modelMonthMatchData.groupModelData.takePartInList.Count < 20)
                {
                    PlatformTools.StartNFCScan();
                }
            }
            else
            {
                // Once cleared, the flag keeps this branch taken on later calls, so no NFC scan
                // starts unless the public flag is set true again.
                isUsedNFC = false;
            }
        }

        for (int i = 0; i < itemScripts.Count; i++)
        {
            // With n joined players, slots below n show a player. Slot n shows as connecting. The
            // first six slots always show, and the rest of them are unconnected. For example, n =
            // 3 gives three players, one connecting slot and two unconnected slots.
            if (i < GameData.modelMonthMatchData.groupModelData.takePartInList.Count)
            {
                itemScripts[i].gameObject.SetActive(true);
                itemScripts[i].InitItem((int)SmallPlayerInfoType.MatchConnect, (int)SmallPlayerInfoState.HaveInfo, GameData.modelMonthMatchData.groupModelData.takePartInList[i]);
            }
            else
            {
                if (i < 6)
                {
                    itemScripts[i].gameObject.SetActive(true);
                    if (i == GameData.modelMonthMatchData.groupModelData.takePartInList.Count)
                    {
                        itemScripts[i].InitItem((int)SmallPlayerInfoType.MatchConnect, (int)SmallPlayerInfoState.Connecting, null);
                    }
                    else
                    {
                        itemScripts[i].InitItem((int)SmallPlayerInfoType.MatchConnect, (int)SmallPlayerInfoState.Unconnected, null);
                    }
                }
                else
                {
                    // From slot six on, an even n shows slot n connecting plus one unconnected
                    // slot after it, and an odd n shows only slot n. The visible count is
                    // therefore always even: n = 7 shows eight slots and n = 8 shows ten.
                    if (GameData.modelMonthMatchData.groupModelData.takePartInList.Count % 2 == 0)
                    {
                        if (i > GameData.modelMonthMatchData.groupModelData.takePartInList.Count + 1)
                        {
                            itemScripts[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            itemScripts[i].gameObject.SetActive(true);
                            if (i == GameData.modelMonthMatchData.groupModelData.takePartInList.Count)
                            {
                                itemScripts[i].InitItem((int)SmallPlayerInfoType.MatchConnect, (int)SmallPlayerInfoState.Connecting, null);
                            }
                            else
                            {
                                itemScripts[i].InitItem((int)SmallPlayerInfoType.MatchConnect, (int)SmallPlayerInfoState.Unconnected, null);
                            }
                        }
                    }
                    else
                    {
                        if (i > GameData.modelMonthMatchData.groupModelData.takePartInList.Count)
                        {
                            itemScripts[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            itemScripts[i].gameObject.SetActive(true);
                            itemScripts[i].InitItem((int)SmallPlayerInfoType.MatchConnect, (int)SmallPlayerInfoState.Connecting, null);
                        }
                    }
                }
            }
        }
        // Repositioning after the loop closes the gaps left by slots that were just hidden.
        grid.Reposition();

        // The button's first child shows while it is enabled with two or more players, and its
        // second child shows while it is disabled.
        if (GameData.modelMonthMatchData.groupModelData.takePartInList.Count >= 2)
        {
            btnStartMatch.GetComponent<UIButton>().isEnabled = true;
            btnStartMatch.transform.GetChild(0).gameObject.SetActive(true);
            btnStartMatch.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            btnStartMatch.GetComponent<UIButton>().isEnabled = false;
            btnStartMatch.transform.GetChild(0).gameObject.SetActive(false);
            btnStartMatch.transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    public void MoveScrollView()
    {
        StartCoroutine("_MoveScrollView");
    }

    IEnumerator _MoveScrollView()
    {
        // The view moves toward the x given by the group data over thirty frames, a thirtieth of
        // the distance per frame. For example, going from 0 to -600 steps -20 each frame.
        float posX = GameData.modelMonthMatchData.groupModelData.GetCurScrollViewMove();
        float curPosX = scrollView.transform.localPosition.x;
        float frameX = (posX - curPosX) / 30;

        for(int i = 0; i < 30; i++)
        {
            scrollView.transform.localPosition = new Vector3(scrollView.transform.localPosition.x + frameX, scrollView.transform.localPosition.y, scrollView.transform.localPosition.z);
            // The clip offset is kept at minus the panel's x, so the clipped area follows the
            // content as it slides.
            scrollView.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(-scrollView.transform.localPosition.x, 0);
            yield return new WaitForEndOfFrame();
        }
    }

    private void OnClickStartMatch(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // InitWinList runs before RandomMatching, and both finish before the command is sent, so
        // the pairings already exist in the group data when the start command goes out.
        GameData.modelMonthMatchData.groupModelData.InitWinList();
        GameData.modelMonthMatchData.groupModelData.RandomMatching();
        Facade.Instance.SendMessageCommand("onclick_group_match_start");
    }
}
