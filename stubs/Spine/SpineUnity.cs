// Stands in for spine-unity (Spine.Unity: SkeletonDataAsset, SkeletonAnimation, SkeletonGraphic): the data asset, the animation state and its time scale.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject { }

    // Initialize builds the animation state from the data asset (none without one).
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;
        public Spine.AnimationState state;

        void Awake() => Initialize(false);

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            state = skeletonDataAsset == null ? null : new Spine.AnimationState();
        }
    }

    // Initialize builds the animation state from the data asset (none without one) and plays the starting animation if set.
    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation;
        public bool startingLoop;
        Spine.AnimationState m_State;
        public Spine.AnimationState AnimationState => m_State;

        void Awake() => Initialize(false);

        public void Initialize(bool overwrite)
        {
            if (m_State != null && !overwrite) return;
            m_State = skeletonDataAsset == null ? null : new Spine.AnimationState();
            if (m_State != null && !string.IsNullOrEmpty(startingAnimation)) m_State.SetAnimation(0, startingAnimation, startingLoop);
        }
    }
}
