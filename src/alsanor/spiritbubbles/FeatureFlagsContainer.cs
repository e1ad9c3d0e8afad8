/*
 * A scene component owns one FeatureFlags object and exposes it statically, locating the component
 * with FindObjectOfType on first use.
 */
using UnityEngine;

namespace alsanor.spiritbubbles
{
	public class FeatureFlagsContainer : MonoBehaviour
	{
		static private FeatureFlagsContainer cachedInstance;

		public static FeatureFlags Instance
		{
			get
			{
				// The scene search is repeated on each access while no container is found and is
				// cached once one is; with none present, Instance returns null.
				if (cachedInstance == null)
				{
					cachedInstance = FindObjectOfType<FeatureFlagsContainer>();
				}
				if (cachedInstance != null)
				{
					return cachedInstance.featureFlags;
				}
				else
				{
					return null;
				}
			}
		}

		public readonly FeatureFlags featureFlags = new FeatureFlags();
	}
}
