/*
 * Requests one user's 128-pixel square profile picture through the Facebook Graph API and stores
 * it as PNG bytes in the image cache. ExecuteAsync returns a coroutine that stays alive until the
 * request callback arrives, so callers can yield on it.
 */
using System.Collections;
using Facebook.Unity;
using UnityEngine;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class FacebookLoadProfilePictureCommand : BaseAsyncCommand
    {
        [Inject]
        public IFacebookService _facebookService { private get; set; }

        [Inject]
        public IImageCacheService _imageCacheService { private get; set; }

        private bool _isLoadingPicture;
        private string _userId;

        public Coroutine ExecuteAsync(string userId)
        {
            _userId = userId;
            return _coroutineRunner.StartRoutine(Run());
        }

        private IEnumerator Run()
        {
            if (_facebookService.LoginState == LoginState.LoggedIn)
            {
                _isLoadingPicture = true;
                FB.API(string.Empty + _userId + "/picture?type=square&height=128&width=128", HttpMethod.GET, OnLoadProfilePictureComplete);
            }
            else
            {
                SBDebug.LogWarning("Try to get facebook profile picture when not logged in", "LoginState = " + _facebookService.LoginState);
            }

            // When not logged in, the flag is never set, so the routine ends at once without
            // sending a request.
            while (_isLoadingPicture)
            {
                yield return null;
            }
        }

        private void OnLoadProfilePictureComplete(IGraphResult result)
        {
            _isLoadingPicture = false;

            if (result.Texture != null)
            {
                // The callback reads _userId from this instance, so the key uses the id from the
                // latest ExecuteAsync call on it.
                string imageCacheKey = "fb" + _userId;
                _imageCacheService.AddImageData(imageCacheKey, result.Texture.EncodeToPNG());
            }
        }
    }
}
