/*
 * Contract for a container that can clear one named group, clear all groups or compact all of
 * them.
 */
namespace Pool
{
    public interface IContainer
    {
        void Clear(string groupName);
        void AllClear();
        void AllCompaction();
    }
}
