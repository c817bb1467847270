/*
 * Sways the held object sideways against horizontal mouse movement, easing it back toward its
 * starting local position. Its own Escape-toggled flag halts the sway, and that flag flips on the
 * same key as the pause menu.
 */
using UnityEngine;

public class BookSway : MonoBehaviour
{
    [SerializeField] private float amount;
    [SerializeField] private float smoothAmount;

    private bool isPaused;
    private Vector3 initialPos;
    // Start is called before the first frame update
    void Start()
    {
        isPaused = false;
        initialPos =  transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(!isPaused){
                isPaused = true;
            }else{
                isPaused = false;
            }
        }
        if(!isPaused)
            DoSway();
    }

    private void DoSway(){
        float mouseX = -Input.GetAxis("Mouse X") * amount;
        Vector3 finalPos = new Vector3(mouseX, 0, 0);

        // The target is the start position plus the offset, so amount 0.02 and Mouse X 5 put it
        // 0.1 units to the left.
        transform.localPosition = Vector3.Lerp(transform.localPosition, finalPos + initialPos, smoothAmount * Time.deltaTime);
    }
}
