// Stand-in for LINQ to GameObject (Unity.Linq): walks the engine stand-in's Transform hierarchy as sequences of
// GameObjects (children, descendants in depth-first order, ancestors, later siblings), picks components, destroys,
// and runs an action for each item.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Unity.Linq
{
	public static class GameObjectExtensions
	{
		public static IEnumerable<GameObject> Children(this GameObject origin)
		{
			if (origin == null) yield break;
			var transform = origin.transform;
			for (int i = 0; i < transform.childCount; i++)
			{
				yield return transform.GetChild(i).gameObject;
			}
		}

		public static IEnumerable<GameObject> ChildrenAndSelf(this GameObject origin)
		{
			if (origin == null) yield break;
			yield return origin;
			foreach (var child in origin.Children()) yield return child;
		}

		public static IEnumerable<GameObject> Descendants(this GameObject origin)
		{
			foreach (var child in origin.Children())
			{
				yield return child;
				foreach (var descendant in child.Descendants()) yield return descendant;
			}
		}

		public static IEnumerable<GameObject> DescendantsAndSelf(this GameObject origin)
		{
			if (origin == null) yield break;
			yield return origin;
			foreach (var descendant in origin.Descendants()) yield return descendant;
		}

		/// <summary>The parent, its parent, and so on up to the root.</summary>
		public static IEnumerable<GameObject> Ancestors(this GameObject origin)
		{
			if (origin == null) yield break;
			for (var parent = origin.transform.parent; parent != null; parent = parent.parent)
			{
				yield return parent.gameObject;
			}
		}

		/// <summary>The siblings after this object under the same parent (none for a root object).</summary>
		public static IEnumerable<GameObject> AfterSelf(this GameObject origin)
		{
			if (origin == null) yield break;
			var parent = origin.transform.parent;
			if (parent == null) yield break;
			for (int i = origin.transform.GetSiblingIndex() + 1; i < parent.childCount; i++)
			{
				yield return parent.GetChild(i).gameObject;
			}
		}

		/// <summary>The first component of type T of each object that has one.</summary>
		public static IEnumerable<T> OfComponent<T>(this IEnumerable<GameObject> source) where T : Component
		{
			foreach (var go in source)
			{
				var component = go.Find<T>();
				if (component != null) yield return component;
			}
		}

		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (var item in source) action(item);
		}

		private static void DestroyOne(GameObject self, bool useDestroyImmediate, bool detachParent)
		{
			if (self == null) return;
			if (detachParent) self.transform.SetParent(null);
			if (useDestroyImmediate) UnityEngine.Object.DestroyImmediate(self);
			else UnityEngine.Object.Destroy(self);
		}

		public static void Destroy(this IEnumerable<GameObject> source, bool useDestroyImmediate = false, bool detachParent = false)
		{
			foreach (var go in source.ToArray()) DestroyOne(go, useDestroyImmediate, detachParent);
		}

		/// <summary>Destroys the objects of the sequence for which the predicate holds.</summary>
		public static void Destroy(this IEnumerable<GameObject> source, Func<GameObject, bool> predicate, bool useDestroyImmediate = false, bool detachParent = false)
		{
			source.Where(predicate).Destroy(useDestroyImmediate, detachParent);
		}
	}
}
