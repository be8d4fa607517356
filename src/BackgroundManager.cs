/*
 * Builds and scrolls the scenery behind the main location. That scenery is a chain of background
 * tiles, plus trees, mountains and clouds that spawn as the distance travelled passes per-mode
 * thresholds. RefreshGame runs on the game manager's refreshGame event; it tears everything down,
 * rebuilds it for the current mode and location, and starts a spawning loop that ticks once per
 * second. LateUpdate tints the sky toward the color of the active level mode. While the level
 * moves, LateUpdate also slides the tile chain right in villain mode and left otherwise, recycling
 * the tile that leaves view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;




public class BackgroundManager : GameClass 
{
	public Background[] evilBackgrounds;
	public Background[] goodBackgrounds;
	public MovingScenery goodMountain;
	public MovingScenery evilMountain;
	public Transform goodTree;
	public Transform evilTree;
	public Cloud[] goodClouds;
	public Cloud[] evilClouds;

	public SpriteRenderer sky;

	public Sprite goodSky;
	public Sprite evilSky;


	public List<Background> activeBackgrounds = new List<Background>();

	/// <summary>
	/// Distances at which the next tree or mountain of each mode may spawn; the cloud values are
	/// instead tick counters, lowered once per loop pass.
	/// </summary>
	double goodNextTree;
	double goodNextMountain;
	double goodNextCloud;
	
	double evilNextTree;
	double evilNextMountain;
	double evilNextCloud;

	/// <summary>
	/// 0 uses normal tree gaps, 1 dense gaps and 2 sparse gaps; the mode is rerolled when the
	/// distance reaches forestModeTarget.
	/// </summary>
	public int forestMode;
	double forestModeTarget;
	/// <summary>
	/// Kept so that tiles added later get the same frozen look.
	/// </summary>
	bool frozen;
	/// <summary>
	/// Blend factor for the sky color; the TurnSky methods reset it to 0 so the next color change
	/// eases in again.
	/// </summary>
	float skyChangeTime;

	void RefreshGame()
	{
		DestroyAllBackgrounds();
		// Stops the previous spawning loop so that only one runs after the rebuild.
		StopAllCoroutines();

		if(IsMainLocation())
		{
			InitializeMainLocationBackground();
			AddInitialScenery();
		}
		else
			InitializeSpecificLocationBackgrounds();



		StartCoroutine(AddScenery());
		ChangeSky();
		HideFrozen();
	}

	public void ShowFrozen()
	{
		frozen = true;
		for (int i = 0; i < activeBackgrounds.Count;i++)
		{
			activeBackgrounds[i].ShowFrozenBackground();
		}
	}

	public void HideFrozen()
	{
		frozen = false;
		for (int i = 0; i < activeBackgrounds.Count;i++)
		{
			activeBackgrounds[i].HideFrozenBackground();
		}
	}



	void DestroyAllBackgrounds()
	{
		// Destroying every tile also clears the frozen state.
		frozen = false;
		for (int i = 0; i < activeBackgrounds.Count;i++)
		{
			Destroy(activeBackgrounds[i].gameObject);
		}

		activeBackgrounds.Clear();
	}

	public void InitializeMainLocationBackground()
	{
		// Tiles sit 10 units apart, and index 0 is the tile that scrolls out first: the rightmost
		// in villain mode and the leftmost otherwise. LateUpdate relies on this order.
		if(InVillainMode())
		{
			AddBackground(new Vector3(5,-0.5f,0));
			AddBackground(new Vector3(-5,-0.5f,0));
			AddBackground(new Vector3(-15,-0.5f,0));
		}
		else
		{
			AddBackground(new Vector3(-15,-0.5f,0));
			AddBackground(new Vector3(-5,-0.5f,0));
			AddBackground(new Vector3(5,-0.5f,0));
		}
	}

	void InitializeSpecificLocationBackgrounds()
	{
		AddSpecificBackground(GetLocation().locationBackground, new Vector3(-5,-0.5f,0));

	}

	public void ChangeSky()
	{
		if(InVillainMode())
		{
			sky.sprite = evilSky;
		}
		else
		{
			sky.sprite = goodSky;
		}
	}

	public void AddInitialScenery()
	{
		// Random.Range with ints excludes its upper bound and is evaluated again at each loop
		// check, so the number of clouds and of trees varies from 1 to 3.
		for(int i = 0; i < Random.Range(1,4); i++)
		{
			if(InVillainMode())
			{
				Instantiate(evilClouds[Random.Range(0,evilClouds.Length)], new Vector3(8-i*3,Random.Range(1,4),0 ), Quaternion.identity);
			}
			else
			{
				Instantiate(goodClouds[Random.Range(0,goodClouds.Length)], new Vector3(-2+i*3,Random.Range(1,4),0), Quaternion.identity);
			}
		}

		// A gap of 0 sets the next-mountain threshold to the current distance, so the loop may add
		// another mountain right away.
		if(InVillainMode())
			AddScenery(ref evilNextMountain, 0,evilMountain.transform, new Vector3(Random.Range(-2,4),0 ,0));
		else	
			AddScenery(ref goodNextMountain, 0,goodMountain.transform, new Vector3(Random.Range(-4,2),0 ,0));

		for(int i = 0; i < Random.Range(1,4); i++)
		{
			if(InVillainMode())
			{
				AddTree(0,0,3-i*2);
			}
			else
			{
				AddTree(0,0,-3 + i*2);
			}

		}
	}

	void OnEnable()
	{	
		GetGameManager().refreshGame += RefreshGame;
	}
	
	void OnDisable()
	{	
		GetGameManager().refreshGame -= RefreshGame;
	}

	void OnDestroy()
	{
		GetGameManager().refreshGame -= RefreshGame;
	}


	IEnumerator AddScenery()
	{
		// Each pass waits one second and then starts a new copy of itself at the end, forming a
		// repeating loop that StopAllCoroutines ends.
		yield return new WaitForSeconds(1f);

		if(GetGameManager().GetDistance() >= forestModeTarget)
		{
			// Values 0 to 1 (20%) give a dense forest, 2 to 3 (20%) a sparse one, and the rest
			// normal; the choice holds for the next 25 distance.
			int randomForest = Random.Range(0,10);

			if(randomForest < 2)
				forestMode = 1;
			else
			if(randomForest < 4)
				forestMode = 2;
			else
				forestMode = 0;

			forestModeTarget = GetGameManager().GetDistance() + 25;
		}

		float minTreeGap = 1;
		float maxTreeGap = 6;
		if(forestMode == 1)
		{
			minTreeGap = 1;
			maxTreeGap = 2;
		}
		else
		if(forestMode == 2)
		{
			minTreeGap = 6;
			maxTreeGap = 20;
		}





		// New scenery enters from the side the world scrolls in from: x 5 in good mode and x -5 in
		// villain mode.
		int startPosition = 5;
		Cloud cloudToAdd = goodClouds[Random.Range(0,goodClouds.Length)];

		if(InVillainMode())
		{
			startPosition = -5;
			cloudToAdd = evilClouds[Random.Range(0,evilClouds.Length)];
		}

		AddTree(minTreeGap, maxTreeGap, startPosition);
		


		if(InVillainMode())
		{
			// Clouds are timed by loop passes, not by distance: Random.Range(6,10) gives one cloud
			// every 6 to 9 passes.
			evilNextCloud--;
			if(evilNextCloud <= 0)
			{
				Instantiate(cloudToAdd, new Vector3( startPosition ,Random.Range(1,4),0 ), Quaternion.identity);
				evilNextCloud = Random.Range(6,10);
			}
		}
		else
		{
			goodNextCloud--;
			if(goodNextCloud <= 0)
			{
				Instantiate(cloudToAdd, new Vector3( startPosition ,Random.Range(1,4),0 ), Quaternion.identity);
				goodNextCloud = Random.Range(6,10);
			}
		}


		AddMountain();
		StartCoroutine(AddScenery());
		
	}

	public void AddTree(float minTreeGap, float maxTreeGap, float xPosition)
	{
		Transform treeToAdd = goodTree;

		if(InVillainMode())
			treeToAdd = evilTree;

		Transform newTree = null;

		if(InVillainMode())	
			newTree = AddScenery(ref evilNextTree, Random.Range(minTreeGap, maxTreeGap),treeToAdd.transform, new Vector3(xPosition,0, 0));
		else
			newTree = AddScenery(ref goodNextTree, Random.Range(minTreeGap, maxTreeGap),treeToAdd.transform, new Vector3(xPosition,0, 0));

		if(newTree != null)
		{
			// Parenting to the newest tile makes the tree move with the chain and be destroyed
			// with that tile; with no tiles the tree stays unparented.
			if(activeBackgrounds.Count > 0)
				newTree.parent =  activeBackgrounds[activeBackgrounds.Count-1].transform;
			else
				Debug.Log("destroy tree");
		}

	}

	public void AddMountain()
	{
		MovingScenery mountainToAdd = goodMountain;
		
		int startPosition = 7;
		if(InVillainMode())
		{
			mountainToAdd = evilMountain;
			startPosition = -7;
		}		

		Transform newMountain = null;
		
		if(InVillainMode())	
			newMountain = AddScenery(ref evilNextMountain, Random.Range(10, 50),mountainToAdd.transform, new Vector3(startPosition,0, 0));
		else
			newMountain = AddScenery(ref goodNextMountain, Random.Range(10, 50),mountainToAdd.transform, new Vector3(startPosition,0, 0));

		if(newMountain != null)
		{
			float scale = Random.Range(0.7f, 1f);
			newMountain.localScale = new Vector3(scale, scale, scale);
		}
	}

	Transform AddScenery(ref double target, double gap,Transform objectToAdd, Vector3 newPosition)
	{
		Transform createdObject = null;

		// Spawns only once the distance reaches the threshold, then moves the threshold forward by
		// the gap. Example: target 12, distance 13 and gap 4 spawn an object and set the target to
		// 17; at distance 15 nothing spawns and null is returned.
		if(GetGameManager().GetDistance() >= target)
		{
			createdObject =  (Transform) Instantiate(objectToAdd, newPosition, Quaternion.identity);
			target = GetGameManager().GetDistance() + gap;
		}

		return createdObject;
	}

	public Background GetRandomBackground()
	{
		Background[] selectedBackgrounds = goodBackgrounds;
		
		if(InVillainMode())
			selectedBackgrounds = evilBackgrounds;
		
		Background selectedBackground = selectedBackgrounds[Random.Range(0,selectedBackgrounds.Length)];

		return selectedBackground;
	}

	public void AddBackground(Vector3 newPosition)
	{
		AddSpecificBackground(GetRandomBackground(), newPosition);
	}

	public void AddSpecificBackground(Background backgroundToAdd, Vector3 newPosition)
	{
		Transform backgroundTransform = (Transform)Instantiate(backgroundToAdd.transform, newPosition, Quaternion.identity);
		
		Background newBackground = backgroundTransform.GetComponent<Background>();

		// A new tile copies the current frozen state and joins the end of the chain.
		if(frozen)
			newBackground.ShowFrozenBackground();
		else
			newBackground.HideFrozenBackground();
		
		activeBackgrounds.Add(newBackground);
	}

	public void RemoveBackground()
	{
		Destroy(activeBackgrounds[0].gameObject);
		activeBackgrounds.RemoveAt(0);

		// The replacement goes to the far end of the chain; LateUpdate then places each tile at
		// 10-unit steps from index 0.
		if(InVillainMode())
			AddBackground(activeBackgrounds[0].transform.position + new Vector3(-10,0,0));
		else
			AddBackground(activeBackgrounds[activeBackgrounds.Count-1].transform.position + new Vector3(10,0,0));
	}




	public void TurnSkyToDoubleMode()
	{
		// Only restarts the blend; LateUpdate chooses the target color each frame.
		skyChangeTime = 0;
		

	}

	public void TurnSkyToGoldMode()
	{
		skyChangeTime = 0;
		
		
	}

	public void TurnSkyToNormalMode()
	{
		skyChangeTime = 0;

	}

	public void TurnSkyToDoomMode()
	{
		skyChangeTime = 0;
	}

	void LateUpdate()
	{
		if(!IsMainLocation())
			return;

		// Doom mode wins over gold rain, which wins over double mode; otherwise the sky goes back
		// to white. Each frame blends from the current color while the factor grows by twice the
		// frame time, so the target is reached after about half a second, and the factor then
		// stops growing.
		if(GetLevelManager().DoomMode())
		{
			sky.color = Color.Lerp(sky.color,  new Color32(80,0,0,255), skyChangeTime);
			if(skyChangeTime < 1)
			{
				skyChangeTime += Time.deltaTime*2;
			}
		}
		else
		if(GetLevelManager().GoldRainMode())
		{
			sky.color = Color.Lerp(sky.color,  new Color32(255,192,28,255), skyChangeTime);
			if(skyChangeTime < 1)
			{
				skyChangeTime += Time.deltaTime*2;
			}
		}
		else
		if(GetLevelManager().IsInDoubleMode())
		{
			sky.color = Color.Lerp(sky.color,  new Color32(255,0,26,255), skyChangeTime);
			if(skyChangeTime < 1)
			{
				skyChangeTime += Time.deltaTime*2;
			}
		}
		else
		{
			sky.color = Color.Lerp(sky.color,  Color.white, skyChangeTime);
			if(skyChangeTime < 1)
			{
				skyChangeTime += Time.deltaTime*2;
			}
		}


		if(GetLevelManager().IsMoving())
		{
			if(InVillainMode())
			{
				if(activeBackgrounds.Count > 0)
				{
					// The check comes before the move, so a tile is recycled on the frame after it
					// passes x 15 (x -25 in good mode).
					if(activeBackgrounds[0].transform.position.x > 15)
						RemoveBackground();

					activeBackgrounds[0].transform.Translate(Vector3.right *Time.deltaTime *GetLevelManager().GetMoveSpeed());

					// Only index 0 is moved; every other tile is placed at a fixed 10-unit offset
					// from it so the chain has no gaps.
					for (int i = 1; i < activeBackgrounds.Count;i++)
					{
						activeBackgrounds[i].transform.position = activeBackgrounds[0].transform.position + new Vector3(-10*i,0,0);
					}
				}

			}
			else
			{
				if(activeBackgrounds[0].transform.position.x < -25)
					RemoveBackground();

				activeBackgrounds[0].transform.Translate(Vector3.left *Time.deltaTime *GetLevelManager().GetMoveSpeed());

				for (int i = 1; i < activeBackgrounds.Count;i++)
				{
					activeBackgrounds[i].transform.position = activeBackgrounds[0].transform.position + new Vector3(10*i,0,0);
				}
			}
		}
	}
}
