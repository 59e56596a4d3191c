/*
 * Binds sign-in rewards to scroll items. Each day's first reward item gets a day label and a
 * background type, and each cell is a child created from a prefab and given a fixed size.
 */
using UnityEngine;
using com.fentetor.game;
using MisaFen.UI;
using UnityEngine.UI;

public class SignInAdapter : BaseScrollAdapter<SignReward> {

    /// <summary>
    /// The day label is index + 1, and only items[0] is changed. The background is chosen in order:
    /// index % 6 == 5 gives the last type, indices 3, 9, 15, 21 and 27 give the fourth, other odd
    /// indices the second, and even ones the first. For example, index 7 gives the second type.
    /// </summary>
    public override void onBindItem(ScrollItem item, int index) {
        SignReward reward = this._data[index];
        reward.items[0].dayName = "第" + (index+1) + "天";
        if (index%6 == 5) {
            reward.items[0].signBgType = SignBgImageType.signBgImageLastType;
        } else if (index == 3 || index == 9 || index == 15 || index == 21 || index == 27) {
            reward.items[0].signBgType = SignBgImageType.signBgImageFourthType;
        } else if (index%2 == 1) {
            reward.items[0].signBgType = SignBgImageType.signBgImageSecondType;
        } else {
            reward.items[0].signBgType = SignBgImageType.signBgImageFirstType;
        }

        item.initData<SignReward>(reward);
    }

    public override ScrollItem getItem(Transform parent, int index) {
        GameObject obj=(GameObject)Resources.Load("Prefabs/SignInItem");

        GameObject tempItem= GameTools.AddChild(parent, obj);
        return tempItem.GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index) {
        return new Vector2(112, 127);
    }
}
