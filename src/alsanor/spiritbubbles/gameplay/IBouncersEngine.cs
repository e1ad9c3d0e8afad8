/*
 * Creates and destroys bouncers, string bouncers and the connections between string bouncers. The
 * first two are built from value objects nested in BouncersEngine and a connection from its own
 * data, and all are destroyed by their data objects.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;

    public interface IBouncersEngine : IBaseEngine
    {
        void CreateBouncer(BouncersEngine.CreateBouncerVO bouncer);
        void CreateStringBouncer(BouncersEngine.CreateStringBouncerVO bouncer);
        void CreateStringBouncerConnection(StringBouncerConnectionData stringBouncerConnection);
        void DestroyBouncer(BouncerData bouncerData);
        void DestroyStringBouncer(StringBouncerData stringBouncerData);
        void DestroyStringBouncerConnection(StringBouncerConnectionData stringBouncerConnectionData);
    }
}
