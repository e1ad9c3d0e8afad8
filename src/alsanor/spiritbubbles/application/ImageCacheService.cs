/*
 * Caches images by id in two places: in memory as sprites packed into a 1024×1024 RGB atlas
 * texture, and on disk as files under the persistent data path. Initialize must run first to set
 * the folder and create the atlas. AddImageData stores new or changed bytes, detected by hash, in
 * both places and always dispatches CacheUpdatedSignal. GetSprite reads memory first and loads
 * from disk on a miss. When the atlas fills, a new one is started, and earlier sprites keep their
 * old texture.
 */
using UnityEngine;
using System.IO;
using Alsanor.Signals;
using Alsanor.ThreadSafe;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.application
{
	/** Cache for base64 encoded images like Facebook profile pics. */
	public class ImageCacheService : MonoBehaviour , IImageCacheService {
		private const int ATLAS_WIDTH = 1024;
		private const int ATLAS_HEIGHT = 1024;
		private static readonly Vector2 _defaultPivot = new Vector2(0.5f, 0.5f);
		
		private string _dataPath;
		private Texture2D _texture;
		/// <summary>
		/// The packing cursor: images are placed left to right in a row that starts at _yoffset.
		/// </summary>
		private float _xoffset;
		private float _yoffset;
		private readonly Dictionary<string, CachedImage> _images = new Dictionary<string, CachedImage>();

		public ImageCacheService()
		{
			CacheUpdatedSignal = new Signal();
		}

		public void Initialize() {
			Unity3D.Init();

			_dataPath = Unity3D.Paths.PersistentDataPath + "/imageCache/";

			if (!Directory.Exists(_dataPath)) {
				Directory.CreateDirectory(_dataPath);
			}

			CreateTexture();
		}

		public bool HasSprite(string id) {
			return _images.ContainsKey(id) || File.Exists(GetFilename(id));
		}

		public Sprite GetSprite(string id) {
			CachedImage image;
			// On a miss the file is loaded; CopyToAtlas also stores the new entry in _images, so
			// later calls hit memory.
			if (!_images.TryGetValue(id, out image)) {
				string filename = GetFilename(id);
				if (File.Exists(filename)) {
					byte[] data = File.ReadAllBytes(filename);
					int hash = ComputeHash(data);
					image = CopyToAtlas(id, data, null, hash);
				}
			}
			return image == null ? null : image.sprite;
		}

		public void AddImageData(string id, byte[] data) {
			int hash = ComputeHash(data);

			CachedImage image;
			_images.TryGetValue(id, out image);
			// The same id with the same hash counts as unchanged data, so the atlas and the file
			// are left as they are.
			if (image == null || image.hash != hash)
			{
				CopyToAtlas(id, data, image, hash);

				string filename = GetFilename(id);
				File.WriteAllBytes(filename, data);
			}
			// The signal is dispatched even when nothing changed, so listeners refresh either way.
			CacheUpdatedSignal.Dispatch();
		}

		private void CreateTexture() {
			_texture = new Texture2D(ATLAS_WIDTH, ATLAS_HEIGHT, TextureFormat.RGB24, false);
			_xoffset = 0;
			_yoffset = 0;
		}

		private CachedImage CopyToAtlas(string id, byte[] data, CachedImage image, int hash) 
		{
			// LoadImage resizes this placeholder texture to the size of the decoded image.
			var tex = new Texture2D(4, 4);
			tex.LoadImage(data);

			// An existing entry keeps its slot only when the new image has the same size;
			// otherwise a new slot is taken and the old area is left unused.
			if (image == null || (int) image.sprite.rect.width != tex.width || (int) image.sprite.rect.height != tex.height) 
			{
				// When the row is full, the next row starts at the lowest free edge below all
				// cached sprites. For example, with the cursor at x 900 and a 200 wide image, 900
				// + 200 = 1100 > 1024, so x returns to 0 and y becomes the largest rect.y +
				// height, say 128.
				if (_xoffset + tex.width > _texture.width) 
				{
					foreach (var cachedImage in _images.Values) {
						float yend = cachedImage.sprite.rect.y + cachedImage.sprite.rect.height;
						if (yend > _yoffset) {
							_yoffset = yend;
						}
					}
					_xoffset = 0;
				}
				// With no vertical room left, a fresh atlas is started at (0, 0).
				if (_yoffset + tex.height > _texture.height) 
				{
					CreateTexture();
				}

				Rect rect = new Rect(_xoffset, _yoffset, tex.width, tex.height);
				Sprite sprite = Sprite.Create(_texture, rect, _defaultPivot);
				_xoffset += tex.width;
				_images[id] = image = new CachedImage{sprite = sprite, hash = hash};
			}
			// This also covers a reused slot, where only the hash changed.
			image.hash = hash;

			Color[] colors = tex.GetPixels();
			Rect dest = image.sprite.rect;
			image.sprite.texture.SetPixels((int) dest.x, (int) dest.y, (int) dest.width, (int) dest.height, colors);
			// Apply uploads the whole atlas after each copy.
			image.sprite.texture.Apply();

			return image;
		}

		private string GetFilename(string id) {
			return string.Format("{0}{1}.png", _dataPath, id);
		}

		/**
		 * FNV-1a hash.
		 */
		public static int ComputeHash(byte[] data) {
			const int FNV_32_PRIME = 16777619;
			// These are the standard 32-bit FNV offset basis and prime; unchecked int arithmetic
			// wraps the same way the unsigned version does.
			int hash = unchecked((int) 2166136261);

			for (int i = 0; i < data.Length; i++) {
				hash = (hash ^ data[i])*FNV_32_PRIME;
			}
			// Extra shift-add and shift-xor steps mix the final bits further; >> on an int shifts
			// in the sign bit.
			hash += hash << 13;
			hash ^= hash >> 7;
			hash += hash << 3;
			hash ^= hash >> 17;
			hash += hash << 5;
			return hash;
		}

		public Signal CacheUpdatedSignal { get; private set; }
	}
}
