/*
 * Runs the jump mini game. It pools board nodes, keeps four BoardLine rows and moves the player
 * piece (curTopDan) and the content container step by step in FixedUpdate. StartMiniGame builds
 * the pools once, resets the content and the piece to position 6 and chains the rows. MoveTopDan
 * checks the target against row 1 and starts a move. When the frames run out, a landing recycles
 * row 0 to the end, collects the prop and adds score, while a miss sends "mini_game_over". Row 0
 * is always the row the piece stands on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MiniGameMangager : MonoBehaviour
{
    public GameObject SpringBoard1;
    public GameObject SpringBoard2;

    public GameObject[] topDanList;

    /// <summary>
    /// Set in Awake, so the last awakened instance is the one GetInstance returns.
    /// </summary>
    private static MiniGameMangager _Instance;
    private List<BoardLine> boardLineList = new List<BoardLine>();
    /// <summary>
    /// boardNode1Queue feeds road positions and boardNode2Queue feeds the rest.
    /// </summary>
    private Queue<BoardNode> boardNode1Queue = new Queue<BoardNode>(); //缓存创建好的节点
    private Queue<BoardNode> boardNode2Queue = new Queue<BoardNode>();

    private bool _isInit;

    private GameObject curTopDan;
    private Transform content;


    private int curPos; //record the truthtable location of main uint. value = 1.2.3.4.5.6.7
    private bool isMove; //record main unit is can't moving, can't click wheather is or not.
    private Vector3 targetPos; //record main unit will be localPosition
    private float Vx; 

    private Vector3 contentTargetPos;
    private int nextPos;

    /// <summary>
    /// 每帧递加方式不确定，不适用每次跳动的帧数做参考，改为判断当前帧数
    /// </summary>
    private int curFrame;
    /// <summary>
    /// frameCnt4 for a jump that lands and twice that for a miss.
    /// </summary>
    private int maxFrame; //record the total of main unit will move one step.

    private bool isLeft; //the main unit will move left ? right

    public static MiniGameMangager GetInstance()
    {
        return _Instance;
    }

    void Awake()
    {
        _Instance = this;
    }

    /// <summary>
    /// Four rows of 3, 4, 3 and 4 nodes need 14 nodes in all, so 14 per pool is enough even if
    /// every node comes from one queue. Landing removes a row before building the next, so the
    /// total never goes above 14.
    /// </summary>
    void InitMiniGame() //Generate the node pools.
    {
        content = gameObject.transform.GetChild(0);

        for (int i = 0; i < 14; i++)
        {
            GameObject go = GameObject.Instantiate(SpringBoard1) as GameObject;
            go.transform.parent = content;
            go.SetActive(false);
            boardNode1Queue.Enqueue(go.GetComponent<BoardNode>());

            GameObject go2 = GameObject.Instantiate(SpringBoard2) as GameObject;
            go2.transform.parent = content;
            go2.SetActive(false);
            boardNode2Queue.Enqueue(go2.GetComponent<BoardNode>());
        }
    }

    /// <summary>
    /// create new boardline list
    /// </summary>
    public void StartMiniGame()
    {
        // The pools are built only on the first start; later starts reuse them.
        if ( !_isInit ) 
        {
            InitMiniGame();
            _isInit = true;
        }
        
        // The content moves down by delayY on each landing, so this undoes the scroll of the
        // previous round.
        content.localPosition = new Vector3(0f, 0f, 5f); //move the boardlines back to the start position

        // The piece survives restarts until OverMiniGame destroys it; useTopType is 1-based into
        // topDanList.
        if (curTopDan == null)
        {
            //generate topdan
            curTopDan = GameObject.Instantiate(topDanList[GameData.miniGameData.useTopType - 1]) as GameObject;
            curTopDan.transform.parent = content;
        }
        // posXs[5] is position 6, matching curPos below, placed 0.15 above the first row's Y.
        curTopDan.transform.localPosition = 
            new Vector3(GameData.miniGameData.posXs[5], GameData.miniGameData.firstY + 0.15f, 0f);
        curPos = 6;

        
        // BoardLine objects are only created up to four and then reused across rounds.
        for (int i = boardLineList.Count; i < 4; i++)
        {
            BoardLine boardLine = new BoardLine();
            boardLineList.Add(boardLine);
        }

        //provide data for boardlines
        for (int i = 0; i < boardLineList.Count; i++)
        {
            // Each row after the first is derived from the one before it, so the rows have to be
            // built in list order.
            if (i == 0)
            {
                boardLineList[i].CreateFirstBoardLine(boardNode1Queue, boardNode2Queue);
            }
            else
            {
                boardLineList[i].CreateLineFromLastLine(boardLineList[i - 1], boardNode1Queue, boardNode2Queue);
            }
        }

        // Clearing isMove also stops any jump still in progress.
        isMove = false;
    }

    /// <summary>
    /// reset
    /// </summary>
    public void OverMiniGame()
    {
        // Destroying the piece makes the next StartMiniGame create a new one from the current
        // useTopType.
        for (int i = 0; i < boardLineList.Count; i++)
        {
            boardLineList[i].RemoveBoardNodes(boardNode1Queue, boardNode2Queue);
        }

        GameObject.Destroy(curTopDan);
        curTopDan = null;
    }

    public void StartPlayAgain()
    {
        StartCoroutine("_StartPlayAgain");
    }

    /// <summary>
    /// The nodes go back to the pools before the rebuild; the piece is kept, and StartMiniGame only
    /// moves it back to the start.
    /// </summary>
    IEnumerator _StartPlayAgain()
    {
        for (int i = 0; i < boardLineList.Count; i++)
        {
            boardLineList[i].RemoveBoardNodes(boardNode1Queue, boardNode2Queue);
        }

        yield return new WaitForEndOfFrame();

        StartMiniGame();

        yield return 0;
    }

    /// <summary>
    /// nextPos ends as 0 either when GetNextPos gives 0 for that side or when row 1 has no road at
    /// that position; a 0 makes the move a miss.
    /// </summary>
    public void MoveTopDan(bool _isLeft)
    {
        isLeft = _isLeft;
        nextPos = GameData.miniGameData.GetNextPos(curPos, isLeft);
        if (nextPos != 0)
        {
            nextPos = boardLineList[1].IsExistRoadNodeByPos(nextPos);
        }

        if(nextPos != 0)
        {
            maxFrame = GameData.miniGameData.frameCnt4;
        }
        else
        {
            maxFrame = GameData.miniGameData.frameCnt4 * 2;
        }

        // The landing spot is one delayX sideways and one delayY up from the current spot;
        // FixedUpdate snaps to it only when the jump lands.
        targetPos = curTopDan.transform.localPosition;
        if (isLeft)
        {
            targetPos += new Vector3(-GameData.miniGameData.delayX, GameData.miniGameData.delayY, 0f);
            Vx = -GameData.miniGameData.Vx;
        }
        else
        {
            targetPos += new Vector3(GameData.miniGameData.delayX, GameData.miniGameData.delayY, 0f);
            Vx = GameData.miniGameData.Vx;
        }


        // The content moves down by the same delayY the piece rises, so after landing the new row
        // 0 sits where the old one was.
        contentTargetPos = content.localPosition + new Vector3(0f, -GameData.miniGameData.delayY, 0f);


        // Starting at 1 makes the movement run for frames 1 to maxFrame inclusive.
        curFrame = 1;
        isMove = true;
    }

    void FixedUpdate()
    {
        if (isMove)
        {
            // Each step adds the velocity for that frame; the content scrolls only for the first
            // frameCnt1 frames, and nextPos == 0 picks the miss curve.
            if (curFrame <= maxFrame)
            {
                if(curFrame <= GameData.miniGameData.frameCnt1)
                {
                    content.localPosition += new Vector3(0f, -GameData.miniGameData.GetCurrentVy(curFrame, nextPos == 0), 0f);
                }

                //throw player.
                if (isLeft)
                {
                    curTopDan.transform.localPosition +=
                        new Vector3(-GameData.miniGameData.GetCurrentVx(curFrame, nextPos == 0),
                            GameData.miniGameData.GetCurrentVy(curFrame, nextPos == 0),
                            0f);
                }
                else
                {
                    curTopDan.transform.localPosition +=
                        new Vector3(GameData.miniGameData.GetCurrentVx(curFrame, nextPos == 0),
                            GameData.miniGameData.GetCurrentVy(curFrame, nextPos == 0),
                            0f);
                }
            }
            else
            {
                // Reached on the first step after maxFrame.
                if(nextPos != 0)
                {
                    curPos = nextPos;

                    //reset maindan's localPosition.
                    curTopDan.transform.localPosition = targetPos;
                    //reset content's localPosition.
                    content.localPosition = contentTargetPos;

                    // The row's nodes go back to the pools before the new row is built from the
                    // current last row, and the same BoardLine object is appended, so there are
                    // always four rows.
                    BoardLine boardLine = boardLineList[0];
                    boardLine.RemoveBoardNodes(boardNode1Queue, boardNode2Queue);

                    //把第一条线移除，并把该对象线放在最后
                    boardLineList.RemoveAt(0);
                    boardLine.CreateLineFromLastLine(boardLineList[boardLineList.Count - 1], boardNode1Queue, boardNode2Queue);

                    boardLineList.Add(boardLine);

                    //吃道具
                    boardLineList[0].EatCurNodeProp(curPos);

                    // Each landing adds moveAddScore, and the view is told to refresh.
                    GameData.miniGameData.curScore += GameData.miniGameData.moveAddScore;
                    Facade.Instance.SendMessageCommand("update_mini_game_view", null);
                }
                else
                {
                    //结束游戏
                    Facade.Instance.SendMessageCommand("mini_game_over", null);
                }


                // Movement is allowed again after a landing and after a miss alike.
                GameData.miniGameData.isCanMove = true;
                isMove = false;
            }

            curFrame++;
        }
        
    }

}
