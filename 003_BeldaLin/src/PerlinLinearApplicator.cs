/*
 * Produces a stream of values from Unity's 2D Perlin noise by moving a sample point in a straight
 * line that bounces off the walls of the square [BoxMin, BoxMax] on both axes. Init copies the
 * start position and direction into the current state, and each GetNewValue call steps, reflects
 * and samples.
 */
using UnityEngine;

namespace BeldaLin{
	[System.Serializable]
	public class PerlinLinearApplicator{
		
		/// <summary>
		/// By default the point starts at the origin, moves along +x, and stays in a box from 0 to
		/// 10.
		/// </summary>
		private Vector2 startPos = new Vector2(0, 0);
		private Vector2 startVel = new Vector2(1, 0);
		private float startDir = 0.0f;
		public float dT = 0.000001f; 
		private Vector2 curPos;
		private Vector2 curVel;
		public bool ClipToBox = false;
		private float BoxMin = 0;
		private float BoxMax = 10;
		
		public Vector2 StartPos{
			get{ return startPos; }
			set{
				float x = value.x, y = value.y;
				// The start position is clamped into the box only while ClipToBox is true;
				// otherwise it is stored as given.
				if(ClipToBox){
					if(x < BoxMin){ x = BoxMin; }else if( x > BoxMax){ x = BoxMax; }
					if(y < BoxMin){ y = BoxMin; }else if( y > BoxMax){ y = BoxMax; }
				}
				startPos.Set(x, y);
			}
		}
		public Vector2 StartVel{ get{ return startVel; } }
		public float StartDir{ 
			get{ return startDir;}
			set{ 
				startDir = value;
				// Recomputes the start velocity as a unit vector from the angle in degrees, e.g.
				// 180 gives about (-1,0).
				startVel.SetAsUnitDirDeg(startDir);
			}
		}
		
		public PerlinLinearApplicator(){ Init(); }
		public PerlinLinearApplicator(Vector2 start_pos, float start_dir, float dt){ Init(start_pos, start_dir, dt); }
		public float GetNewValue(){
			curPos += curVel*dT;
			// A step past a wall is mirrored back inside and that velocity component reversed,
			// e.g. in a 0..10 box, x of 10.3 becomes 9.7.
			if(curPos.x < BoxMin){ curPos.x = BoxMin + (BoxMin - curPos.x); curVel.x *= -1; }
			else if(curPos.x > BoxMax){ curPos.x = 2*BoxMax - curPos.x; curVel.x *= -1; }
			if(curPos.y < BoxMin){ curPos.y = BoxMin + (BoxMin - curPos.y); curVel.y *= -1; }
			else if(curPos.y > BoxMax){ curPos.y = 2*BoxMax - curPos.y; curVel.y *= -1; }
			return Mathf.PerlinNoise(curPos.x, curPos.y);
		}
		/// <summary>
		/// Same as above, but the step size comes from the caller, such as a frame's delta time,
		/// instead of dT.
		/// </summary>
		public float GetNewValue(float delta){
			curPos += curVel*delta;
			if(curPos.x < BoxMin){ curPos.x = BoxMin + (BoxMin - curPos.x); curVel.x *= -1; }
			else if(curPos.x > BoxMax){ curPos.x = 2*BoxMax - curPos.x; curVel.x *= -1; }
			if(curPos.y < BoxMin){ curPos.y = BoxMin + (BoxMin - curPos.y); curVel.y *= -1; }
			else if(curPos.y > BoxMax){ curPos.y = 2*BoxMax - curPos.y; curVel.y *= -1; }
			return Mathf.PerlinNoise(curPos.x, curPos.y);
		}
		/// <summary>
		/// Changes to StartPos or StartDir reach the moving point only through Init.
		/// </summary>
		public void Init(){
			curPos = startPos;
			curVel = startVel;
		}
		public void Init(Vector2 start_pos, float start_dir, float dt){
			StartPos = start_pos;
			StartDir = start_dir;
			startVel.Set(Mathf.Cos(start_dir*Mathf.Deg2Rad), Mathf.Sin(start_dir*Mathf.Deg2Rad));
			curPos = StartPos;
			curVel = startVel;
			dT = dt;
		}
		public bool SetBox(float box_min, float box_max){
			// Equal or inverted bounds are refused with false and the old box kept; the current
			// position is not moved into the new box.
			if(box_min < box_max){ BoxMin = box_min; BoxMax = box_max; return true; }
			return false;
		}
	}
}
