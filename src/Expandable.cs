/*
 * Scales a UI rect, or the object's own transform when there is none, smoothly toward a target
 * scale. Every public method and coroutine only sets targetScale, and Update moves the scale a
 * fraction of the way there each frame. Unless neverConstantlyExpands is set, a self-restarting
 * coroutine switches the target between shrinkSize and expandSize every timeDelay while pulsing is
 * on, and holds the starting scale while it is off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Expandable : GameClass {

	public RectTransform mainRect;

	public bool constantlyExpanding;
	/// <summary>
	/// Runtime copy of constantlyExpanding, switched by StartConstantExpand and StopConstantExpand.
	/// </summary>
	public bool constantlyExpandingPrivate;
	public bool neverConstantlyExpands;



	public Vector3 shrinkSize = new Vector3(0.95f,0.95f,0.95f);
	public Vector3 expandSize = new Vector3(1f,1f,1f);
	public float timeDelay = 0.05f;
	public float speed = 10f;

	private Vector3 targetScale = new Vector3(0,0,0);
	/// <summary>
	/// Starting scale taken in Awake; the pulse returns here while pulsing is off.
	/// </summary>
	private Vector3 originalScale = new Vector3(0,0,0);
	// Use this for initialization
	void Awake () {
		targetScale = transform.localScale;
		originalScale = transform.localScale;
		constantlyExpandingPrivate = constantlyExpanding;
		if(GetComponent<RectTransform>() != null){
			mainRect = GetComponent<RectTransform>();
		}
	}

	void Start () {
		if(!neverConstantlyExpands)
			StartCoroutine(ConstantExpandingIEnumerator());
	}

	/// <summary>
	/// Disabling stops coroutines, so the pulse loop is restarted on every enable.
	/// </summary>
	void OnEnable () {
		if(!neverConstantlyExpands)
		{
			StopAllCoroutines();
			StartCoroutine(ConstantExpandingIEnumerator());
		}
	}

	void OnDisable () {
		if(!neverConstantlyExpands){
			StopAllCoroutines();
		}
	}

	public void StopConstantExpand () {
		constantlyExpandingPrivate = false;
	}

	public void StartConstantExpand () {
		constantlyExpandingPrivate = true;
	}

	/// <summary>
	/// One cycle lasts two timeDelays, 0.1 seconds with the default 0.05.
	/// </summary>
	IEnumerator ConstantExpandingIEnumerator(){
		if(constantlyExpandingPrivate){
			targetScale = shrinkSize;	
		}
		else{
			targetScale = originalScale;
		}
		yield return new WaitForSeconds(timeDelay);

		if(constantlyExpandingPrivate){
			targetScale = expandSize;
		}
		else{
			targetScale = originalScale;
		}
		yield return new WaitForSeconds(timeDelay);

		StartCoroutine(ConstantExpandingIEnumerator());
	}

	public void Expand () {
		targetScale = expandSize;
	}

	public void Shrink (){
		targetScale = shrinkSize;
	}

	/// <summary>
	/// StartCoroutine on an inactive object fails, so the coroutine starts only when the object is
	/// active and enabled.
	/// </summary>
	public void ExpandAndShrink(){
		if(gameObject.activeSelf)
		{
			targetScale = expandSize;
			if(isActiveAndEnabled)
			{
				StartCoroutine(ExpandAndShrinkIEnumerator());
			}
		}
	}

	IEnumerator ExpandAndShrinkIEnumerator () {
		yield return new WaitForSeconds(timeDelay);
		targetScale = shrinkSize;
	}

	public void ShrinkAndExpand(){
		targetScale = shrinkSize;
		StartCoroutine(ShrinkAndExpandIEnumerator());
	}

	IEnumerator ShrinkAndExpandIEnumerator () {
		yield return new WaitForSeconds(timeDelay);
		targetScale = expandSize;
	}

	// Update is called once per frame
	void Update () {
		// At speed 10 and 60 frames per second, each frame covers about one sixth of the remaining
		// gap.
		if(mainRect != null)
			mainRect.localScale = Vector3.Lerp(mainRect.localScale , targetScale , Time.deltaTime * speed);
		else	
			transform.localScale = Vector3.Lerp(transform.localScale , targetScale , Time.deltaTime * speed);
	}
}
