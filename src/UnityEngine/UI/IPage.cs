/*
 * Contract for paged components: a looping flag and index-based page display.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public interface IPage
    {
        bool PageIsLoop();
        void ShowPage(int index);
    }
}
