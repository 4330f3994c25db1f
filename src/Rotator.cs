/*
 * Spins a target transform about an axis at speed degrees per second, using scaled or unscaled
 * frame time.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Rotator : MonoBehaviour
{
    [SerializeField]
    Transform target;
    [SerializeField]
    float speed;
    [SerializeField]
    Vector3 axis;
    [SerializeField]
    bool scaleTime;

    Func<float> getter;

    /// <summary>
    /// The time source is chosen only here, so a change to scaleTime takes effect on the next
    /// enable.
    /// </summary>
    private void OnEnable()
    {
        if (scaleTime)
        {
            getter = () => GetScaled;
        }
        else
        {
            getter = () => GetUnscaled;
        }
    }

    float GetScaled { get { return speed * Time.deltaTime; } }
    float GetUnscaled { get { return speed * Time.unscaledDeltaTime; } }

    private void Update()
    {
        target.Rotate(axis, getter.Invoke());
    }
}
