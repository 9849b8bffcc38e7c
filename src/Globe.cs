/*
 * Holds the scene name that the Loading scene loads next, shared across scenes.
 */
using UnityEngine;

public class Globe : MonoBehaviour
{
    public static string loadName;
}
