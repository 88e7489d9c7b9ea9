// Stand-in for the Spine runtime, not a rebuild: only what HeadController calls.
using System.Collections.Generic;

namespace Spine
{
    public class Bone
    {
        public string name;
        public Bone parent;
        public float X, Y, Rotation, WorldX, WorldY;
    }

    // Bones are listed parents first.
    public class Skeleton
    {
        public readonly List<Bone> bones = new();

        public Bone FindBone(string name) => bones.Find(b => b.name == name);

        public void UpdateWorldTransform()
        {
            foreach (var b in bones)
            {
                b.WorldX = b.X + (b.parent?.WorldX ?? 0);
                b.WorldY = b.Y + (b.parent?.WorldY ?? 0);
            }
        }
    }

    public class AnimationState { }
}

namespace Spine.Unity
{
    // Hands its skeleton on; the art is missing, so it is a placeholder head with its jaw.
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public AnimationState AnimationState = new();
        public Skeleton Skeleton = new();

        public SkeletonAnimation()
        {
            var head = new Bone { name = "bone", X = -0.4f, Y = 0.3f };
            Skeleton.bones.AddRange(new[] { head, new Bone { name = "bone2", parent = head, X = -0.3f, Y = -0.2f } });
            Skeleton.UpdateWorldTransform();
        }
    }
}
