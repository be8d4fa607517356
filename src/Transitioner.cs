/*
 * Plays full-screen transitions by copying one color and one image onto the fade and wipe
 * components, choosing a fade or a random wipe mask, transitioning out, waiting, and transitioning
 * back in. The image depends on the mode: battle art in boss or battle mode, a random evil image
 * in villain mode, and a random good image otherwise.
 */
using UnityEngine;
using System.Collections;

using Texture = UnityEngine.Texture;
using Color = UnityEngine.Color;

using AldaLix.BeautifulTransitions.Scripts.Transitions.Camera;
using AldaLix.BeautifulTransitions.Scripts.Transitions.Screen;
using AldaLix.BeautifulTransitions.Scripts.Transitions;
using System.Collections.Generic;

public class Transitioner : GameClass
{
    public FadeCamera FadeCamera;
    public FadeScreen FadeScreen;
    public WipeCamera WipeCamera;
    public WipeScreen WipeScreen;

    public Texture2D[] goodTextures;
    public Texture2D[] evilTextures;
    public Texture2D battleTexture;
    public Texture2D[] WipeTextures;

    /// <summary>
    /// 0 means a fade; any n of 1 or more uses WipeTextures[n - 1] as the wipe mask.
    /// </summary>
    private int _effect;
    private bool _showTexture = true;
    private Color _color = Color.white;

    public void SetEffect(int effect)
    {
        _effect = effect;
    }

    private void SetColor(Color color)
    {
        _color = color;
        WipeCamera.InConfig.Color = _color;
        WipeCamera.OutConfig.Color = _color;
        WipeScreen.InConfig.Color = _color;
        WipeScreen.OutConfig.Color = _color;
        FadeCamera.InConfig.Color = _color;
        FadeCamera.OutConfig.Color = _color;
        FadeScreen.InConfig.Color = _color;
        FadeScreen.OutConfig.Color = _color;
    }

    /// <summary>
    /// Picks a fresh random image on every call, so each Play can differ; when showTexture is
    /// false, every config gets a null texture.
    /// </summary>
    public void SetShowTexture(bool showTexture)
    {
        _showTexture = showTexture;

        Texture2D newTexture = goodTextures[Random.Range(0, goodTextures.Length)];
        if (GetGameManager().IsInBossMode())
        {
            newTexture = battleTexture;
        }
        else if (GetLevelManager().IsInBattleMode())
        {
            newTexture = battleTexture;
        }
        else if (InVillainMode())
        {
            newTexture = evilTextures[Random.Range(0, evilTextures.Length)];
        }

        Texture2D texture = _showTexture ? newTexture : null;
        WipeCamera.InConfig.Texture = texture;
        WipeCamera.OutConfig.Texture = texture;
        WipeScreen.InConfig.Texture = texture;
        WipeScreen.OutConfig.Texture = texture;
        FadeCamera.InConfig.Texture = texture;
        FadeCamera.OutConfig.Texture = texture;
        FadeScreen.InConfig.Texture = texture;
        FadeScreen.OutConfig.Texture = texture;
    }

    public void SetWipeTexture()
    {
        if (_effect < 1)
        {
            return;
        }

        if (_effect - 1 > WipeTextures.Length)
        {
            return;
        }

        Texture2D texture = WipeTextures[_effect - 1];

        WipeCamera.InConfig.MaskTexture = texture;
        WipeCamera.OutConfig.MaskTexture = texture;
        WipeScreen.InConfig.MaskTexture = texture;
        WipeScreen.OutConfig.MaskTexture = texture;
    }

    public void Play()
    {
        SetShowTexture(_showTexture);
        SetColor(_color);

        float extraTime = 0;
        if (GetLevelManager().IsInBattleMode())
        {
            extraTime = 2.0f;
        }

        // Unity's integer Random.Range excludes its upper bound, so with four wipe textures the
        // effect is 1 to 3. Battle mode then forces the fade and adds a 2 s hold.
        SetEffect(Random.Range(1, WipeTextures.Length));
        if (GetLevelManager().IsInBattleMode())
        {
            SetEffect(0);
        }

        if (_effect == 0)
        {
            StartCoroutine(PlayInternal(FadeScreen, extraTime));
        }
        else
        {
            StartCoroutine(PlayInternal(WipeScreen, extraTime));
        }
    }

    /// <summary>
    /// Only the passed transition is timed; its out time plus extraTime is how long the code waits
    /// before TransitionIn.
    /// </summary>
    public IEnumerator PlayInternal(TransitionBase transitionBase, float extraTime)
    {
        // apply the settings before doing the transitions
        SetColor(_color);
        SetShowTexture(_showTexture);
        SetWipeTexture();
        List<TransitionBase> allObjectsToTransition = new List<TransitionBase>();
        allObjectsToTransition.Add(transitionBase);
        
        var transitionTime = TransitionHelper.GetTransitionOutTime(allObjectsToTransition);
        transitionBase.InitTransitionOut();
        transitionBase.TransitionOut();
        // after the transition time has been reached, start the transition in effect
        yield return new WaitForSeconds(transitionTime + extraTime);
        transitionBase.TransitionIn();
    }
}
