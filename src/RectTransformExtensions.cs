/*
 * Converts a RectTransform's world-space corners into a Rect. One overload uses the world
 * positions as they are. The other projects the corners through a camera into screen pixels.
 */
using UnityEngine;

static public class RectTransformExtensions
{
	/** Gets the screen-space anchors of the rect */
	static public Rect GetScreenRect(this RectTransform rectTransform)
	{
		Vector3[] corners = new Vector3[4];
		rectTransform.GetWorldCorners(corners);
		// GetWorldCorners fills bottom-left, top-left, top-right and bottom-right in that order,
		// so indices 0 and 2 are opposite corners.
		Vector3 minPoint = corners[0];
		Vector3 maxPoint = corners[2];
		
		// The Vector3 values convert to Vector2 and drop z. For corners (10,20) and (110,70), the
		// result is position (10,20) and size (100,50).
		return new Rect(minPoint, maxPoint - minPoint);
	}
	
	/** Gets the camera-position anchors of the rect */
	static public Rect GetScreenRect(this RectTransform rectTransform, Camera camera)
	{
		Vector3[] corners = new Vector3[4];
		rectTransform.GetWorldCorners(corners);
		
		Vector3 minPoint = camera.WorldToScreenPoint(corners[0]);
		Vector3 maxPoint = camera.WorldToScreenPoint(corners[2]);
		
		return new Rect(minPoint, maxPoint - minPoint);
	}
}
