// Stand-in for tolua's LuaClient base class; no Lua runs here.
using UnityEngine;

namespace LuaInterface
{
    class LuaState { }
}

public class LuaClient : MonoBehaviour
{
    protected virtual void Awake() { }
    protected virtual void OnDestroy() { }
}
