/*
 * A SimpleThreadPool with both thread counts set to one.
 */
namespace Helpers.Threading
{
    public class SimpleOneThreadPool : SimpleThreadPool
    {
        public SimpleOneThreadPool(string name) : base(name, 1, 1)
        {
        }
    }
}
