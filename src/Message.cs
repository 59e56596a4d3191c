/*
 * Tracks request/response exchanges over SocketManager by session id and reports each outcome to a
 * callback registered per protocol name. Send registers the callback and records a pending Session
 * through GetMaxSession; Dispatch matches a response by id and moves that session into
 * receiveQueue. ProcessReceive delivers Success, and ProcessTimeDelayOrOut sends a delay notice
 * after two seconds and a timeout after six, so both need to be called repeatedly. A notice is
 * only delivered while its callback is still registered in protoCallbacks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public partial class Message {
    public delegate void PtAction(TimeCode timeCode, SpObject response = null, SpObject request = null);
    public delegate void PtAction<T, TResponse, TRequest>(T timeCode, TResponse response = default(TResponse), TRequest request = default(TRequest));

    /// <summary>
    /// The generic callback as the PtAction it stands for, so that it is found again on removal.
    /// </summary>
    private static PtAction ToPtAction<TResponse, TRequest>(PtAction<TimeCode, TResponse, TRequest> callBack) {
        // Delegate equality compares target and method, so each fresh delegate built here equals
        // the one stored earlier for the same callback.
        return (PtAction)Delegate.CreateDelegate(typeof(PtAction), callBack.Target, callBack.Method);
    }

    public static void Send<TResponse, TRequest>(string proto, SpObject request, PtAction<TimeCode, TResponse, TRequest> callBack, bool isWait = true) {
        Send(proto, request, ToPtAction(callBack), isWait);
    }

    public static void RemoveProtocolCallback<TResponse, TRequest>(string proto, PtAction<TimeCode, TResponse, TRequest> callback) {
        RemoveProtocolCallback(proto, ToPtAction(callback));
    }

    public class Session {
        public int sessionId;
        public string proto;
        public bool isTimeDelay;
        public DateTime SendTime;
        public SpObject request;
        public SpObject response;
        public PtAction callback;
    }

    private static Dictionary<string, List<PtAction>> protoCallbacks = new Dictionary<string, List<PtAction>>();
    private static Dictionary<int, Session> SESSIONS = new Dictionary<int, Session>();
    /// <summary>
    /// Sessions still awaiting a response; always touched under a lock on itself, because Dispatch
    /// and both Process methods share it.
    /// </summary>
    private static List<Session> sendList = new List<Session>();
    private static Queue<Session> receiveQueue = new Queue<Session>();
    private static float timeOut = 6f;
    private static float timeDelay = 2f;
    private static int _MaxSession = 0;

    /// <summary>
    /// Increments the counter and returns it as the new session id, e.g. 1 for the first send; only
    /// a call with a callback adds a pending Session, so sends without one never see responses,
    /// delays or timeouts.
    /// </summary>
    public static int GetMaxSession(string proto, SpObject request, PtAction callBack = null) {
        _MaxSession++;
        if (callBack != null) {
            lock (sendList) {
                sendList.Add(new Session {
                    sessionId = _MaxSession,
                    proto = proto,
                    isTimeDelay = false,
                    SendTime = DateTime.Now,
                    request = request,
                    response = null,
                    callback = callBack
                });
            }
        }
        return _MaxSession;
    }

    public static void Send(string proto, SpObject request, PtAction callBack = null, bool isWait = true) {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_no_network_found"));
            if (callBack != null) {
                callBack(TimeCode.NoNetwork, null, request);
            }
            return;
        }

        // A connection attempt is made here and connected is checked again below, so a failed
        // attempt ends in the NoServer branch.
        if (!SocketManager.connected) {
            SocketManager.Connect();
        }

        if (SocketManager.connected) {
            if (callBack == null) {
                int session = GetMaxSession(proto, request, callBack);
                SocketManager.Send(proto, request, session);
            }
            else if (!isWait || !IsCallbackExists(proto, callBack)) {
                AddProtocolCallback(proto, callBack);
                int session = GetMaxSession(proto, request, callBack);
                SocketManager.Send(proto, request, session);
            }

            if (DebugView.Instance != null) {
                DebugView.Instance.ShowProto(proto, DateTime.Now);
            }
        }
        else {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_can_not_connect_server"));
            if (callBack != null) {
                callBack(TimeCode.NoServer, null, request);
            }
        }
    }

    public static void Dispatch(SpRpcResult result) {
        switch (result.Op) {
            case SpRpcOp.Request:
                Util.Log("Recv Request : " + result.Protocol.Name + ", session : " + result.Session);
                if (result.Arg != null) {
                    Util.DumpObject(result.Arg);
                }
                break;
            case SpRpcOp.Response:
                Util.Log("Recv Response : " + result.Protocol.Name + ", session : " + result.Session);
                Session found = null;
                lock (sendList) {
                    // Ids come from a rising counter, so at most one session matches; a response
                    // with no pending session, such as one already timed out, is only logged.
                    foreach (Session item in sendList) {
                        if (item.sessionId == result.Session) {
                            found = item;
                        }
                    }
                }
                // Once queued, the session is removed from sendList, so later timeout passes no
                // longer see it.
                if (found != null) {
                    found.response = result.Arg;
                    lock (receiveQueue) {
                        receiveQueue.Enqueue(found);
                    }
                    lock (sendList) {
                        sendList.Remove(found);
                    }
                }
                if (result.Arg != null) {
                    Util.DumpObject(result.Arg);
                }
                break;
        }
    }

    public static void AddProtocolCallback(string proto, PtAction callback) {
        if (!protoCallbacks.ContainsKey(proto)) {
            protoCallbacks[proto] = new List<PtAction>();
        }
        if (!protoCallbacks[proto].Exists(cb => cb == callback)) {
            protoCallbacks[proto].Add(callback);
        }
    }

    private static bool IsCallbackExists(string proto, PtAction callback) {
        return protoCallbacks.ContainsKey(proto) && protoCallbacks[proto].Exists(cb => cb == callback);
    }

    public static void RemoveProtocolCallback(string proto, PtAction callback) {
        if (IsCallbackExists(proto, callback)) {
            // Removes the single registration; pending sessions for it stay in sendList with their
            // notices suppressed, and are dropped silently at timeout.
            protoCallbacks[proto].Remove(callback);
        }
    }

    public static void ProcessTimeDelayOrOut() {
        lock (sendList) {
            for (int i = sendList.Count - 1; i >= 0; i--) {
                Session session = sendList[i];
                double elapsed = DateTime.Now.Subtract(session.SendTime).TotalSeconds;

                // Example, with the callback still registered: sent at 0 s, a pass at 2.5 s sends
                // TimeDelay once and a pass at 6.5 s sends TimeOut and drops the session; a
                // session first checked past six seconds gets both in one pass.
                if (elapsed > timeDelay && !session.isTimeDelay) {
                    session.isTimeDelay = true;
                    if (IsCallbackExists(session.proto, session.callback)) {
                        session.callback(TimeCode.TimeDelay, null, session.request);
                    }
                }

                if (DateTime.Now.Subtract(session.SendTime).TotalSeconds > timeOut) {
                    if (IsCallbackExists(session.proto, session.callback)) {
                        // The registration is removed before TimeOut is invoked unless another
                        // pending session of this protocol shares the callback, so the callback
                        // can send again and be registered anew.
                        if (!sendList.Exists(s => s != session && s.proto == session.proto && s.callback == session.callback)) RemoveProtocolCallback(session.proto, session.callback);
                        session.callback(TimeCode.TimeOut, null, session.request);
                    }
                    sendList.RemoveAt(i);
                }
            }
        }
    }

    public static void ProcessReceive() {
        lock (receiveQueue) {
            while (receiveQueue.Count > 0) {
                Session session = receiveQueue.Dequeue();
                if (session != null && IsCallbackExists(session.proto, session.callback)) {
                    // Another session still waiting with the same callback keeps it.
                    lock (sendList) {
                        if (!sendList.Exists(s => s.proto == session.proto && s.callback == session.callback)) RemoveProtocolCallback(session.proto, session.callback);
                    }
                    // Unregistering before the call lets the callback resend with isWait true
                    // without being blocked as a duplicate.
                    session.callback(TimeCode.Success, session.response, session.request);
                }
            }
        }
    }
}
