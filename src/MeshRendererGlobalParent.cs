/*
 * Lazily creates one shared GameObject on first access to Instance, to parent renderer transforms;
 * Attach moves a transform under it and resets it to world origin with unit scale and no rotation.
 */
using UnityEngine;

public class MeshRendererGlobalParent : MonoBehaviour {
	
	private static MeshRendererGlobalParent _instance;

	public static MeshRendererGlobalParent Instance {
		get {
			if (_instance == null) {
				var singleton = new GameObject("MeshRendererGlobalParent");
				_instance = singleton.AddComponent<MeshRendererGlobalParent>();
			}
			return _instance;
		}
	}

	public void Attach(Transform rendererTransform)
	{
		rendererTransform.SetParent(transform, true);
		rendererTransform.position = Vector3.zero;
		rendererTransform.localScale = Vector3.one;
		rendererTransform.rotation = Quaternion.identity;
	}
}
