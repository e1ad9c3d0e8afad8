/*
 * Shows a cached image on a UI Image by id. It reads the sprite from the image cache when the id
 * is set and again on every cache update signal. It keeps the current sprite while the cache has
 * none.
 */
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
	public class ImageCacheSpriteBehaviour : MonoBehaviour {
		public Image image;

		private IImageCacheService _imageCacheService;
		private string _imageId;

		public string ImageId {
			get {
				return this._imageId;
			}
			set {
				this._imageId = value;
				this.UpdateSprite();
			}
		}

		/// <summary>
		/// Configure does not refresh the sprite, so an ImageId set before this call appears only
		/// on the next cache update.
		/// </summary>
		public void Configure(IImageCacheService imageCacheService) {
			_imageCacheService = imageCacheService;
			_imageCacheService.CacheUpdatedSignal.AddListener(this.HandleCacheUpdateSignal);
		}

		/// <summary>
		/// Unsubscribing stops the service from calling into a destroyed behaviour.
		/// </summary>
		void OnDestroy() {
			if (_imageCacheService != null) {
				_imageCacheService.CacheUpdatedSignal.RemoveListener(this.HandleCacheUpdateSignal);
			}
		}

		private void HandleCacheUpdateSignal() {
			UpdateSprite();
		}

		private void UpdateSprite() {
			if (_imageCacheService != null && _imageId != null) {
				Sprite sprite = _imageCacheService.GetSprite(_imageId);
				if (sprite != null) {
					image.sprite = sprite;
				}
			}
		}
	}
}
