/*
 * Declares a callback contract whose one member, Ping, takes no arguments.
 */
namespace galraRix.Api
{
    public interface IApiCallback
    {
        void Ping();
    }
}
