// Stand-in for the mouse and keyboard on Unity's UI: the player's `click`, `type` and `show` lines, sent as Unity's input module sends them.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class PlayerInput
    {
        static GameObject hovered;
        /// <summary>What `show` prints of a game component's state that no text or control shows; the player sets it.</summary>
        public static System.Func<GameObject, string> GameState = go => null;

        /// <summary>Clicks the active object of that name; false when there is none or the pointer cannot reach it.</summary>
        public static bool Click(string name)
        {
            var go = Engine.SceneObjects().FirstOrDefault(g => g.name == name && Reachable(g));
            return go != null && Click(go);
        }

        /// <summary>A left click as Unity's input module sends it: exit and enter, deselect if the selection moves elsewhere, then down, up and click, each to the handler nearest up the hierarchy.</summary>
        public static bool Click(GameObject go)
        {
            if (go == null || !Reachable(go)) return false;
            var system = EventSystem.current;
            var data = new PointerEventData(system) { button = PointerEventData.InputButton.Left, position = go.transform.position };
            data.pointerCurrentRaycast = new RaycastResult { gameObject = go };
            Hover(go, data);
            if (system != null && ExecuteEvents.GetEventHandler<ISelectHandler>(go) != system.currentSelectedGameObject)
                system.SetSelectedGameObject(null, data);
            var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            var press = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? click;
            ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
            if (click != null && click == ExecuteEvents.GetEventHandler<IPointerClickHandler>(go))
                ExecuteEvents.Execute(click, data, ExecuteEvents.pointerClickHandler);
            return true;
        }

        /// <summary>Pointer exit to the objects the pointer leaves, enter to those it comes into, up to their common parent.</summary>
        static void Hover(GameObject go, PointerEventData data)
        {
            if (hovered != null && !Engine.gameObjects.Contains(hovered)) hovered = null;
            if (hovered == go) return;
            var now = go.GetComponentsInParent<Transform>(true);
            var before = hovered != null ? hovered.GetComponentsInParent<Transform>(true) : new Transform[0];
            foreach (var t in before.Where(t => !now.Contains(t))) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
            foreach (var t in now.Where(t => !before.Contains(t))) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            hovered = go;
        }

        /// <summary>Types the text into the selected input field; false when no input field is being edited.</summary>
        public static bool Type(string text)
        {
            var selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            var field = selected != null ? selected.GetComponent<InputField>() : null;
            return field != null && field.Type(text);
        }

        /// <summary>The active UI: one line per shown object with a text, a button, a toggle, a slider, another click handler, an input field or a game state, indented under the shown objects above it.</summary>
        public static List<string> Show()
        {
            var lines = new List<string>();
            foreach (var root in Engine.SceneObjects().Where(g => g.transform.parent == null && g.activeSelf))
                Show(root.transform, 0, lines);
            return lines;
        }

        static void Show(Transform t, int depth, List<string> lines)
        {
            var go = t.gameObject;
            if (!go.activeSelf || go.GetComponents<Canvas>().Any(c => !c.enabled) || go.GetComponents<CanvasGroup>().Any(g => g.enabled && g.alpha <= 0)) return;
            var line = Describe(go);
            if (line != null) lines.Add(new string(' ', 2 * depth++) + line);
            foreach (Transform child in t) Show(child, depth, lines);
        }

        static string Describe(GameObject go)
        {
            var parts = new List<string>();
            var button = go.GetComponent<Button>();
            if (button != null && button.enabled) parts.Add(button.IsInteractable() ? "[button]" : "[button, not interactable]");
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled) parts.Add(toggle.isOn ? "[toggle on]" : "[toggle off]");
            var slider = go.GetComponent<Slider>();
            if (slider != null && slider.enabled) parts.Add("[slider " + slider.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "]");
            if (parts.Count == 0 && go.GetComponents<IPointerClickHandler>().Any(h => !(h is Behaviour b) || b.enabled)) parts.Add("[clickable]");
            var state = GameState(go);
            if (state != null) parts.Add(state);
            var field = go.GetComponent<InputField>();
            if (field != null && field.enabled) parts.Add($"[input] \"{field.text}\"");
            var text = go.GetComponents<Graphic>().Where(g => g.enabled).Select(g => g is Text x ? x.text : g is TMP_Text y ? y.text : null).FirstOrDefault(s => !string.IsNullOrEmpty(s));
            if (text != null) parts.Add("\"" + text.Replace("\n", "\\n") + "\"");
            return parts.Count == 0 ? null : go.name + " " + string.Join(" ", parts);
        }

        /// <summary>Active, under no disabled canvas and no canvas group that lets raycasts through.</summary>
        internal static bool Reachable(GameObject go) =>
            go.activeInHierarchy && go.GetComponentsInParent<Canvas>(true).All(c => c.enabled)
            && go.GetComponentsInParent<CanvasGroup>(true).All(g => !g.enabled || g.blocksRaycasts);
    }
}
