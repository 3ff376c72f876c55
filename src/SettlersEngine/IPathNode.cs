/*
 * Contract for path nodes that report walkability for a supplied context.
 */
namespace SettlersEngine
{
    public interface IPathNode<TUserContext>
    {
        bool IsWalkable(TUserContext inContext);
    }
}
