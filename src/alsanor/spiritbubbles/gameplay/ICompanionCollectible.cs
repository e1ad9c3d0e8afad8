namespace alsanor.spiritbubbles.gameplay
{
    // something whose collection charges the companion (bubbles and shards)
    public interface ICompanionCollectible
    {
    }
}
