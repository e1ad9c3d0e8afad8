/*
 * Collects the grid nodes reachable from a start node. Subclasses decide which nodes may join and
 * whether rope links count along with adjacency. ColorFloodFill gathers the cluster that shares
 * the start bubble's colour, and ConnectivityFloodFill gathers everything linked to the start by
 * either kind of link. HashSetPool keeps sets for reuse, so repeated fills allocate nothing once
 * the pool is warm.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public abstract class BaseFloodFill
	{
		protected GridNodeData _startElement;

		public void FillFrom (GridNodeData startBubble, HashSet<GridNodeData> floodFill)
		{
			// The passed set is both the result and the visited marker, so it is cleared first.
			// _startElement must be set before recursing, because CanInclude compares against it.
			floodFill.Clear ();
			_startElement = startBubble;
			FloodFillRecursively (_startElement, floodFill);
		}

		protected void FloodFillRecursively (GridNodeData currentElement, HashSet<GridNodeData> floodFill)
		{
			// A node already in the set is never visited again, which stops cycles. Recursion
			// depth grows with the size of the filled region.
			if (! floodFill.Contains (currentElement) && CanInclude (currentElement)) {
				floodFill.Add (currentElement);
				
				List<GridNodeData> neighbours = currentElement.adjacentNodes;
				for (var i = 0; i < neighbours.Count; i ++) {
					FloodFillRecursively (neighbours [i], floodFill);
				}
				
				if (TravelAlongRopes ()) {
					List<GridNodeData> ropeConnectedNodes = currentElement.ropeConnectedNodes;
					for (var i = 0; i < ropeConnectedNodes.Count; i ++) {
						FloodFillRecursively (ropeConnectedNodes [i], floodFill);
					}
				}

			}
		}

		protected abstract bool TravelAlongRopes();

		protected abstract bool CanInclude(GridNodeData element);
	}

	public class ColorFloodFill : BaseFloodFill
	{
		protected override bool CanInclude(GridNodeData element)
		{
			BubbleData theirBubble = element.BubbleData;
			BubbleData ourBubble = _startElement.BubbleData;
			// A start node without a bubble fails this test itself, so the fill comes back empty.
			return theirBubble != null && ourBubble != null && theirBubble.color == ourBubble.color;
		}
		
		protected override bool TravelAlongRopes() 
		{
			return false;
		}
		
	}

	public class ConnectivityFloodFill : BaseFloodFill
	{
		protected override bool CanInclude(GridNodeData element)
		{
			return true;
		}
		
		protected override bool TravelAlongRopes() 
		{
			return true;
		}
	}

	/// <summary>
	/// Constructs allocation-free pool of hashsets.
	/// </summary>
	public class HashSetPool<T> where T : class
	{
		private List<HashSet<T>> _pool = new List<HashSet<T>>(16);

		public HashSet<T> Spawn()
		{
			// An empty pool is refilled with 16 fresh sets, and sets are handed out last in, first
			// out.
			if (_pool.Count == 0)
			{
				for (int i = 0; i < 16; i++)
				{
					_pool.Add(new HashSet<T>());
				}
			}

			int last = _pool.Count - 1;
			HashSet<T> lastHashSet = _pool[last];
			_pool.RemoveAt(last);
			return lastHashSet;
		}

		public void Despawn(HashSet<T> hashSet)
		{
			hashSet.Clear();
			_pool.Add(hashSet);
		}
	}

	public class GridNodeHashSetPool : HashSetPool<GridNodeData> { }
}
