// Stand-in for the Helpshift support SDK (Helpshift): no support screens; every call is recorded in Calls.
using System.Collections.Generic;

namespace Helpshift
{
    public class HelpshiftSdk
    {
        static readonly HelpshiftSdk instance = new HelpshiftSdk();
        public static readonly List<string> Calls = new List<string>();
        public string UserIdentifier { get; private set; }
        public Dictionary<string, object> MetaData { get; private set; }

        public static HelpshiftSdk getInstance() => instance;
        public void install() => Calls.Add("install");
        public void showFAQs() => Calls.Add("showFAQs");
        public void showConversation() => Calls.Add("showConversation");
        public void setUserIdentifier(string id) { UserIdentifier = id; Calls.Add("setUserIdentifier " + id); }
        public void updateMetaData(Dictionary<string, object> metaData) { MetaData = metaData; Calls.Add("updateMetaData"); }
        public int getNotificationCount(bool isAsync) { Calls.Add("getNotificationCount"); return 0; }
    }
}
