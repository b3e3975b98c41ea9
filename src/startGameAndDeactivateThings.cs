/*
 * When mission 14 is selected, hides the main game items behind an intro animation, then after
 * 24.5 seconds restores them, shows the level object, restarts a tween, turns on night vision and
 * sets the objectives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class startGameAndDeactivateThings : MonoBehaviour
{
    public GameObject animationGameObject;
    public GameObject level9AGameObject;

    public GameObject[] MainGameItems;

    private void Start()
    {
        if (GameManager.instance.selectedMission == 14)
        {
            animationGameObject.SetActive(true);
            foreach (var item in MainGameItems)
            {
                item.SetActive(false);
            }
            // DeactivateThings runs once, 24.5 seconds later; in any other mission nothing is
            // scheduled and the scene stays as set up.
            Invoke(nameof(DeactivateThings), 24.5f);
        }
    }

    

    public void DeactivateThings()
    {
        foreach(var item in MainGameItems)
        {
            item.SetActive(true);
        }
        animationGameObject.SetActive(false);
        level9AGameObject.SetActive(true);
        // Relies on a DOTweenAnimation on this same GameObject carrying that id.
        GetComponent<DOTweenAnimation>().DORestartById("Start Mission 9");
        StartCoroutine(ShowObjectInMission9());
    }
    IEnumerator ShowObjectInMission9()
    {
        NightVisionScript.instance.DoNight();
        // The objective text appears two seconds after night vision starts.
        yield return new WaitForSeconds(2);
        ObjectivesScript.instance.SetObjectiveText("<color=orange>1. Kill</color> all the enemies and the <color=orange>boss</color>\n2. Avoid <color=orange>Cameras</color>\n3. <color=orange>Escape</color> the area");
    }
}
