/*
 * Copies a character's look onto a set of UI images: each body-part image takes the sprite,
 * enabled state and active state of the matching renderer on a skeleton. The SetTo methods then
 * swap single parts for cheat looks, so they must run after SetImage or it overwrites them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharacterIcon : GameClass
{
    public Image head;
    public Image hurtFace;
    public Image helm;
    public Image shoulder;
    public Image body;
    public Image mainHand;
    public Image mainItem;
    public Image offHand;
    public Image offItem;
    public Image legs;
    public Image mainFoot;
    public Image offFoot;

    public void SetToStarWars()
    {
        mainItem.sprite = GetCheatManager().GetRandomLightSaber();
    }

    public void SetToCrown()
    {
        helm.sprite = GetCheatManager().GetCrown();
    }

    public void SetToAnimal()
    {
        helm.sprite = GetCheatManager().GetRandomAnimal();
    }

    /// <summary>
    /// Puts the skeleton's cheeky body and legs sprites in place of the normal ones.
    /// </summary>
    public void SetToCheeky(Skeleton skeleton)
    {
        body.sprite = skeleton.cheekyTop;
        legs.sprite = skeleton.cheekyBottom;
    }

    /// <summary>
    /// A null skeleton leaves every image as it was.
    /// </summary>
    public void SetImage(Skeleton skeleton)
    {
        if (skeleton != null)
        {
            SetSprite(ref head, skeleton.head);
            SetSprite(ref hurtFace, skeleton.hurtFace);
            SetSprite(ref helm, skeleton.helm);
            SetSprite(ref shoulder, skeleton.shoulder);
            SetSprite(ref body, skeleton.body);
            SetSprite(ref mainHand, skeleton.mainHand);
            SetSprite(ref mainItem, skeleton.mainItem);
            SetSprite(ref offHand, skeleton.offHand);
            SetSprite(ref offItem, skeleton.offItem);
            SetSprite(ref legs, skeleton.legs);
            SetSprite(ref mainFoot, skeleton.mainFoot);
            SetSprite(ref offFoot, skeleton.offFoot);
        }
    }

    /// <summary>
    /// The renderer's enabled state drives Image.enabled and its activeSelf drives the image
    /// object's active state, each on its own. The sprite is copied only while the renderer is
    /// enabled, and a null renderer hides the image both ways.
    /// </summary>
    public void SetSprite(ref Image imageToSet, SpriteRenderer spriteRenderer)
    {
        if (spriteRenderer != null)
        {
            if (spriteRenderer.enabled)
            {
                imageToSet.enabled = true;
                imageToSet.sprite = spriteRenderer.sprite;
            }
            else
            {
                imageToSet.enabled = false;
            }

            if (spriteRenderer.gameObject.activeSelf)
            {
                imageToSet.gameObject.SetActive(true);
            }
            else
            {
                imageToSet.gameObject.SetActive(false);
            }
        }
        else
        {
            imageToSet.enabled = false;
            imageToSet.gameObject.SetActive(false);
        }
    }
}
