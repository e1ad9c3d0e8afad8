/*
 * Bundles the service, read-only model, user data and level score data that the Facebook panels
 * need. Because it is a struct, each panel stores its own copy, while the service and model
 * objects it refers to stay shared. scoreData is the default when omitted, so its score is 0.
 */
using Assets.Scripts.Application.Social.Facebook;

namespace alsanor.spiritbubbles.application {
    public struct FacebookUIDataProvider {
        public IFacebookService facebookService;
        public IFacebookReadonlyModel facebookModel;
        public UserDataModel userDataModel;
        public FacebookUIScoreData scoreData;

        public FacebookUIDataProvider(IFacebookService facebookService, IFacebookReadonlyModel facebookModel,
            UserDataModel userDataModel, FacebookUIScoreData scoreData = default(FacebookUIScoreData)) {
            this.facebookService = facebookService;
            this.facebookModel = facebookModel;
            this.userDataModel = userDataModel;
            this.scoreData = scoreData;
        }
    }
}
