/*
 * A BehaviourPool of TurbineBehaviour objects, used by TurbineEngine.
 */
namespace alsanor.spiritbubbles.gameplay
{
  public class TurbinePool : foundation.BehaviourPool<TurbineBehaviour>
  {
    public TurbinePool ()
    {
    }
  }
}
