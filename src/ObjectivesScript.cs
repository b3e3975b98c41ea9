/*
 * Awake publishes the objectives script through instance, and SetObjectiveText replaces the text
 * of its objective Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectivesScript : MonoBehaviour
{
    public static ObjectivesScript instance;
    public Text objectiveText;

    void Awake()
    {
        instance = this;
    }

    public void SetObjectiveText(string text)
    {
        objectiveText.text = text;
    }
}
