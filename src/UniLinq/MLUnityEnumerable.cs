/*
 * Extension methods that walk a GameObject's transform hierarchy and query its components.
 * Children yields direct children by index. ChildrenAll and ChildrenAllAndSelf walk the tree
 * depth-first, listing each parent before its children. The predicate prunes the walk: a child
 * that fails it is left out along with its whole subtree. IsHierarchy briefly activates the object
 * to test whether its parents are active. Every sequence except IsHierarchy's result is lazy and
 * is evaluated during enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace UniLinq
{
    public static class MLUnityEnumerable
    {
        /// <summary>
        /// 子Objectを得る。
        /// </summary>
        public static IEnumerable<GameObject> Children(this GameObject obj)
        {
            // childCount is read again on every step, so adding or removing children mid-loop
            // changes what is yielded.
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                yield return obj.transform.GetChild(i).gameObject;
            }
        }

        /// <summary>
        /// Hierarchy内のすべての子Objectを得る
        /// </summary>
        public static IEnumerable<GameObject> ChildrenAll(this GameObject obj)
        {
            // A predicate that always returns true keeps every descendant.
            return obj.ChildrenAll((gameObject) => true);
        }

        /// <summary>
        /// Hierarchy内のすべての子Objectを得る。predicateがtrueのものだけを抽出する
        /// </summary>
        public static IEnumerable<GameObject> ChildrenAll(this GameObject obj, Func<GameObject, bool> wherePredicateInHierarchy)
        {
            // Pruning example: if child B fails the predicate and B's child C passes, neither B
            // nor C is returned.
            foreach (var child in obj.Children().Where(wherePredicateInHierarchy))
            {
                foreach (var c in child.ChildrenAllAndSelf(wherePredicateInHierarchy))
                {
                    yield return c;
                }
            }
        }

        /// <summary>
        /// Hierarchy内のすべての子Objectを得る。自分自身も含めて
        /// </summary>
        public static IEnumerable<GameObject> ChildrenAllAndSelf(this GameObject obj)
        {
            return obj.ChildrenAllAndSelf((gameObject) => true);
        }

        /// <summary>
        /// Hierarchy内のすべての子Objectを得る。predicateがtrueのものだけを抽出する。自分自身も含めて
        /// </summary>
        public static IEnumerable<GameObject> ChildrenAllAndSelf(this GameObject obj, Func<GameObject, bool> wherePredicateInHierarchy)
        {
            // The starting object is always yielded; the predicate is never applied to it.
            yield return obj;

            foreach (var child in obj.Children().Where(wherePredicateInHierarchy))
            {
                foreach (var c in child.ChildrenAllAndSelf(wherePredicateInHierarchy))
                {
                    yield return c;
                }
            }
        }

        /// <summary>
        /// Hierarchyがアクティブであるか
        /// </summary>
        public static bool IsHierarchy(this GameObject obj)
        {
            // Returns whether obj would be active in the hierarchy if it were active itself, which
            // means whether all its parents are active. Toggling SetActive can fire OnEnable and
            // OnDisable on the object and its children before activeSelf is restored.
            var selfActive = obj.activeSelf;
            obj.SetActive(true);
            var result = obj.activeInHierarchy;
            obj.SetActive(selfActive);
            return result;
        }

        /// <summary>
        /// GameObjectのコンポーネントでインターフェース実装を持っているコンポーネントを返す
        /// </summary>
        public static T GetInterface<T>(this GameObject obj) where T : class
        {
            // Returns the first component, in GetComponents order, that implements T, or null if
            // none does.
            return obj.GetComponents<Component>().OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// GameObjectのコンポーネントでインターフェース実装を持っているコンポーネントを返す
        /// </summary>
        public static IEnumerable<T> GetInterfaces<T>(this GameObject obj) where T : class
        {
            // Lazy: the components are filtered only when the result is enumerated.
            return obj.GetComponents<Component>().OfType<T>();
        }
    }
}
