/*
 * Scrolls a scenery object sideways while the level is moving on the main location, and destroys
 * it past an edge or when refreshGame fires. In villain mode it moves right and is removed beyond
 * x 15; otherwise it moves left and is removed beyond x -25. Speed is the level's move speed
 * divided by divide, so a move speed of 4 with divide 2 gives 2 units per second.
 */
using UnityEngine;

public class MovingScenery : GameClass
{
    public float divide = 2.0f;

    void Start()
    {
        GameManager.gameManager.refreshGame += DestroyScenery;
    }

    void OnDestroy()
    {
        GameManager.gameManager.refreshGame -= DestroyScenery;
    }

    void OnEnable()
    {
        if (GetGameManager() != null)
        {
            GameManager.gameManager.refreshGame += DestroyScenery;
        }
    }

    void OnDisable()
    {
        // Unsubscribing on disable and destroy stops refreshGame from calling DestroyScenery on an
        // object that has already been removed.
        GameManager.gameManager.refreshGame -= DestroyScenery;
    }

    void DestroyScenery()
    {
        Destroy(gameObject);
    }

    void LateUpdate()
    {
        if (IsMainLocation() == false)
        {
            return;
        }
        if (GetLevelManager().IsMoving() == true)
        {
            if (InVillainMode() == true)
            {
                if (transform.position.x > 15.0f)
                {
                    Destroy(gameObject);
                }
                transform.Translate(Vector3.right * Time.deltaTime * GetLevelManager().GetMoveSpeed() / divide);
            }
            else
            {
                if (transform.position.x < -25.0f)
                {
                    Destroy(gameObject);
                }
                transform.Translate(Vector3.left * Time.deltaTime * GetLevelManager().GetMoveSpeed() / divide);
            }
        }
    }
}
