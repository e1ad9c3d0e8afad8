/*
 * Base for the Facebook login-state panels. Configure stores the shared data provider before
 * calling OnConfigure, so subclass setup can already read FacebookUIDataProvider.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
    public abstract class BaseFacebookStatePanel : MonoBehaviour
    {
        protected FacebookUIDataProvider FacebookUIDataProvider { get; private set; }

        public void Configure(FacebookUIDataProvider facebookUIDataProvider)
        {
            FacebookUIDataProvider = facebookUIDataProvider;
            OnConfigure();
        }

        protected virtual void OnConfigure() {}
    }
}
