/*
 * Asset linking one InControl device style to a ControllerIcon through read-only properties; the
 * style is Unknown until set in the inspector.
 */
using InControl;
using UnityEngine;


[CreateAssetMenu(fileName = "ControllerIconSO", menuName = "Scriptable Objects/Controller/Controller Icon SO", order = 1)]
public class TG_ControllerIconSO : ScriptableObject
{
    public InputDeviceStyle InputDeviceStyle => _inputDeviceStyle;
    public ControllerIcon ControllerIcon => _controllerIcon;

    [SerializeField] private InputDeviceStyle _inputDeviceStyle = InputDeviceStyle.Unknown;
    [SerializeField] private ControllerIcon _controllerIcon;
}
