/*
 * Moves this GameObject along the paths transforms with iTween when the scene starts, turning it
 * to face along the path. It also draws that path in the Scene view.
 */
using UnityEngine;
using System.Collections;

public class Test : MonoBehaviour {

		public Transform[] paths;
	
	/// <summary>
	/// Moves the object to (5, 5, 1) with ping-pong looping. The start, update and complete
	/// callbacks are method names sent to this GameObject with the listed parameters.
	/// </summary>
	void play(){
		Hashtable hash = new Hashtable ();
		hash.Add ("easeType", iTween.EaseType.easeInOutExpo);
		hash.Add ("speed", 10.0f);
		hash.Add ("time", 1.0f);
		hash.Add ("NamedValueColor", "_SpecColor");
		hash.Add ("delay", .1f);
		hash.Add ("looktarget", Vector3.zero);
		hash.Add ("loopType", "pingPong");
		hash.Add ("onstart", "AnimationStart");
		hash.Add ("onstartparams", 5.0f);
		hash.Add ("onstarttarget", gameObject);
		hash.Add ("oncomplete", "AnimationEnd");
		hash.Add ("oncompleteparams", "end");
		hash.Add ("oncompletetarget", gameObject);
		hash.Add ("onupdate", "AnimationUpdate");
		hash.Add ("onupdatetarget", gameObject);
		hash.Add ("onupdateparams", true);
		hash.Add ("x", 5);
		hash.Add ("y", 5);
		hash.Add ("z", 1);

		iTween.MoveTo (gameObject, hash);
	}



		// Use this for initialization
		void Start(){
				Hashtable hash = new Hashtable ();
				hash.Add ("path", paths);
				hash.Add ("easeType", iTween.EaseType.linear);
				hash.Add ("speed", 10.0f);
				// movetopath first takes the object from where it is to the start of the path.
				// Without it, the object would begin at the first point.
				hash.Add ("movetopath", true);
				hash.Add ("orienttopath", true);

				iTween.MoveTo (gameObject, hash);
		}
	
		/// <summary>
		/// DrawLine joins the points with straight yellow lines, while DrawPath draws the smooth
		/// red curve that MoveTo follows.
		/// </summary>
		void OnDrawGizmos(){
				iTween.DrawLine (paths, Color.yellow);
				iTween.DrawPath (paths, Color.red);
		}
}
