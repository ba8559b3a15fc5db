/*
 * Forwards Unity's OnGUI calls to a Reporter component on the same GameObject.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
    private Reporter reporter;

    private void Awake()
    {
        // Fetched once; without a Reporter on this object, OnGUI would throw on the null
        // reference.
        reporter = gameObject.GetComponent<Reporter>();
    }
    private void OnGUI()
    {
        reporter.OnGUIDraw();
    }

}
