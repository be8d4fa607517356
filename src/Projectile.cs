/*
 * Moves a projectile from its spawn point to a target along a quadratic Bezier arc or a straight
 * line, damages the first live enemy it touches and stops on enemies or ground. Initialize must be
 * called to set the target, damage and arc, and it also starts the timer that fades and destroys
 * the object.
 */
using UnityEngine;
using System.Collections;

public class Projectile : MonoBehaviour {

	public ParticleSystem collideEmitter;
	private Animator animatorObject;
	public SpriteRenderer projectile;
	private float currentDuration;
	
	private bool fade;
	private bool stopped;
	
	private float startTime;
	public float fadeTime = 1.0f;
	public float lifeTime = 1.0f;
	public float speed = 2.0f;
	
	public bool attachOnCollide;
	public bool destroyOnCollide;
	
	public float rotateSpeed;
	public TrailRenderer[] trails;
	
	public ParticleSystem particles;
	
	private double damage;
	
	private float t;	
	
	public bool curved = true;
	
	/// <summary>
	/// Target, start position and arc control point; Initialize sets all three and GetArc reads
	/// them every frame.
	/// </summary>
	Vector3 targetDestination	= new Vector3 (0, 0, 0);
	Vector3 currentDestination	= new Vector3 (0, 0, 0);
	Vector3 controlDestination	= new Vector3 (0, 0, 0);
	
	public void Initialize (Vector3 newTargetDestination, double newDamage) {
		damage = newDamage;
		
		targetDestination = newTargetDestination;
		
		if (curved) {
			// The control point is a world position near x 0, 2.5 to 3.5 units up, not an offset
			// from the start.
			controlDestination = new Vector3 (Random.Range (-1.0f, 1.0f), Random.Range (2.5f, 3.5f), 0);
		} else {
			transform.LookAt (targetDestination);
		}
		
		currentDestination = transform.position;
		
		if (trails.Length > 0) {
			for (int i = 0; i < trails.Length; i ++) {
				trails[i].sortingOrder = 2;
				trails[i].time = 0.3f;
			}
		}
		
		StartCoroutine (DestroyIEnumerator ());
	}
	
	/// <summary>
	/// After 5 seconds the sprite fades over fadeTime seconds and the object is then destroyed,
	/// whether or not it hit anything.
	/// </summary>
	IEnumerator DestroyIEnumerator () {
		yield return new WaitForSeconds (5.0f);
		fade = true;
		startTime = Time.time;
		yield return new WaitForSeconds (fadeTime);
		Destroy (this.gameObject);
	}
	
	private Vector3 GetArc (float modifier) {
		// Arc progress is elapsed time over lifeTime, plus a look-ahead used for aiming.
		Vector3 position = this.CalculateBezierPoint ((currentDuration + modifier) / lifeTime, currentDestination, targetDestination, controlDestination);
		return position;
	}
	
	private Vector3 CalculateBezierPoint (float t, Vector3 startPosition, Vector3 endPosition, Vector3 controlPoint){
		float u = 1f - t;
		float tt = t*t;
		float uu = u*u;

		// Quadratic Bezier: at t = 0.5 the point is a quarter of the start, half the control point
		// and a quarter of the end.
		Vector3 p = uu * startPosition;
		p += 2f * u * t * controlPoint;
		p += tt * endPosition;
		
		return p;
	}
	
	// Update is called once per frame
	void Update () {
		if (fade) {
			t += ((Time.deltaTime) / fadeTime);
			// t advances deltaTime/fadeTime per frame, so SmoothStep takes alpha from 1 to 0 over
			// fadeTime seconds.
			projectile.color = new Color (1, 1, 1, Mathf.SmoothStep (1, 0, t));
		}
		
		if (!stopped) {
			if (curved) {
				// A positive rotateSpeed spins the sprite; otherwise it turns towards the arc
				// point 0.1 seconds ahead.
				if (rotateSpeed > 0) {
					transform.RotateAround (transform.position, Vector3.forward, (Time.deltaTime * -rotateSpeed));
				} else {
					Vector3 diff = GetArc(0.1f) - transform.position;
					float rotationZ = Mathf.Atan2 (diff.y, diff.x) * Mathf.Rad2Deg;
					transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.AngleAxis (rotationZ, Vector3.forward), Time.deltaTime * 10);
				}
				
				transform.position = GetArc (0.0f);
			} else {
			    // Vector3.Lerp clamps at 1, so with speed 2 the projectile reaches the target
			    // after 0.5 seconds and stays there.
			    transform.position = Vector3.Lerp (currentDestination, targetDestination, currentDuration * speed);
				Vector3 diff = gameObject.transform.position - currentDestination;
				if (diff != Vector3.zero) {
					float rotationZ = Mathf.Atan2 (diff.y, diff.x) * Mathf.Rad2Deg;
					transform.rotation = Quaternion.AngleAxis (rotationZ, Vector3.forward);
				}
			}
						
			// Elapsed time stops once stopped is set, so a hit freezes movement.
			currentDuration += Time.deltaTime;			
		}
	}
	
	public void HitSomething (Transform attachment) {
		if (animatorObject != null) {
			animatorObject.Play ("Hit");
		}
		
		if (collideEmitter != null) {
			collideEmitter.Play ();
		}
		
		if (attachOnCollide) {
			Attach (attachment);
		}
		
		if (destroyOnCollide) {
			fade = true;
		}
		
		if (particles != null) {
			particles.Stop ();
		}
		
		// Setting stopped ends movement and makes later triggers ignored, so each projectile
		// damages one enemy at most.
		stopped = true;
	}
	
	public void Attach (Transform attachment) {
		transform.parent = attachment;
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		
		
		if (!stopped) {
			if (other.gameObject.layer == LayerMask.NameToLayer ("Enemy")) {
				EnemyEntity enemy = other.gameObject.GetComponent<EnemyEntity>();
				// Dead enemies are passed through; the projectile attaches to a live enemy's head
				// before dealing damage.
				if (enemy != null && !enemy.IsDead()) {
					HitSomething (enemy.GetSkeleton().head.transform);
					enemy.DamageEntity (damage);
				}
			} 
			
			if (other.gameObject.layer == LayerMask.NameToLayer ("Ground")) {
				HitSomething (other.transform);
			}
		}	
	}
}
