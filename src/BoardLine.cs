/*
 * Builds one row of the board: it decides which positions on the row are on the walkable road and
 * puts a pooled node at every position of the row. Each new row takes its road positions from the
 * previous row's through GameData.miniGameData.GetNextNodeList, branching at random by a
 * probability table. Road positions draw nodes from the first queue and the others from the
 * second, and RemoveBoardNodes hides the nodes and gives them back. Rows alternate between
 * positions 1-4 and 5-7, and curY grows by delayY from row to row.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardLine
{
    /// <summary>
    /// Before adding, CreateLineFromLastLine checks every value against the ones already here, so a
    /// position appears at most once.
    /// </summary>
    public List<int> roadNodeList = new List<int>(); //存放每一行的可行路径，这个list只有两个值，表示主角从这条路过，存储4，2等值，1,7，3等值
    /// <summary>
    /// Kept in position order: 1 to 4 when isFour, else 5 to 7, as CreateBoardNodes fills it.
    /// </summary>
    private List<BoardNode> boardNodeList = new List<BoardNode>(); //这条线的全部节点，4个或3个

    public bool isFour; //记录这条线是4行，还是7行
    public float curY; //记录这条线的Y值

    /// <summary>
    /// 创建第一行
    /// </summary>
    /// <param name="boardNode1Queue"></param>
    /// <param name="boardNode2Queue"></param>
    public void CreateFirstBoardLine(Queue<BoardNode> boardNode1Queue, Queue<BoardNode> boardNode2Queue)
    {
        roadNodeList.Clear();
        // The first row is three wide (isFour false), so position 6 falls in its 5-7 range; it is
        // the only road node and matches curPos = 6 in the manager.
        roadNodeList.Add(6); //主角初始站在6号位置

        curY = GameData.miniGameData.firstY;
        isFour = false;

        CreateBoardNodes(boardNode1Queue, boardNode2Queue);
    }
    
    /// <summary>
    /// create new board line, need lastboardline
    /// </summary>
    /// <param name="lastBoardLine"></param>
    /// <param name="boardNode1Queue"></param>
    /// <param name="boardNode2Queue"></param>
    public void CreateLineFromLastLine(BoardLine lastBoardLine, Queue<BoardNode> boardNode1Queue, Queue<BoardNode> boardNode2Queue)
    {
        // Row width flips every line, so a four-wide row always follows a three-wide one and the
        // reverse.
        isFour = !lastBoardLine.isFour;
        curY = lastBoardLine.curY + GameData.miniGameData.delayY;

        roadNodeList.Clear();
        // Each road position of the previous row expands to its successors here; they are handled
        // in order, so what earlier positions picked decides what counts as already present for
        // later ones.
        for(int i = 0; i < lastBoardLine.roadNodeList.Count; i++)
        {
            List<int> list = GameData.miniGameData.GetNextNodeList(lastBoardLine.roadNodeList[i]);
            // A single successor is always added unless already present, so the road cannot break
            // at that point.
            if(list.Count == 1)
            {
                bool isExist = false;
                for (int j = 0; j < roadNodeList.Count; j++)
                {
                    if (list[0] == roadNodeList[j])
                    {
                        isExist = true;
                        break;
                    }
                }
                if (!isExist)
                {
                    roadNodeList.Add(list[0]);
                }
            }
            else
            {
                // list2 keeps only successors not yet on this row, so a successor shared by two
                // parents is added once.
                List<int> list2 = new List<int>();
                for (int j = 0; j < list.Count; j++)
                {
                    bool isExist = false;
                    for (int k = 0; k < roadNodeList.Count; k++)
                    {
                        if (list[j] == roadNodeList[k])
                        {
                            isExist = true;
                        }
                    }
                    if (!isExist)
                    {
                        list2.Add(list[j]);
                    }
                }

                // If list2 is empty, every successor is already on the road and nothing is added.
                // A single fresh successor means the other is already present, so
                // roadNodeList.Count - 1 is at least 0 here; the branch is added only when the
                // draw falls below p.
                if(list2.Count == 1)
                {
                    int p = GameData.miniGameData.probability[roadNodeList.Count - 1];
                    if (MyRandom.Range(0, 1000) < p)
                    {
                        roadNodeList.Add(list2[0]);
                    }
                }
                else if(list2.Count == 2 )
                {
                    // With two fresh successors, one is always taken, so the road continues. p is
                    // read after that add, so the index reflects the new count: starting from an
                    // empty list, Count becomes 1 and probability[0] decides whether the second
                    // one is added too.
                    int idx = MyRandom.Range(0, 2);//random left or right

                    roadNodeList.Add(list2[idx]);

                    int p = GameData.miniGameData.probability[roadNodeList.Count - 1];
                    if (MyRandom.Range(0, 1000) < p)
                    {
                        // Adds whichever of the two was not picked above.
                        if(idx == 0)
                        {
                            roadNodeList.Add(list2[1]);
                        }
                        else
                        {
                            roadNodeList.Add(list2[0]);
                        }
                    }
                }
            }
        }

        // Must run after roadNodeList is complete, because CreateBoardNodes chooses each node's
        // queue with IsRoadNode.
        CreateBoardNodes(boardNode1Queue, boardNode2Queue);
    }

    /// <summary>
    /// create all the nodes of this line
    /// </summary>
    /// <param name="boardNode1Queue"></param>
    /// <param name="boardNode2Queue"></param>
    private void CreateBoardNodes(Queue<BoardNode> boardNode1Queue, Queue<BoardNode> boardNode2Queue)
    {
        // Clear only drops the references. Nodes still listed are not put back in the queues, so
        // callers run RemoveBoardNodes first.
        boardNodeList.Clear();
        if (isFour) //create 4 nodes 1,2,3,4
        {
            // Each position dequeues one node; an empty queue makes Dequeue throw
            // InvalidOperationException.
            for (int i = 1; i <= 4; i++)
            {
                if (IsRoadNode(i))
                {
                    boardNodeList.Add(boardNode1Queue.Dequeue());
                }
                else
                {
                    boardNodeList.Add(boardNode2Queue.Dequeue());
                }
                // ShowBoardNode sets the node's position from posXs and curY, activates it and,
                // for road nodes, rolls its prop.
                boardNodeList[boardNodeList.Count - 1].ShowBoardNode(i, curY);
            }
        }
        else //create 5, 6, 7
        {
            for (int i = 5; i <= 7; i++)
            {
                if (IsRoadNode(i))
                {
                    boardNodeList.Add(boardNode1Queue.Dequeue());
                }
                else
                {
                    boardNodeList.Add(boardNode2Queue.Dequeue());
                }
                boardNodeList[boardNodeList.Count - 1].ShowBoardNode(i, curY);
            }
        }
    }

    /// <summary>
    /// A linear scan is enough, since roadNodeList holds at most a few positions.
    /// </summary>
    private bool IsRoadNode(int pos)
    {
        for(int i = 0; i < roadNodeList.Count; i++)
        {
            if(roadNodeList[i] == pos)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// The queue is chosen by the node's own nodeType, so each node goes back to the pool of its
    /// own kind.
    /// </summary>
    public void RemoveBoardNodes(Queue<BoardNode> boardNode1Queue, Queue<BoardNode> boardNode2Queue)
    {
        for(int i = boardNodeList.Count - 1; i >= 0; i--)
        {
            if(boardNodeList[i].nodeType == 1)
            {
                boardNode1Queue.Enqueue(boardNodeList[i]);
            }
            else
            {
                boardNode2Queue.Enqueue(boardNodeList[i]);
            }
            
            boardNodeList[i].gameObject.SetActive(false);
        }

        boardNodeList.Clear();
    }

    /// <summary>
    /// if exist, return pos, else return 0
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public int IsExistRoadNodeByPos(int pos)
    {
        // Returns pos itself rather than a bool, so MoveTopDan can use the result directly as the
        // next position. 0 means absent, which works because positions run 1 to 7.
        for(int i = 0; i < roadNodeList.Count; i++)
        {
            if(roadNodeList[i] == pos)
            {
                return pos;
            }
        }
        return 0;
    }

    /// <summary>
    /// Every node at curPos gets EatProp; nodes whose nodeType is not 1 ignore the call inside
    /// EatProp.
    /// </summary>
    public void EatCurNodeProp(int curPos)
    {
        for(int i = 0; i < boardNodeList.Count; i++)
        {
            if(boardNodeList[i].posType == curPos)
            {
                boardNodeList[i].EatProp();
            }
        }
    }
}
