// Stand-in for DOTween Pro's DOTweenAnimation (DG.Tweening), a tween asset that can't be had here:
// restarting a tween only marks it playing.
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id;
        public bool isPlaying;

        // Restarts the DOTweenAnimations with that id on the same GameObject.
        public void DORestartById(string id)
        {
            foreach (DOTweenAnimation tween in gameObject.components.OfType<DOTweenAnimation>().Where(tween => tween.id == id))
            {
                tween.isPlaying = true;
            }
        }
    }
}
