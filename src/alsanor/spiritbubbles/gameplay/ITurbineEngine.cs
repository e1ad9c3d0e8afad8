/*
 * Creates, destroys and unclogs one turbine at a time, while OnTurbineFall takes a whole list.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using System.Collections.Generic;
    using foundation;

    public interface ITurbineEngine : IBaseEngine
    {
        void Create(TurbineData turbine);
        void Destroy(TurbineData turbine);
        void Unclog(TurbineData turbineData);
        void OnTurbineFall(List<TurbineData> turbines);
    }
}
