/*
 * Declares sprite lookup by id, adding raw image bytes under an id, and a cache-updated signal.
 */
using UnityEngine;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.application
{
	public interface IImageCacheService {
		Sprite GetSprite(string id);
		void AddImageData(string id, byte[] data);
		Signal CacheUpdatedSignal { get; }
	}
}
