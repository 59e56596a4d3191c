/*
 * Runs the sign-in page. Start requests the reward list, fills the scroller through SignInAdapter
 * and sets the button mode. The button signs in, or goes back once the user has signed. A
 * successful sign-in updates the cached SignInBean locally and refreshes the list instead of
 * loading it again.
 */
using System.Collections.Generic;
using UnityEngine;
using com.fentetor.game;
using MisaFen.UI;
using UnityEngine.UI;
using System;
using LitJson;

public class SignInCtr : MonoBehaviour {
    enum signButtonClickType {
        signButtonClickToSignType = 0,
        signButtonClickToBackType = 1
    }

    private SignInAdapter adapter = new SignInAdapter();
    public GameObject mMainCanvas;

    public Scroller signScroller;
    public Text monthTitleText;
    public Button signButton;

    private SignInBean tempSignBean;
    /// <summary>
    /// Blocks repeat taps until the sign-in request answers.
    /// </summary>
    private bool hasClicked = false;
    private signButtonClickType signType;

	void Start () {
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/SignInSound"), false);
        signType = signButtonClickType.signButtonClickToSignType;
        TitleBarCtr.initTitleTab(this.mMainCanvas.transform, "");
        // The request is asynchronous: the adapter is attached right after it and gets its data
        // when the response arrives.
        LoadData();

        if (signScroller != null) {
            signScroller.SetAdapter(this.adapter);
        }
	}

	void Update () {
		
	}

    public void SignButtonClick() {
        if (hasClicked) {
            return;
        }

        if (signType == signButtonClickType.signButtonClickToSignType) {
            MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button003"), false);
            UmengConn.UmengSingleStatistic("Dplus_CheckedId");
            hasClicked = true;
            SignIn();

        } else {
            SceneStateCtrl.instance.Back();
        }

    }

    private void SignIn() {
        int userId = PlayerPrefs.GetInt("userId");

        SignInModel.SignIn(userId, delegate(bool succ, ErrorBean errorBean) {
            hasClicked = false;
            if (succ) {
                // Invoke finds the method by name, so PlaySound must keep that name; it plays one
                // second later.
                Invoke("PlaySound",1);

                ChangeSignButtonText();
                // Needs tempSignBean from LoadData. For example, days goes from 2 to 3, rewards 0
                // to 2 are marked signed, and the next-day mark moves from index 2 to index 3. On
                // the last day there is nothing to move.
                List<SignReward> items = tempSignBean.rewardList;
                tempSignBean.days++;
                for (int i = 0; i < tempSignBean.days; i++) {
                    items[i].items[0].isSigned = true;
                }

                if (tempSignBean.days < items.Count) {
                    items[tempSignBean.days-1].items[0].isNextDay = false;
                    items[tempSignBean.days].items[0].isNextDay = true;
                }

                this.adapter.setData(tempSignBean.rewardList);
                this.signScroller.Refresh();
            }
        });
    }

    private void LoadData() {
        int userId = PlayerPrefs.GetInt("userId");

        SignInModel.SignRewardList(userId, delegate(SignInBean signBean, ErrorBean errorBean) {
            if (signBean != null) {
                this.tempSignBean = signBean;

                if (signBean.isSigned) {
                    ChangeSignButtonText();
                }

                // Uses the device's current month.
                monthTitleText.text = DateTime.Now.Month + " 月    签 到 奖 励";

                this.adapter.setData(signBean.rewardList);
                this.signScroller.Refresh();
            } else {
                Debug.Log(errorBean.errMsg);
            }
        });
    }

    private void ChangeSignButtonText() {
        this.signType = signButtonClickType.signButtonClickToBackType;
        // Looks up the button's child named Text.
        Text text = signButton.transform.Find("Text").GetComponent<Text>();
        text.text = "返回";
    }

    private void PlaySound() {
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/SignInTomorrowSouncd"), false);
    }
}
