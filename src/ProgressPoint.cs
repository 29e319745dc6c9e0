/*
 * Holds the number a checkpoint trigger carries; Planet gives it 1.
 */
using UnityEngine;

public class ProgressPoint : MonoBehaviour
{
    public int pointnumber;
}
