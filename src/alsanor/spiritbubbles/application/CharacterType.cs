/*
 * The game's character kinds, with None as the empty choice.
 */
namespace alsanor.spiritbubbles.application
{
	public enum CharacterType
	{
		None,
		Raccoon,
		Crocodile,
		Pelican
	}
}
