// Stand-in for spine-unity (Spine.Unity): the skeleton component, its data asset and the bone follower; nothing is drawn.
using System;
using System.IO;
using UnityEngine;

namespace Spine.Unity
{
    public interface ISkeletonAnimation
    {
    }

    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

    // The skeleton data is the asset's own data file, Data/SkeletonDataAsset/<asset name>.json in Application.dataPath.
    public class SkeletonDataAsset : ScriptableObject
    {
        [NonSerialized]
        private SkeletonData skeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            // A missing file gives empty skeleton data rather than the null that spine-unity
            // gives.
            return skeletonData ??= SkeletonData.Load(Path.Combine(Application.dataPath, "Data", nameof(SkeletonDataAsset), name + ".json"), quiet);
        }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonAnimation : MonoBehaviour, ISkeletonAnimation
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized]
        public Skeleton skeleton;
        [NonSerialized]
        private AnimationState state;
        public event UpdateBonesDelegate UpdateComplete;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public string AnimationName => AnimationState?.GetCurrent(0)?.Animation.Name;

        public virtual void Awake()
        {
            if (!GetComponent<MeshRenderer>())
                gameObject.AddComponent<MeshRenderer>();
            Initialize(false);
        }

        public virtual void Initialize(bool overwrite)
        {
            if (skeleton != null && !overwrite)
                return;
            skeleton = null;
            state = null;
            if (skeletonDataAsset == null)
                return;
            SkeletonData data = skeletonDataAsset.GetSkeletonData(false);
            skeleton = new Skeleton(data);
            state = new AnimationState(data);
        }

        protected virtual void Update()
        {
            if (state == null)
                return;
            // Only the animation state advances: unlike spine-unity, no animation is applied to
            // the skeleton, so its bones and slots keep their poses.
            state.Update(Time.deltaTime);
            UpdateComplete?.Invoke(this);
        }

        // Spine draws the skeleton's mesh here: nothing to draw.
        public virtual void LateUpdate()
        {
        }
    }

    // Keeps its object on the named bone of the skeleton.
    public class BoneFollower : MonoBehaviour
    {
        public SkeletonAnimation skeletonRenderer;
        public string boneName;

        public bool SetBone(string name)
        {
            boneName = name;
            return skeletonRenderer && skeletonRenderer.Skeleton?.FindBone(name) != null;
        }

        private void LateUpdate()
        {
            Bone bone = skeletonRenderer ? skeletonRenderer.Skeleton?.FindBone(boneName) : null;
            if (bone != null)
                transform.position = skeletonRenderer.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0f));
        }
    }
}
