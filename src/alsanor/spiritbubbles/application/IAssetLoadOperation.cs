/*
 * Declares an asynchronous load of a T: Await gives a Coroutine, and GetResult gives the value.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
  public interface IAssetLoadOperation<T>
  {
    Coroutine Await();
    T GetResult();
  }
}
