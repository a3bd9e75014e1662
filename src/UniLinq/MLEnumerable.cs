#if UNITY_EDITOR
#define DEBUG_LOG
#endif

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace UniLinq
{
    public static class MLEnumerable
    {

        /// <summary>
        /// リストの各要素に対して処理を行う
        /// </summary>
        public static void Do<TSource>(this IEnumerable<TSource> source, Action<TSource> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// リストの各要素に対して処理を行う（Indexありバージョン）開始Indexは0
        /// </summary>
        public static void Do<TSource>(this IEnumerable<TSource> source, Action<TSource, int> action)
        {
            int i = 0;
            foreach (var item in source)
            {
                action(item, i++);
            }
        }

        /// <summary>
        /// リストの各要素に対して後ろから処理を行う。actionがfalseを返したらそこで止める
        /// </summary>
        public static void ForeachRB<T>(this List<T> list, Func<T, bool> action)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (!action(list[i]))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// ソース中の要素のうち、nullでないものを返す
        /// </summary>
        public static IEnumerable<TSource> NotNull<TSource>(this IEnumerable<TSource> source)
        {
            return source.Where(elem => elem != null);
        }

        /// <summary>
        /// ソース中の要素のうち、Unityのnullでないものを返す
        /// </summary>
        public static IEnumerable<TSource> NotNullForUnity<TSource>(this IEnumerable<TSource> source) where TSource:UnityEngine.Object
        {
            return source.Where(elem => elem != null);
        }

        /// <summary>
        /// リストからランダムに要素を一つだけ取り出す
        /// </summary>
        public static T RandomElement<T>(this IEnumerable<T> source)
        {
            return source.ElementAt(UnityEngine.Random.Range(0, source.Count()));
        }

        /// <summary>
        /// 2つのシーケンスを要素に対応したリストを作る
        /// </summary>
        public static IEnumerable<TResult> Zip<TFirst,TSecond,TResult>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second, System.Func<TFirst, TSecond, TResult> resultSelector)
        {
            if (resultSelector == null)
            {
                throw new System.ArgumentNullException("resultSelector");
            }
                
            
            using (System.Collections.Generic.IEnumerator<TFirst> first_enumerator = first.GetEnumerator())
            using (System.Collections.Generic.IEnumerator<TSecond> second_enumerator = second.GetEnumerator())
            {
                while (first_enumerator.MoveNext() && second_enumerator.MoveNext())
                {
                    yield return resultSelector(first_enumerator.Current, second_enumerator.Current);
                }
            }
        }

        //=========================================================================================
        // Yield系
        //=========================================================================================
        #region Yield

        /// <summary>
        /// エラー防止用のEnumerable
        /// </summary>
        public static IEnumerable<T> AsSafeEnumerable<T>(this IEnumerable<T> source)
        {
            if (source != null)
            {
                foreach (var item in source)
                {
                    yield return item;
                }
            }
        }

        private static IEnumerator<UnityEngine.YieldInstruction> DoCoroutineHelper<TSource, TResult>(IEnumerable<TSource> source, Func<TSource, TResult> action, Action<IEnumerable<TResult>> complete, YieldInstruction yieldInstruction)
        {
            IEnumerator<TResult> e = DoCoroutineHelper(source, action);
            {
                List<TResult> list = new List<TResult>();
                while (e.MoveNext())
                {
                    list.Add(e.Current);
                    yield return yieldInstruction;
                }
                if (complete != null)
                {
                    complete(list);
                }
            }
        }
        private static IEnumerator<TResult> DoCoroutineHelper<TSource, TResult>(IEnumerable<TSource> source, Func<TSource, TResult> action)
        {
            foreach (var item in source)
            {

                yield return action(item);
            }
        }
        #endregion


        /// <summary>
        /// オブジェクト → インスタンス変数のディクショナリを作成する
        /// </summary>
        /// <param name="keySelector"> ディクショナリのキー</param>
        public static IDictionary<TKey, IList<TItem>> ToDictionarys<TKey, TItem>(this IEnumerable<TItem> itemList, Func<TItem, TKey> keySelector)
        {
            if (keySelector == null) throw new ArgumentNullException("keySelector");

            IDictionary<TKey, IList<TItem>> dict = new Dictionary<TKey, IList<TItem>>();
            if (itemList != null)
            {
                foreach (var item in itemList)
                {
                    var key = keySelector(item);
                    if (!dict.ContainsKey(key))
                    {
                        dict[key] = new List<TItem>();
                    }
                    dict[key].Add(item);
                }
            }

            return dict;
        }




    }
}
