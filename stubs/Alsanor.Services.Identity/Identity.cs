// Stand-in for Alsanor's identity service (Alsanor.Services.Identity): sign-in providers that never sign anybody in
// (the game's own providers may), and validation that never verifies, since the SBS backend never authenticates.
using System;
using System.Collections.Generic;
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Identity
{
    public delegate void AuthenticationResultHandler(Maybe<Identity> identity);

    public enum IdentityResult { NoPrimaryIdentity, IdentityUnverified, IdentityVerified, IdentityVerifiedFirstTime, IdentityChanged, IdentityChangedToNew, IdentityChangedFromNone }
    public enum IdentityConflictType { PrimaryIdentityConflict, SecondaryIdentityConflict }

    public class Passport
    {
        public string UserId, UserName, ProviderId, Token;
    }

    public class Identity
    {
        public IIdentityProvider IdentityProvider;
        public Passport Passport;
    }

    public interface IIdentityProvider
    {
        string Id { get; }
        void Authenticate(AuthenticationResultHandler resultHandler);
    }

    public interface IIdentityServiceIntegration
    {
        bool IsAuthenticated { get; }
    }

    public class GooglePlayIdentityProvider : IIdentityProvider
    {
        public bool Silent { get; set; }
        public string Id => "googleplay";
        public void Authenticate(AuthenticationResultHandler resultHandler) => resultHandler(Maybe.Nothing<Identity>());
    }

    public class FacebookIdentityProvider : IIdentityProvider
    {
        Passport passport;
        public string Id => "facebook";
        public void setFacebookUser(string id, string userName, string token) { passport = new Passport { UserId = id, UserName = userName, Token = token, ProviderId = Id }; }
        public void Authenticate(AuthenticationResultHandler resultHandler) =>
            resultHandler(passport == null || string.IsNullOrEmpty(passport.UserId) ? Maybe.Nothing<Identity>() : Maybe.Return(new Identity { IdentityProvider = this, Passport = passport }));
    }

    public class PrimaryIdentityProvider
    {
        public IIdentityProvider Provider { get; }
        public PrimaryIdentityProvider(IIdentityProvider provider) { Provider = provider; }
    }

    public class IdentityConflict
    {
        readonly Action<Passport> resolve;
        public IdentityConflictType ConflictType { get; }
        public Passport NewPassport { get; }
        public IdentityConflict(IdentityConflictType type, Passport newPassport, Action<Passport> resolve) { ConflictType = type; NewPassport = newPassport; this.resolve = resolve; }
        public void ContinueWith(Passport chosen) => resolve(chosen);
    }

    public class IdentityService
    {
        readonly PrimaryIdentityProvider primary;
        readonly Action<Either<IdentityResult, IdentityConflict>> callback;

        public IdentityService(IIdentityServiceIntegration integration, PrimaryIdentityProvider primary, List<IIdentityProvider> secondary,
            Action<Either<IdentityResult, IdentityConflict>> callback, string dataPath)
        {
            this.primary = primary; this.callback = callback;
        }

        /// <summary>Signs in with the primary provider; an identity found cannot be verified without an authenticated backend.</summary>
        public void ValidateIdentities()
        {
            primary.Provider.Authenticate(identity =>
                callback(Either.FromLeft<IdentityResult, IdentityConflict>(!identity.HasValue ? IdentityResult.NoPrimaryIdentity : IdentityResult.IdentityUnverified)));
        }
    }
}
