/*
 * Logs "OnEnable" each time the component or its object becomes enabled.
 */
using UnityEngine;

public class TestOnDisable : MonoBehaviour
{
    void OnEnable()
    {
        print("OnEnable");
    }
}
