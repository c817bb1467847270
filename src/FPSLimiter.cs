/*
 * If limitFPS is set, Start caps Application.targetFrameRate at targetFPS once, and later changes
 * do nothing.
 */
using UnityEngine;

public class FPSLimiter : MonoBehaviour
{
    [Header("For development testing purposes only")]
    public bool limitFPS;
    public int targetFPS = 60;

    void Start()
    {
        if (limitFPS)
        {
            Application.targetFrameRate = targetFPS;
        }
    }
}
