/*
 * Turns a building sprite into a construction-style picture on the GPU and shows it in a RawImage.
 * CreateConstructionTexture copies the sprite's atlas region into a padded temporary texture. It
 * then blits that through copies of a crosshatch material and an outline material into a second
 * temporary texture, which it returns. ApplyToRawImage assigns that texture, scales the image to
 * fit its layout size and makes it visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.city
{
	public class BuildingConstructionTextureHelper : MonoBehaviour 
	{
		/// <summary>
		/// Outline width in texels. It is divided by the texture width because the shader property
		/// takes a fraction of the image width, for example 4.2 / 128 ≈ 0.033.
		/// </summary>
		private const float BORDER_WIDTH = 4.2f;
		private const float CROSSHATCH_TEX_SIZE = 32f;

		public Material crosshatchMaterial;
		public Material outlineMaterial;

		public RenderTexture CreateConstructionTexture(Sprite sprite)
		{
			Texture2D originalTexture = sprite.texture;
			Rect textureRect = sprite.textureRect;
			int textureWidth = Mathf.RoundToInt(textureRect.width);
			int textureHeight = Mathf.RoundToInt(textureRect.height);

			// The materials are copied so per-sprite settings don't touch the shared assets. The
			// copies are destroyed once the blits are done.
			var crosshatchMat = Instantiate(crosshatchMaterial);
			// Tiles the crosshatch once per 32 texels, so a 128 by 64 sprite repeats it 4 by 2
			// times.
			crosshatchMat.mainTextureScale = new Vector2(textureWidth/CROSSHATCH_TEX_SIZE, textureHeight/CROSSHATCH_TEX_SIZE);

			var outlineMat = Instantiate(outlineMaterial);
			outlineMat.SetFloat("_BorderWidthByImageWidth", BORDER_WIDTH/textureWidth);
			
			var destTexture = RenderTexture.GetTemporary(textureWidth, textureHeight);
			var intermediateTexture = RenderTexture.GetTemporary(textureWidth + 2, textureHeight + 2);

			// Normalises the sprite's region within its atlas. For example, a 128-wide region at x
			// 256 in a 1024-wide atlas gives x 0.25 and width 0.125.
			var uvRect = new Rect(
				sprite.textureRect.x / originalTexture.width,
				sprite.textureRect.y / originalTexture.height,
				sprite.textureRect.width / originalTexture.width,
				sprite.textureRect.height / originalTexture.height
			);

			RenderTexture.active = intermediateTexture;
			GL.Clear(true, true, Color.clear);
			GL.PushMatrix();
			// Pixel coordinates over the padded size, with y running downward. The sprite is drawn
			// at offset 1, which leaves a one-texel transparent border on every side.
			GL.LoadPixelMatrix(0, textureWidth + 2, textureHeight + 2, 0);
			Graphics.DrawTexture(new Rect(1, 1, textureWidth, textureHeight), originalTexture, uvRect, 0, 0, 0, 0);
			GL.PopMatrix();

			// Clamp makes samples outside the texture repeat the transparent border instead of
			// wrapping to the opposite edge.
			intermediateTexture.wrapMode = TextureWrapMode.Clamp;

			RenderTexture.active = destTexture;
			GL.Clear(true, true, Color.clear);

			Graphics.Blit(intermediateTexture, destTexture, crosshatchMat);
			Graphics.Blit(intermediateTexture, destTexture, outlineMat);

			RenderTexture.ReleaseTemporary(intermediateTexture);
			Destroy(crosshatchMat);
			Destroy(outlineMat);
		
			// This texture comes from RenderTexture.GetTemporary and is not released here, so it
			// stays in use by whoever receives it.
			return destTexture;
		}

		public void ApplyToRawImage(RawImage rawImage, Sprite inputSprite)
		{
			Rect textureRect = inputSprite.textureRect;
			int textureWidth = Mathf.RoundToInt(textureRect.width);
			int textureHeight = Mathf.RoundToInt(inputSprite.textureRect.height);

			var outputTexture = CreateConstructionTexture(inputSprite);

			rawImage.texture = outputTexture;

			//resize to keep texels the same size inside ui
			var imageRect = rawImage.rectTransform.rect;
			// The layout size is read before SetNativeSize replaces it. For example, a 200 by 100
			// image and a 400 by 100 texture give scales 0.5 and 1. The smaller value, 0.5, is
			// used, so the native 400 by 100 appears at 200 by 50.
			var widthScale = imageRect.width / textureWidth;
			var heightScale = imageRect.height / textureHeight;
			var textureScale = Mathf.Min(widthScale, heightScale);
			rawImage.SetNativeSize();
			rawImage.rectTransform.localScale = Vector3.one * textureScale;

			//unhide icon
			rawImage.color = Color.white;
		}
	}
}
