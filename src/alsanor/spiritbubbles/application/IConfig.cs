/*
 * Declares an empty interface that requires nothing of its implementers.
 */
namespace alsanor.spiritbubbles.application
{
  public interface IConfig
  {
  }
}
