/*
 * Builds trees of values. Each CTreeNode holds a value and a CTreeNodesList of the nodes below it.
 * AddChild wraps a value in a new node, appends it to that list and returns it, so deeper levels
 * are built by calling AddChild on the returned node. The lists only grow; they expose their
 * count, their nodes in insertion order and, through NodesData, the nodes' values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C2Common.Containers
{
    /// <summary>
    /// A value with the nodes below it.
    /// </summary>
    [Serializable]
    public class CTreeNode<T>
    {
        public CTreeNode(T data)
        {
            Data = data;
            Children = new CTreeNodesList<T>();
        }

        public T Data { get; private set; }

        public CTreeNodesList<T> Children { get; private set; }

        public CTreeNode<T> AddChild(T data)
        {
            CTreeNode<T> node = new CTreeNode<T>(data);
            Children.Add(node);
            return node;
        }
    }

    /// <summary>
    /// The nodes of one level of a tree.
    /// </summary>
    [Serializable]
    public class CTreeNodesList<T> : IEnumerable<CTreeNode<T>>
    {
        private readonly List<CTreeNode<T>> m_nodes = new List<CTreeNode<T>>();

        public void Add(CTreeNode<T> node)
        {
            m_nodes.Add(node);
        }

        public int Count
        {
            get { return m_nodes.Count; }
        }

        /// <summary>
        /// The values of this level's nodes.
        /// </summary>
        public IEnumerable<T> NodesData
        {
            // Projected lazily, so each enumeration reads the list as it stands at that moment.
            get { return m_nodes.Select(node => node.Data); }
        }

        public IEnumerator<CTreeNode<T>> GetEnumerator()
        {
            return m_nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
