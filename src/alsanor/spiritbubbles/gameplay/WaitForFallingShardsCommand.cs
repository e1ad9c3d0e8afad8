/*
 * Waits frame by frame until no shards are active, or until 10 seconds of scaled time have passed.
 * It ends without yielding when no shards are active, and a time scale of zero suspends the limit.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class WaitForFallingShardsCommand : AsyncCommand
	{
		private const float MAX_WAIT_TIME = 10f;

		[Inject]
		public ShardsModel _shardsModel { private get; set; }

		public WaitForFallingShardsCommand ()
		{
		}

		protected override IEnumerator Run ()
		{
			for (float waitTime = 0f; _shardsModel.activeShardsCount > 0 && waitTime < MAX_WAIT_TIME; waitTime += Time.deltaTime)
				yield return null;
		}
	}
}
