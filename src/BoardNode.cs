/*
 * A pooled board tile that ShowBoardNode places on a row. For road tiles (nodeType 1) it also
 * rolls a prop and one of three looks by switching child objects: children 0-2 are the looks,
 * child 3 is gold and child 4 the emitter. EatProp awards gold or time through
 * GameData.miniGameData and hides the collected prop. Other tiles are only placed and shown.
 */
using UnityEngine;

public class BoardNode : MonoBehaviour
{
    /// <summary>
    /// Set on the prefab; BoardLine.RemoveBoardNodes reads it to choose which queue the tile goes
    /// back to.
    /// </summary>
    public int nodeType; // 1：path  2：not path
    /// <summary>
    /// Written only by ShowBoardNode; outside code can read it through posType.
    /// </summary>
    private int _posType; //1 2 3 4 5 6 7
    public int posType
    {
        get { return _posType; }
    }


    public enum AppearProp
    {
        None,
        Gold,
        Emitter
    }

    /// <summary>
    /// Kept across reuse. For nodeType 1, ShowBoardNode sets it on every show, and EatProp resets
    /// it to None.
    /// </summary>
    public AppearProp appearProp = AppearProp.None;

    /// <summary>
    /// 初始化出板子位置，并随机产生道具增益
    /// </summary>
    /// <param name="type"></param>
    /// <param name="curY"></param>
    public void ShowBoardNode(int type, float curY)
    {
        _posType = type;
        // posXs is indexed by position minus one, so position 6 reads posXs[5], the same slot the
        // manager uses for the piece's start.
        gameObject.transform.localPosition =
            new Vector3(GameData.miniGameData.posXs[posType - 1], curY, 0f);
        gameObject.SetActive(true);

        //如果是nodeType == 1，有几率出现金币，有几率出现加时道具

        if (nodeType == 1)
        {
            // One roll covers both props. With goldProbability 20 and emitterProbability 10, idx
            // below 20 gives gold, 20 to 29 gives the emitter and anything higher gives none.
            int idx = MyRandom.Range(0, 100);
            if(idx < GameData.miniGameData.goldProbability)
            {
                appearProp = AppearProp.Gold;

                // Both prop children are set in every branch, because a pooled tile still carries
                // the children states from its last use.
                gameObject.transform.GetChild(3).gameObject.SetActive(true); //gold
                gameObject.transform.GetChild(4).gameObject.SetActive(false);//emitter
            }
            else if(idx < GameData.miniGameData.goldProbability + GameData.miniGameData.emitterProbability)
            {
                appearProp = AppearProp.Emitter;

                gameObject.transform.GetChild(3).gameObject.SetActive(false);//gold
                gameObject.transform.GetChild(4).gameObject.SetActive(true);//emitter
            }
            else
            {
                appearProp = AppearProp.None;

                gameObject.transform.GetChild(3).gameObject.SetActive(false);
                gameObject.transform.GetChild(4).gameObject.SetActive(false);
            }

            // Picks one of three looks; each branch turns on exactly one of children 0-2 and turns
            // off the other two.
            int idx2 = MyRandom.Range(0, 3);
            if(idx2 == 0)
            {
                gameObject.transform.GetChild(0).gameObject.SetActive(true);
                gameObject.transform.GetChild(1).gameObject.SetActive(false);
                gameObject.transform.GetChild(2).gameObject.SetActive(false);
            }
            else if(idx2 == 1)
            {
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
                gameObject.transform.GetChild(1).gameObject.SetActive(true);
                gameObject.transform.GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
                gameObject.transform.GetChild(1).gameObject.SetActive(false);
                gameObject.transform.GetChild(2).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 吃道具
    /// </summary>
    public void EatProp()
    {
        // The prop's child is hidden after it is collected and appearProp is reset, so a second
        // call on the same node awards nothing.
        if(nodeType == 1)
        {
            // The reward goes through GameData.miniGameData and only the child that was shown is
            // hidden.
            if (appearProp == AppearProp.Gold)
            {
                GameData.miniGameData.AddGold();
                gameObject.transform.GetChild(3).gameObject.SetActive(false);
            }
            else if (appearProp == AppearProp.Emitter)
            {
                GameData.miniGameData.AddTime();
                gameObject.transform.GetChild(4).gameObject.SetActive(false);
            }
            appearProp = AppearProp.None;
        }
    }
}
