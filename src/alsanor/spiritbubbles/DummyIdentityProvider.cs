/*
 * Supplies a fixed identity without any sign-in: the constructor builds one identity whose
 * passport uses the given user id as both id and name, tagged with provider id "dummy".
 */
using Alsanor.Lambda.Control.Monad;
using Alsanor.Services.Identity;

namespace alsanor.spiritbubbles {

    public class DummyIdentityProvider : IIdentityProvider {

        private Identity _identity;

        public DummyIdentityProvider(string userId) {
            _identity = new Identity {
                IdentityProvider = this,
                Passport = new Passport {
                    UserId = userId,
                    UserName = userId,
                    ProviderId = Id
                }
            };
        }

        public string Id {
            get {
                return "dummy";
            }
        }

        public void Authenticate(AuthenticationResultHandler resultHandler) {
            // The handler runs synchronously, before Authenticate returns.
            resultHandler( Maybe.Return( _identity));
        }
    }
}
