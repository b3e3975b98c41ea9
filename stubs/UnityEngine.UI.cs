// Stand-in for Unity's UI, events and navigation (UnityEngine.UI, UnityEngine.Events, UnityEngine.AI,
// UnityEngine.SceneManagement), which can't run here: plain components that hold what the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (Action call in listeners)
            {
                call();
            }
        }
    }
}

namespace UnityEngine.AI
{
    // Walks straight toward its destination at its speed each frame while enabled.
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        bool hasDestination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        void Update()
        {
            Vector3 toGo = destination - transform.position;
            float step = speed * Time.deltaTime;
            if (hasDestination)
            {
                transform.position = toGo.magnitude <= step ? destination : transform.position + toGo * (step / toGo.magnitude);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
}
