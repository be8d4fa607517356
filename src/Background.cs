/*
 * A background tile that can show or hide an optional frozen overlay; both calls do nothing when
 * no overlay is set.
 */
using UnityEngine;

public class Background : GameClass 
{
	public Background frozenBackground;

	public void HideFrozenBackground()
	{
		if(frozenBackground != null)
			frozenBackground.gameObject.SetActive(false);
	}

	public void ShowFrozenBackground()
	{
		if(frozenBackground != null)
			frozenBackground.gameObject.SetActive(true);
	}

}
