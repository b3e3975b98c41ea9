// Stand-in for the HUD asset's manager, which can't be had here: its list of HUDs, each shown or hidden.
using UnityEngine;

public class bl_HudManager : MonoBehaviour
{
    public static bl_HudManager instance;
    public HudInfo[] Huds;

    void Awake()
    {
        instance = this;
    }
}

public class HudInfo
{
    public bool Hide = true;

    public override string ToString()
    {
        return "Hide " + Hide;
    }
}
