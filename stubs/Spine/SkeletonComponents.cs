// Stand-in for the Spine Unity runtime: skeleton components, data asset, attributes and extensions (not the real library).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public abstract class SpineAttributeBase : PropertyAttribute
    {
        public string dataField = "";
        public string startsWith = "";
        public bool includeNone = true;
        public bool fallbackToTextField = false;
    }

    public interface ISkeletonComponent
    {
    }

    public class SkeletonDataAsset : ScriptableObject
    {
    }

    public class SkeletonRenderer : MonoBehaviour, ISkeletonComponent
    {
        [NonSerialized] public Skeleton skeleton;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public virtual void Awake()
        {
            Initialize(false);
        }

        public virtual void Initialize(bool overwrite)
        {
            if (skeleton != null && !overwrite) return;
            // Builds a blank skeleton without any data asset, whereas Spine's SkeletonRenderer
            // reads skeletonDataAsset and leaves skeleton null when none is set.
            skeleton = new Skeleton();
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized] Spine.AnimationState state;
        public float timeScale = 1f;

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (skeleton != null && state != null && !overwrite) return;
            base.Initialize(true);
            state = new Spine.AnimationState();
        }

        public virtual void Update()
        {
            if (state != null) state.Update(Time.deltaTime * timeScale);
        }
    }

    public class SkeletonGraphic : MaskableGraphic, ISkeletonComponent
    {
        public float timeScale = 1f;
        public bool unscaledTime;
        [NonSerialized] Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Initialize(false);
        }

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            // Spine's SkeletonGraphic also needs a skeletonDataAsset before it makes a state; here
            // the state is made without one.
            state = new Spine.AnimationState();
        }

        public virtual void Update()
        {
            if (state != null) state.Update((unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale);
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.R = color.r;
            skeleton.G = color.g;
            skeleton.B = color.b;
            skeleton.A = color.a;
        }
    }
}
