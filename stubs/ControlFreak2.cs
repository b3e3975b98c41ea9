// Stand-in for Control Freak 2, a touch input asset that can't be had here: its touch buttons
// release the same keys as the keyboard, so CF2Input reads Input.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKeyUp(KeyCode key)
        {
            return Input.GetKeyUp(key);
        }
    }

    public class TouchButtonSpriteAnimator : MonoBehaviour
    {
        public SpriteConfig spriteNeutral = new SpriteConfig();
    }

    public class SpriteConfig
    {
        public Sprite sprite;

        public override string ToString()
        {
            return sprite?.name;
        }
    }
}
