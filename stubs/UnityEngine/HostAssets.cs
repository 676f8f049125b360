// Stand-in host API for assets: objects registered under a Resources path, and the animation assets
// (clips with a length, controllers with clips) that Unity's editor would make.
namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>What Resources.Load(path) returns from now on; a GameObject becomes a prefab (inactive, outside the scene).</summary>
        public static void Register(string path, Object asset) => Resources.Register(path, asset);

        /// <summary>An animation clip of that name and length in seconds.</summary>
        public static AnimationClip CreateClip(string name, float length) => new AnimationClip { name = name, length = length };

        /// <summary>An animator controller whose states are these clips (a state has its clip's name).</summary>
        public static RuntimeAnimatorController CreateAnimatorController(params AnimationClip[] clips) =>
            new RuntimeAnimatorController { animationClips = clips ?? new AnimationClip[0] };

        static partial void ResetAssets()
        {
            Resources.Clear();
            Physics2D.Reset();
            Animator.all.Clear();
            AudioListener.volume = 1;
            RenderTexture.active = null;
        }
    }
}
