/*
 * Records the object's starting world position in Awake so butterflies can fly back there.
 */
using UnityEngine;

public class LetterButterflyController : MonoBehaviour
{
    public Vector3 initialPosition;

    private void Awake()
    {
        initialPosition = gameObject.transform.position;
    }
}
