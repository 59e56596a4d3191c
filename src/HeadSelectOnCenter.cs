/*
 * Keeps a "select" highlight on whichever child the UICenterOnChild on the same object has
 * centered. Awake fills two parallel lists: each direct child and its deep "select" descendant, at
 * the same index. Update then compares every child with the centered object each frame and shows
 * only the matching highlight.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeadSelectOnCenter : MonoBehaviour
{
    UICenterOnChild centerOnChild;
    List<GameObject> childList = new List<GameObject>();
    List<GameObject> selectList = new List<GameObject>();

    void Awake()
    {
        centerOnChild = gameObject.GetComponent<UICenterOnChild>();

        childList.Clear();
        selectList.Clear();
        // Only children present at Awake are tracked; children added later never get a highlight.
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            childList.Add(gameObject.transform.GetChild(i).gameObject);
            selectList.Add(GameUtility.FindDeepChild(childList[i], "select").gameObject);
        }
    }
    void Update()
    {
        for (int i = 0; i < childList.Count; i++)
        {
            if (centerOnChild.centeredObject == childList[i])
            {
				selectList[i].SetActive(true);
			}
			else 
			{
				selectList[i].SetActive(false);
            }
        }       
    }

}
