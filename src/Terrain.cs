/*
 * A spawnee whose left and right extents come from its rendered sprites. It merges the horizontal
 * bounds of every object in its hierarchy that has a SpriteRenderer, then stores how far the
 * leftmost and rightmost edges lie from its own x position. The widths are measured when read, and
 * measured again on every read while their sum is not positive.
 */
using System;
using UnityEngine;

namespace DevilDash
{
	class Terrain : BaseSpawnee
	{
		/// <summary>
		/// This is the neutral start for Merge: x as MaxValue gives way to any real minimum, and y
		/// as MinValue gives way to any real maximum.
		/// </summary>
		static Vector2 INITIAL_RANGE = new Vector2 (float.MaxValue, float.MinValue);
		public override float LeftWidth 
		{
			get{
				// Both widths start at zero, so the first read measures. With no sprite at all,
				// the sum stays negative and each read measures again.
				if(RenderWidth <= 0)
					_updateWidth();
				return _widthToLeft;		
			}
		}

		public override float RightWidth
		{
			get{
				if(RenderWidth <= 0)
					_updateWidth();
				return _widthToRight;		
			}
		}
		
		public float RenderWidth
		{
			get{ return _widthToLeft + _widthToRight;}
		}
		
		Vector2 Merge(Vector2 b1, Vector2 b2){
			// For example, merging (1, 4) with (-2, 3) gives (-2, 4).
			return new Vector2(Math.Min(b1.x, b2.x), Math.Max(b1.y, b2.y));
		}
		
		Vector2 Boundary(GameObject obj){
			Vector2 res;

			try {
					// An object without a SpriteRenderer adds nothing itself, but its children are
					// still visited.
					res =
							(obj.GetComponent<SpriteRenderer>() != null) ?
						new Vector2 (obj.renderer.bounds.min.x, obj.renderer.bounds.max.x) :
						INITIAL_RANGE;
			} catch {
					// Any failure while reading bounds treats this object as having no extent.
					res = INITIAL_RANGE;
			}

			foreach(Transform child in obj.transform) {
				res = Merge(res, Boundary(child.gameObject));
			}
			
			return res;
		}
		
		void _updateWidth(){
			Vector2 box = Boundary(gameObject);
			// For example, at x = 5 with bounds (2, 9), the left width is 3 and the right width is
			// 4.
			_widthToLeft = transform.position.x - box.x;
			_widthToRight = box.y - transform.position.x;
		}
	}
}
