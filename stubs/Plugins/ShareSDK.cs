// Stand-in for the ShareSDK plug-in (QQ sign-in and QZone sharing), a sign-in service that is
// not rebuilt. Authorize signs in only with the QQ id and nickname that the console or a test
// gave through SignInAs, and fails otherwise. A share opens no editor: it is recorded.
using System.Collections;
using System.Text.Json;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { QQ = 24, QZone = 6 }
    public enum ResponseState { Success, Fail }

    public class ContentType
    {
        public const int Image = 2;
    }

    public class ShareContent
    {
        public readonly Hashtable fields = new Hashtable();
        public void SetText(string text) { fields["text"] = text; }
        public void SetTitle(string title) { fields["title"] = title; }
        public void SetUrl(string url) { fields["url"] = url; }
        public void SetImagePath(string path) { fields["imagePath"] = path; }
        public void SetShareType(int type) { fields["type"] = type; }
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler authHandler;
        public EventHandler showUserHandler;
        public EventHandler shareHandler;

        static string qqId, qqNickname;
        int reqID;

        /// <summary>The QQ account the next sign-in uses; null signs in nobody.</summary>
        public static void SignInAs(string id, string nickname) { qqId = id; qqNickname = nickname; }

        public void Authorize(PlatformType type)
        {
            bool ok = !string.IsNullOrEmpty(qqId);
            if (authHandler != null) authHandler(++reqID, ok ? ResponseState.Success : ResponseState.Fail, type, new Hashtable());
        }

        public Hashtable GetAuthInfo(PlatformType type)
        {
            Hashtable h = new Hashtable();
            h["userID"] = qqId;
            return h;
        }

        public void GetUserInfo(PlatformType type)
        {
            Hashtable h = new Hashtable();
            h["nickname"] = qqNickname;
            bool ok = !string.IsNullOrEmpty(qqId);
            if (showUserHandler != null) showUserHandler(++reqID, ok ? ResponseState.Success : ResponseState.Fail, type, h);
        }

        public void ShowShareContentEditor(PlatformType type, ShareContent content)
        {
            Stubs.Device.Record("share to " + type + ": " + content.fields["title"] + " / " + content.fields["text"]);
            if (shareHandler != null) shareHandler(++reqID, ResponseState.Success, type, content.fields);
        }
    }

    public class MiniJSON
    {
        public static string jsonEncode(object o) { return JsonSerializer.Serialize(o); }
    }
}
