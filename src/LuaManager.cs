/*
 * Singleton client that survives scene loads; each Awake replaces Instance and clears
 * isCheckNetBusy, while net_status starts true and is shared statically.
 */
using UnityEngine;

using LuaInterface;

using SimpleFramework;
using System;



public class LuaManager : LuaClient
{

    public static bool net_status = true;

	public static LuaManager Instance;
 

    public Boolean isCheckNetBusy { get; set; }

	// Use this for initialization
	void Awake ()
	{

		Instance = this;
        UnityEngine.Object.DontDestroyOnLoad(gameObject);

        isCheckNetBusy = false;
		
	
	}
	

}
