/*
 * Eases a RectTransform's anchored position toward targetDestination every frame. Awake sets the
 * target to the current position, so the panel stays put until MovePanel supplies a new one.
 */
using UnityEngine;

public class MoveablePanel : GameClass
{
    private RectTransform rect;
    public Vector3 targetDestination = new Vector3(0, 0, 0);
    public float speed = 5.0f;

    private void Awake()
    {
        if (GetComponent<RectTransform>() != null)
        {
			rect = GetComponent<RectTransform> ();
		}
		targetDestination = rect.anchoredPosition;
	}

    public void MovePanel(Vector3 newPosition)
    {
        targetDestination = newPosition;
    }
    
	// Update is called once per frame
	void Update()
    {

        // At 60 fps with speed 5, each frame closes about 8% of the remaining gap.
        rect.anchoredPosition = Vector3.Lerp(rect.anchoredPosition,targetDestination, Time.deltaTime * speed);
    }
}
