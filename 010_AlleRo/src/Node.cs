using System;
using System.Collections.Generic;
using System.Linq;

namespace AlleRo
{
    /// <summary>
    /// Tree node holding a value; enumerating a node yields its children.
    /// </summary>
    public class Node<T> : List<Node<T>>
    {
        public Node(T value, Node<T> parent)
        {
            Value = value;
            Parent = parent;
        }

        public T Value { get; }

        public Node<T> Parent { get; }

        /// <summary>
        /// Builds the forest of the items: an item whose parent id is null or not among the ids is a root.
        /// </summary>
        public static IEnumerable<Node<T>> CreateTree(IEnumerable<T> items, Func<T, Guid> idSelector, Func<T, Guid?> parentIdSelector)
        {
            var list = items.ToList();
            var ids = new HashSet<Guid>(list.Select(idSelector));
            var roots = list.Where(x => parentIdSelector(x) == null || !ids.Contains(parentIdSelector(x).Value)).Select(x => new Node<T>(x, null)).ToList();
            foreach (var root in roots)
            {
                AddChildren(root, list, idSelector, parentIdSelector);
            }

            return roots;
        }

        private static void AddChildren(Node<T> node, List<T> items, Func<T, Guid> idSelector, Func<T, Guid?> parentIdSelector)
        {
            var id = idSelector(node.Value);
            foreach (var child in items.Where(x => parentIdSelector(x) == id))
            {
                var childNode = new Node<T>(child, node);
                node.Add(childNode);
                AddChildren(childNode, items, idSelector, parentIdSelector);
            }
        }
    }
}
