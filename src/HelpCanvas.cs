using UnityEngine;

public class HelpCanvas : MonoBehaviour
{
    private bool isEnabled = true;

    private void Start()
    {
        if (!isEnabled)
        {
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Any left click deactivates the object, which also stops this Update from running.
        if (Input.GetMouseButtonDown(0))
        {
            gameObject.SetActive(false);
            isEnabled = false;
        }
    }
}
