/*
 * Extension methods for Unity types. They edit Vector2 and Vector3 values in place, read and write
 * one axis of a Transform's world position, and walk a GameObject's child or parent hierarchy to
 * set layers, toggle colliders and renderers, or collect components. They also build a layer
 * collision bitmask from the physics settings and turn an AnimationCurve into straight segments.
 * No method keeps state between calls, so they can be used in any order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldaLin{
    public static class MiscExtensions{
		//The Vector3 class
		//float Vector2.magnitude and float Vector3.normalized handle xyz so use xz custom functions below
		public static float MagnitudeXZ(this Vector3 vect){ return Mathf.Sqrt(vect.x*vect.x + vect.z*vect.z); }
		/// <summary>
		/// Divides x and z by their horizontal length and drops y, e.g. (3,7,4) has length 5 and
		/// gives (0.6,0,0.8); lengths at or below 1e-7 return the zero vector rather than dividing
		/// by almost nothing.
		/// </summary>
		public static Vector3 NormalizedXZ(this Vector3 vect){ 
			float mag = vect.MagnitudeXZ(); 
			if(mag > 0.0000001f){ return new Vector3(vect.x/mag, 0, vect.z/mag); }
			else{ return new Vector3(0, 0, 0); }
		}
		/// <summary>
		/// Overwrites the caller's vector with a unit vector at the given angle, measured from +x
		/// toward +y; in the degree form, 90 gives about (0,1). Because the receiver is passed by
		/// ref, it must be a variable, not a property value.
		/// </summary>
		public static void SetAsUnitDirRad(this ref Vector2 vect, float rad_angle){ vect = new Vector2(Mathf.Cos(rad_angle), Mathf.Sin(rad_angle)); }
		public static void SetAsUnitDirDeg(this ref Vector2 vect, float deg_angle){ vect = new Vector2(Mathf.Cos(deg_angle*Mathf.Deg2Rad), Mathf.Sin(deg_angle*Mathf.Deg2Rad)); }
		/// <summary>
		/// These ref extensions replace the whole struct in place, so the caller's own variable
		/// changes rather than a copy.
		/// </summary>
		public static void FlipX(this ref Vector3 t){ t = new Vector3(-t.x, t.y, t.z); }
		public static void FlipY(this ref Vector3 t){ t = new Vector3(t.x, -t.y, t.z); }
		public static void FlipZ(this ref Vector3 t){ t = new Vector3(t.x, t.y, -t.z); }
		public static void MultiplyX(this ref Vector3 t, float multi){ t = new Vector3(multi*t.x, t.y, t.z); }
		public static void MultiplyX(this ref Vector2 t, float multi){ t = new Vector2(multi*t.x, t.y); }
		public static void MultiplyY(this ref Vector3 t, float multi){ t = new Vector3(t.x, multi*t.y, t.z); }
		public static void MultiplyZ(this ref Vector3 t, float multi){ t = new Vector3(t.x, t.y, multi*t.z); }
		public static void AddX(this ref Vector3 t, float increase){ t = new Vector3(t.x+increase, t.y, t.z); }
		public static void AddY(this ref Vector3 t, float increase){ t = new Vector3(t.x, t.y+increase, t.z); }
		public static void AddZ(this ref Vector3 t, float increase){ t = new Vector3(t.x, t.y, t.z+increase); }
		
		//The Transform class
		public static void SetPositionX(this Transform t, float newX){ t.position = new Vector3(newX, t.position.y, t.position.z); }
		public static void SetPositionY(this Transform t, float newY){ t.position = new Vector3(t.position.x, newY, t.position.z); }
		public static void SetPositionZ(this Transform t, float newZ){ t.position = new Vector3(t.position.x, t.position.y, newZ); }
		public static void FlipPositionX(this Transform t){ t.position = new Vector3(-t.position.x, t.position.y, t.position.z); }
		public static void FlipPositionY(this Transform t){ t.position = new Vector3(t.position.x, -t.position.y, t.position.z); }
		public static void FlipPositionZ(this Transform t){ t.position = new Vector3(t.position.x, t.position.y, -t.position.z); }
		public static void MultiplyPositionX(this Transform t, float multi){ t.position = new Vector3(multi*t.position.x, t.position.y, t.position.z); }
		public static void MultiplyPositionY(this Transform t, float multi){ t.position = new Vector3(t.position.x, multi*t.position.y, t.position.z); }
		public static void MultiplyPositionZ(this Transform t, float multi){ t.position = new Vector3(t.position.x, t.position.y, multi*t.position.z); }
		public static void AddPositionX(this Transform t, float increase){ t.position = new Vector3(t.position.x + increase, t.position.y, t.position.z); }
		public static void AddPositionY(this Transform t, float increase){ t.position = new Vector3(t.position.x, t.position.y + increase, t.position.z); }
		public static void AddPositionZ(this Transform t, float increase){ t.position = new Vector3(t.position.x, t.position.y, t.position.z + increase); }
		public static float GetPositionX(this Transform t){ return t.position.x; }
		public static float GetPositionY(this Transform t){ return t.position.y; }
		public static float GetPositionZ(this Transform t){ return t.position.z; }
		
		//The GameObject class
		public static bool HasRigidbody(this GameObject gobj){ return (gobj.GetComponent<Rigidbody>() != null); }
		public static bool HasAnimation(this GameObject gobj){ return (gobj.GetComponent<Animation>() != null); }
		/// <summary>
		/// Only the AnimationState named after the default clip gets the new speed; other states
		/// keep theirs.
		/// </summary>
		public static void SetSpeed(this Animation anim, float newSpeed){ anim[anim.clip.name].speed = newSpeed; }		
		
		/// <summary>
		/// Depth-first: sets this object's layer, then recurses into every child the Transform
		/// enumerates, so the whole subtree ends on one layer.
		/// </summary>
		public static void SetLayerRecursively(this GameObject gameObject, int layer){
			gameObject.layer = layer;
			foreach(Transform child in gameObject.transform){ child.gameObject.SetLayerRecursively(layer); }
		}
		public static void SetCollisionRecursively(this GameObject gameObject, bool tf){
			// Unity's GetComponentsInChildren includes the object itself, so colliders on the root
			// are switched along with those below it.
			Collider[] cols = gameObject.GetComponentsInChildren<Collider>();
			foreach(Collider col in cols){ col.enabled = tf; }
		}
		public static void SetVisualRecursively(this GameObject gameObject, bool tf){
			Renderer[] rends = gameObject.GetComponentsInChildren<Renderer>();
			foreach(Renderer rend in rends){ rend.enabled = tf; }
		}
		
		/// <summary>
		/// Preorder walk: this object's component is added only if its own tag matches, then each
		/// child's results are appended. A non-matching parent does not stop the descent, and only
		/// the first T on each object is taken.
		/// </summary>
		public static T[] GetComponentsInChildrenWithTag<T>(this GameObject gameObject, string tag) where T: Component{
			List<T> list = new List<T>();
			if(gameObject.CompareTag(tag)){ T comp = gameObject.GetComponent<T>(); if(comp != null){ list.Add(comp); } }
			foreach(Transform child in gameObject.transform){ list.AddRange(child.gameObject.GetComponentsInChildrenWithTag<T>(tag)); }
			return list.ToArray();
		}
		public static List<T> GetComponentsInChildren<T>(this GameObject gameObject) where T: Component{
			List<T> list = new List<T>();
			T comp = gameObject.GetComponent<T>();
			if(comp != null){ list.Add(comp); }
			foreach(Transform child in gameObject.transform){ list.AddRange(child.gameObject.GetComponentsInChildren<T>()); }
			return list;
		}
		
		/// <summary>
		/// Climbs from the object through each parent to the root and returns the nearest T;
		/// default(T), which is null for a component type, means none was found.
		/// </summary>
		public static T GetComponentInParents<T>(this GameObject gameObject) where T: Component{
			for(Transform child = gameObject.transform; child != null; child = child.parent){
				T comp = child.GetComponent<T>();
				if(comp != null){ return comp; }
			}
			return default(T);
		}
		/// <summary>
		/// Same upward walk, but it keeps one T per level, ordered nearest first.
		/// </summary>
		public static T[] GetComponentsInParents<T>(this GameObject gameObject) where T: Component{
			List<T> list = new List<T>();
			for(Transform child = gameObject.transform; child != null; child = child.parent){
				T comp = child.GetComponent<T>();
				if(comp != null){ list.Add(comp); }
			}
			return list.ToArray();
		}
		public static List<T> GetComponentsListInParents<T>(this GameObject gameObject) where T: Component{
			List<T> list = new List<T>();
			for (Transform child = gameObject.transform; child != null; child = child.parent){
				T comp = child.GetComponent<T>();
				if(comp != null){ list.Add(comp); }
			}
			return list;
		}
		
		/// <summary>
		/// Bit i is set when physics does not ignore collisions between this object's layer and
		/// layer i. If the layer ignores only layer 2, every bit but bit 2 is set, giving -5 as an
		/// int, since bit 31 is the sign bit.
		/// </summary>
		public static int GetCollisionMask(this GameObject gameObject){
			int layer = gameObject.layer;
			int mask = 0;
			for(int i=0; i<32; i++){ mask |= (Physics.GetIgnoreLayerCollision(layer, i) ? 0 : 1) << i; }
			return mask;
		}
		/// <summary>
		/// Uses the given layer instead of the object's own; the GameObject only serves as the
		/// receiver.
		/// </summary>
		public static int GetCollisionMask(this GameObject gameObject, int layer){
			int mask = 0;
			for(int i=0; i<32; i++){ mask |= (Physics.GetIgnoreLayerCollision(layer, i) ? 0 : 1) << i; }
			return mask;
		}
		
		//The Color class
		public static Color WithAlpha(this Color color, float alpha){ return new Color(color.r, color.g, color.b, alpha); }
		
		
		//The AnimationCurve class
		public static void Linearize(this AnimationCurve ac){
			// Each key's in-tangent becomes the slope from the previous key and its out-tangent
			// the slope to the next key, so segments become straight lines. For keys (0,0), (2,4),
			// (3,1), the middle key gets in 2 and out -3.
			Keyframe[] keys = new Keyframe[ac.length];
			float intan = 0f, outan = 0f;
			for(int i=0; i<ac.length; i++){
				if(i > 0){
					float dx = ac.keys[i].time - ac.keys[i-1].time;
					float dy = ac.keys[i].value - ac.keys[i-1].value;
					// Two keys at the same time would divide by zero, so the slope becomes the
					// largest float magnitude with the sign of the value change.
					if(dx != 0){ intan = dy/dx; }else{ intan = (dy >= 0 ? float.MaxValue : float.MinValue); }
				}else{ intan = 0; }
				if(i < ac.length-1){
					float dx = ac.keys[i+1].time - ac.keys[i].time;
					float dy = ac.keys[i+1].value - ac.keys[i].value;
					if(dx != 0){ outan = dy/dx; }else{ outan = (dy >= 0 ? float.MaxValue : float.MinValue); }
				}else{ outan = 0; }
				keys[i] = new Keyframe(ac.keys[i].time, ac.keys[i].value, intan, outan);
			}
			// The keys property hands out a copy, so the rebuilt array must be assigned back for
			// the curve to change.
			ac.keys = keys;
		}
    }
}
