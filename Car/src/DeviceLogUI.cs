/*
 * Holds a UI Text reference that is assigned in the editor.
 */
using UnityEngine;
using UnityEngine.UI;


public class DeviceLogUI : MonoBehaviour
{
    public Text textUI;
}
