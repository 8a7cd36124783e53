/*
 * Base class for anything a bullet can hit; BulletScript calls getShot, which does nothing unless
 * a subclass overrides it.
 */
using UnityEngine;

public class Shootable : MonoBehaviour {
	
	public virtual void getShot() {}

}
