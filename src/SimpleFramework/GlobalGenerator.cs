/*
 * On Awake, adds a GameObject named "GameManager" with a GameManager component unless
 * GameObject.Find already locates one by that name; GameManager then keeps itself across scenes.
 */
using UnityEngine;


namespace SimpleFramework 
{
public class GlobalGenerator : MonoBehaviour
{
    void Awake()
    {
        InitGameMangager();
    }

    public void InitGameMangager()
    {
        string manager = "GameManager";
        GameObject gameMgr = GameObject.Find(manager);


        if (gameMgr == null)
        {
            gameMgr = new GameObject(manager);
            gameMgr.name = manager;
            gameMgr.AddComponent<GameManager>();
        }
    }
}
}
