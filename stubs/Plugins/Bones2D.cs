// Stand-in for the Bones2D plug-in's Armature component (a skeletal 2D animation driven by the Animator on its object).
using UnityEngine;

namespace Bones2D
{
    public class Armature : MonoBehaviour
    {
        public int sortingOrder;

        /// <summary>The Animator of this object (null when it has none).</summary>
        public Animator animator
        {
            get { return GetComponent<Animator>(); }
        }
    }
}
