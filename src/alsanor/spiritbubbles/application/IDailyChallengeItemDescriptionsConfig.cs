/*
 * Declares item description lookup by index, and a random index drawn with an exclude list.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.application
{
	public interface IDailyChallengeItemDescriptionsConfig
	{
		DailyChallengeItemDescription GetDescriptionByIndex(int index);
		int GetRandomIndex(List<int> exclude);
	}
}
