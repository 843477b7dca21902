using System;

namespace SettlersEngine
{
    /// <summary>
    /// 索引对象接口
    /// </summary>
    public interface IIndexedObject
    {
        int Index { get; set; }
    }

    /// <summary>
    /// /path 节点接口
    /// </summary>
    public interface IPathNode<TUserContext>
    {
        /// <summary>
        /// Walkability takes the caller's context, so a node's answer can differ per query.
        /// </summary>
        bool IsWalkable(TUserContext inContext);
    }

}
