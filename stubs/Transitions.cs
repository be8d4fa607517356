// Stand-in for the transitions asset (Beautiful Transitions) whose helpers are in
// src/AldaLix/BeautifulTransitions: screen and camera fades and wipes. They keep the real timing
// (a delay, then Progress moves over the duration) but draw nothing: no real rendering here.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AldaLix.BeautifulTransitions.Scripts.Transitions
{
    /// <summary>Settings of one direction (in or out) of a fade.</summary>
    [System.Serializable]
    public class TransitionConfig
    {
        public const float DefaultDuration = 0.5f;

        /// <summary>Seconds to wait before the transition starts moving.</summary>
        public float Delay = 0f;
        /// <summary>Seconds the transition takes once it moves.</summary>
        public float Duration = DefaultDuration;
        /// <summary>The colour the screen is covered with.</summary>
        public Color Color = Color.black;
        /// <summary>Picture the screen is covered with, or null for the plain colour.</summary>
        public Texture Texture;
    }

    /// <summary>Settings of a wipe: a fade that also has a mask texture giving its shape.</summary>
    [System.Serializable]
    public class WipeConfig : TransitionConfig
    {
        public Texture MaskTexture;
    }

    public abstract class TransitionBase : MonoBehaviour
    {
        /// <summary>How far the screen is covered: 0 = clear, 1 = covered.</summary>
        public float Progress;

        // Simulated time adds up in floats, so "duration reached" allows this much rounding; the
        // transition then ends on the frame its time is up.
        private const float TimeTolerance = 0.0001f;

        [System.NonSerialized] private IEnumerator _running;

        public bool IsCovered
        {
            get { return Progress >= 1f; }
        }

        /// <summary>True from TransitionOut/TransitionIn until that transition has ended.</summary>
        public bool IsTransitioning
        {
            get { return _running != null; }
        }

        public abstract TransitionConfig GetInConfig();
        public abstract TransitionConfig GetOutConfig();

        /// <summary>Stops any running transition and sets the start of the out transition: clear.</summary>
        public void InitTransitionOut()
        {
            Stop();
            Progress = 0f;
        }

        /// <summary>Covers the screen: Progress 0 to 1 over the out config's delay and duration.</summary>
        public void TransitionOut()
        {
            Run(0f, 1f, GetOutConfig());
        }

        /// <summary>Uncovers the screen: Progress 1 to 0 over the in config's delay and duration.</summary>
        public void TransitionIn()
        {
            Run(1f, 0f, GetInConfig());
        }

        private void Run(float from, float to, TransitionConfig config)
        {
            Stop();
            Progress = from;
            _running = Animate(from, to, config);
            StartCoroutine(_running);
        }

        private void Stop()
        {
            if (_running != null)
            {
                StopCoroutine(_running);
                _running = null;
            }
        }

        private IEnumerator Animate(float from, float to, TransitionConfig config)
        {
            if (config.Delay > 0f)
            {
                yield return new WaitForSeconds(config.Delay);
            }

            var start = Time.time;
            while (Time.time - start < config.Duration - TimeTolerance)
            {
                Progress = Mathf.Lerp(from, to, (Time.time - start) / config.Duration);
                yield return null;
            }

            Progress = to;
            _running = null;
        }
    }

    /// <summary>A transition whose in and out settings are of type TConfig.</summary>
    public abstract class ConfiguredTransition<TConfig> : TransitionBase where TConfig : TransitionConfig, new()
    {
        public TConfig InConfig = new TConfig();
        public TConfig OutConfig = new TConfig();

        public override TransitionConfig GetInConfig()
        {
            return InConfig;
        }

        public override TransitionConfig GetOutConfig()
        {
            return OutConfig;
        }
    }

    public static class TransitionHelper
    {
        /// <summary>The longest delay + duration of the transitions' out configs (0 for none).</summary>
        public static float GetTransitionOutTime(List<TransitionBase> transitionBases)
        {
            var longest = 0f;
            foreach (var transitionBase in transitionBases)
            {
                var config = transitionBase.GetOutConfig();
                longest = Mathf.Max(longest, config.Delay + config.Duration);
            }
            return longest;
        }
    }
}

namespace AldaLix.BeautifulTransitions.Scripts.Transitions.Screen
{
    public class FadeScreen : ConfiguredTransition<TransitionConfig>
    {
    }

    public class WipeScreen : ConfiguredTransition<WipeConfig>
    {
    }
}

namespace AldaLix.BeautifulTransitions.Scripts.Transitions.Camera
{
    public class FadeCamera : ConfiguredTransition<TransitionConfig>
    {
    }

    public class WipeCamera : ConfiguredTransition<WipeConfig>
    {
    }
}
