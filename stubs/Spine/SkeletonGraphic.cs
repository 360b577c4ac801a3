// Stand-in for Spine-Unity's SkeletonGraphic (not the real Spine runtime): a component holding an AnimationState and a Skeleton made from its skeletonDataAsset.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        AnimationState state;
        Skeleton skeleton;
        SkeletonGraphic owner; // a copy made by Instantiate must not share the original's state

        void Init()
        {
            if ((object)owner == this && state != null) return;
            owner = this;
            state = new AnimationState(skeletonDataAsset, name);
            skeleton = new Skeleton();
        }

        public AnimationState AnimationState { get { Init(); return state; } }
        public Skeleton Skeleton { get { Init(); return skeleton; } }

        private void Update()
        {
            if ((object)owner == this && state != null)
                state.Update(Time.deltaTime);
        }
    }
}
