// Stand-in for the Helpshift support SDK (Helpshift): no support screens; every call is logged and recorded in Calls.
using System.Collections.Generic;

namespace Helpshift
{
    public class HelpshiftSdk
    {
        static readonly HelpshiftSdk instance = new HelpshiftSdk();
        public static readonly List<string> Calls = new List<string>();
        public string UserIdentifier { get; private set; }
        public Dictionary<string, object> MetaData { get; private set; }

        static void Call(string call) { Calls.Add(call); UnityEngine.Debug.Log("Helpshift " + call); }

        public static HelpshiftSdk getInstance() => instance;
        public void install() => Call("install");
        public void showFAQs() => Call("showFAQs");
        public void showConversation() => Call("showConversation");
        public void setUserIdentifier(string id) { UserIdentifier = id; Call("setUserIdentifier " + id); }
        public void updateMetaData(Dictionary<string, object> metaData) { MetaData = metaData; Call("updateMetaData"); }
        /// <summary>
        /// The count is always 0 here, whatever isAsync is, while the real SDK reports unread
        /// support messages.
        /// </summary>
        public int getNotificationCount(bool isAsync) { Call("getNotificationCount"); return 0; }
    }
}
