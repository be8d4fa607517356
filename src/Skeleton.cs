/*
 * Dresses a character made of twelve sprite parts and lets cheats restyle it. Awake records each
 * part's starting sprite, so ResetSkeleton can restore that look before ApplyCheats lays a cheat
 * over it; a sheep cheat instead copies sprites and visibility from another skeleton used as a
 * template. SetSkeleton binds the parts again by child object name, and Fade drives every part
 * except the head toward transparent over about a second of calls, with the head hidden at once.
 */
using UnityEngine;

public class Skeleton : GameClass {

    public SpriteRenderer head;
    public SpriteRenderer hurtFace;
    public SpriteRenderer helm;
    public SpriteRenderer shoulder;
    public SpriteRenderer body;
    public SpriteRenderer mainHand;
    public SpriteRenderer mainItem;
    public SpriteRenderer offHand;
    public SpriteRenderer offItem;
    public SpriteRenderer legs;
    public SpriteRenderer mainFoot;
    public SpriteRenderer offFoot;

    public Sprite cheekyTop;
    public Sprite cheekyBottom;

    public int minDistance;
    /// <summary>
    /// Elapsed fade time. Fade advances it and nothing in this class resets it, so after a second
    /// of calls every faded part stays at alpha 0.
    /// </summary>
    float t;

    /// <summary>
    /// Starting sprites captured in Awake. ResetSkeleton restores from these, so they keep the look
    /// of the parts wired in at Awake even after SetSkeleton rebinds the parts.
    /// </summary>
    Sprite backUpHead;
    Sprite backUpHurtFace;
    Sprite backUpHelm;
    Sprite backUpShoulder;
    Sprite backUpBody;
    Sprite backUpMainHand;
    Sprite backUpMainItem;
    Sprite backUpOffHand;
    Sprite backUpOffItem;
    Sprite backUpLegs;
    Sprite backUpMainFoot;
    Sprite backUpOffFoot;

    void Awake(){
        backUpHead = head.sprite;
        backUpHurtFace = hurtFace.sprite;
        backUpHelm = helm.sprite;
        backUpShoulder = shoulder.sprite;
        backUpBody = body.sprite;
        backUpMainHand = mainHand.sprite;
        backUpMainItem = mainItem.sprite;
        backUpOffHand = offHand.sprite;
        backUpOffItem = offItem.sprite;
        backUpLegs = legs.sprite;
        backUpMainFoot = mainFoot.sprite;
        backUpOffFoot = offFoot.sprite;
    }
    
    /// <summary>
    /// Binds each part to the renderer on the child with that exact name. Each name must match an
    /// active child that has a renderer, since ResetSkeleton and ApplyCheats use the parts without
    /// null checks.
    /// </summary>
    public void SetSkeleton(){
        head = GetChildGameObject ("Head");
        hurtFace = GetChildGameObject ("HurtFace");
        helm = GetChildGameObject ("Helm");
        shoulder = GetChildGameObject ("Shoulder");
        body = GetChildGameObject ("Body");
        mainHand = GetChildGameObject ("MainHand");
        mainItem = GetChildGameObject ("MainItem");
        offHand = GetChildGameObject ("OffHand");
        offItem = GetChildGameObject ("OffItem");
        legs = GetChildGameObject ("Legs");
        mainFoot = GetChildGameObject ("MainFoot");
        offFoot = GetChildGameObject ("OffFoot");
    }

    /// <summary>
    /// Resets first so no earlier cheat remains, then applies at most one head look: the sheep swap
    /// wins over the crown, which wins over a random animal helm. The outfit and lightsaber cheats
    /// are applied after that, so they also show on a sheep.
    /// </summary>
    public void ApplyCheats(){
        bool starwars = GetCheatManager().GetCheatByID(CheatID.CheatStarwars).IsCheatActive();
        bool cheekyMode = GetCheatManager().GetCheatByID(CheatID.CheatCheekyMode).IsCheatActive();
        bool sheepMode = GetCheatManager().GetCheatByID(CheatID.CheatSheep).IsCheatActive();
        bool crown = GetCheatManager().GetCheatByID(CheatID.CheatCrown).IsCheatActive();
        bool furries = GetCheatManager().GetCheatByID(CheatID.CheatFurries).IsCheatActive();

        ResetSkeleton();

        if (sheepMode){
            SwapSkeleton (GetEntityManager().sheepSkeleton);
        }else if (crown){
            helm.sprite = GetCheatManager().GetCrown();
            helm.enabled = true;
        }else if (furries){
            helm.sprite = GetCheatManager().GetRandomAnimal();
            helm.enabled = true;
        }

        if (cheekyMode){
            body.enabled = true;
            legs.enabled = true;
            body.sprite = cheekyTop;
            legs.sprite = cheekyBottom;
        }

        if (starwars){
            mainItem.sprite = GetCheatManager().GetRandomLightSaber();
            mainItem.enabled = true;
        }
    }

    /// <summary>
    /// A stored null sprite hides that part, and any other part is shown again, also one that a
    /// sheep swap switched off. The hurt face is hidden no matter what.
    /// </summary>
    public void ResetSkeleton(){
        SwapPartBySprite (head, backUpHead);
        SwapPartBySprite (hurtFace, backUpHurtFace);
        SwapPartBySprite (helm, backUpHelm);
        SwapPartBySprite (shoulder, backUpShoulder);
        SwapPartBySprite (body, backUpBody);
        SwapPartBySprite (mainHand, backUpMainHand);
        SwapPartBySprite (mainItem, backUpMainItem);
        SwapPartBySprite (offHand, backUpOffHand);
        SwapPartBySprite (offItem, backUpOffItem);
        SwapPartBySprite (legs, backUpLegs);
        SwapPartBySprite (mainFoot, backUpMainFoot);
        SwapPartBySprite (offFoot, backUpOffFoot);
        hurtFace.enabled = false;
    }

    public void SwapPartBySprite (SpriteRenderer bodyPart, Sprite spriteToSwap){
        if (spriteToSwap != null){
            bodyPart.gameObject.SetActive(true);
            bodyPart.enabled = true;
            bodyPart.sprite = spriteToSwap;
        }else{
            bodyPart.enabled = false;
        }
    }

    /// <summary>
    /// Copies each part's sprite, active state and enabled state from the template; a null template
    /// part only disables this part and leaves its sprite unchanged.
    /// </summary>
    public void SwapSkeleton(Skeleton newSkeleton){
        SwapSpecificPart (head, newSkeleton.head);
        SwapSpecificPart (hurtFace, newSkeleton.hurtFace);
        SwapSpecificPart (helm, newSkeleton.helm);
        SwapSpecificPart (shoulder, newSkeleton.shoulder);
        SwapSpecificPart (body, newSkeleton.body);
        SwapSpecificPart (mainHand, newSkeleton.mainHand);
        SwapSpecificPart (mainItem, newSkeleton.mainItem);
        SwapSpecificPart (offHand, newSkeleton.offHand);
        SwapSpecificPart (offItem, newSkeleton.offItem);
        SwapSpecificPart (legs, newSkeleton.legs);
        SwapSpecificPart (mainFoot, newSkeleton.mainFoot);
        SwapSpecificPart (offFoot, newSkeleton.offFoot);
    }

    public void SwapSpecificPart (SpriteRenderer bodyPart, SpriteRenderer bodyPartToSwap){
        if (bodyPartToSwap != null){
            
            bodyPart.sprite = bodyPartToSwap.sprite;
            if (bodyPartToSwap.gameObject.activeSelf){
                bodyPart.gameObject.SetActive(true);
            }else{
                bodyPart.gameObject.SetActive(false);
            }
            if (bodyPartToSwap.enabled){
                bodyPart.enabled = true;
            }else{
                bodyPart.enabled = false;
            }
        }else
        {
            bodyPart.enabled = false;
        }
    }

    /// <summary>
    /// Call once per frame. Each call adds the frame time to t, and SmoothStep maps t from 0 to 1
    /// onto alpha from 1 to 0, so t = 0.5 gives 0.5 and t = 0.25 gives about 0.84. The head is made
    /// fully transparent on the first call instead of fading.
    /// </summary>
    public void Fade(){
        t += Time.deltaTime / 1;
        float alphaColor = Mathf.SmoothStep(1f, 0f, t);
        head.color = new Color(1f, 1f, 1f, 0f);
        FadeSprite (hurtFace, alphaColor);
        FadeSprite (helm, alphaColor);
        FadeSprite (shoulder, alphaColor);
        FadeSprite (body, alphaColor);
        FadeSprite (mainHand, alphaColor);
        FadeSprite (mainItem, alphaColor);
        FadeSprite (offHand, alphaColor);
        FadeSprite (offItem, alphaColor);
        FadeSprite (legs, alphaColor);
        FadeSprite (mainFoot, alphaColor);
        FadeSprite (offFoot, alphaColor);
    }

    /// <summary>
    /// Null parts are skipped, and the tint stays white, so only alpha changes.
    /// </summary>
    public void FadeSprite(SpriteRenderer spriteToFade, float alphaColor){
        if (spriteToFade != null){
            spriteToFade.color = new Color(1f, 1f, 1f, alphaColor);
        }
    }

    /// <summary>
    /// Called without arguments, GetComponentsInChildren lists only active objects, this one
    /// included, so an inactive child is not found; the first match in that order wins.
    /// </summary>
    public SpriteRenderer GetChildGameObject(string withName)
    {
        Transform[] ts = transform.GetComponentsInChildren<Transform>();
        foreach (Transform t in ts)
            if (t.gameObject.name == withName) return t.gameObject.GetComponent<SpriteRenderer> ();
        return null;
    }
}
