// Stand-in for Unity's engine API: the person's hand (tap, type) and eyes (dump) for the player program and tests, written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineInput
    {
        static bool Matches(GameObject g, string name)
        {
            if (g.name == name) return true;
            if (!name.Contains('/')) return false;
            var path = PathOf(g);
            return path == name.TrimStart('/') || path.EndsWith("/" + name.TrimStart('/'));
        }
        public static string PathOf(GameObject g)
        {
            var parts = new List<string>();
            for (var t = g.transform; t != null; t = t.parent) parts.Insert(0, t.gameObject.name);
            return string.Join("/", parts);
        }

        static bool Clickable(GameObject g) =>
            g.GetComponents<Component>().Any(c => (c is IPointerClickHandler || c is IPointerDownHandler || c is IPointerUpHandler) && (!(c is Behaviour b) || b.isActiveAndEnabled));

        // The active objects called NAME (or ending with the path NAME), in hierarchy order; the clickable ones first.
        public static List<GameObject> FindActive(string name)
        {
            var all = new List<GameObject>();
            foreach (var r in World.Roots()) Walk(r, g => { if (Matches(g, name)) all.Add(g); });
            return all.Where(Clickable).Concat(all.Where(g => !Clickable(g))).ToList();
        }
        static void Walk(GameObject g, Action<GameObject> visit)
        {
            if (!g.activeInHierarchy) return;
            visit(g);
            foreach (var c in g.transform.children.ToArray()) Walk(c.gameObject, visit);
        }

        // A tap on the active object NAME: pointer down, up and click go to it (or its nearest parent that handles them),
        // so a Button's onClick runs (if interactable), a Toggle flips, EventTrigger and pointer handlers get a PointerEventData;
        // an object of the world (see WorldCollider) is pressed with the mouse meanwhile, and a ray hits its collider.
        // NAME#N taps the N-th of the objects so called (clones of one prefab side by side), in the order FindActive gives.
        public static bool Tap(string name)
        {
            var target = Numbered(name);
            if (target == null) { Debug.LogWarning("tap: no active object named " + name); return false; }
            return Tap(target);
        }
        public static bool Tap(GameObject target) => Tap(target, 0);

        // A press held for FRAMES frames before it is let go (a long press), then taken as a tap.
        public static bool Hold(string name, int frames)
        {
            var target = Numbered(name);
            if (target == null) { Debug.LogWarning("hold: no active object named " + name); return false; }
            return Tap(target, frames);
        }

        static GameObject Numbered(string name)
        {
            var index = 1;
            var numbered = System.Text.RegularExpressions.Regex.Match(name, "^(.+)#([0-9]+)$");
            if (numbered.Success) (name, index) = (numbered.Groups[1].Value, int.Parse(numbered.Groups[2].Value));
            return FindActive(name).Skip(index - 1).FirstOrDefault();
        }

        static bool Tap(GameObject target, int holdFrames)
        {
            var es = EventSystem.current;
            var rt = target.transform as RectTransform;
            var pos = rt != null ? (Vector2)rt.position + new Vector2(Screen.width / 2f, Screen.height / 2f) : Vector2.zero;
            var data = new PointerEventData(es)
            {
                position = pos, pressPosition = pos, button = PointerEventData.InputButton.Left, clickCount = 1, clickTime = Time.unscaledTime,
                eligibleForClick = true, pointerId = -1,
            };
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target, screenPosition = pos };
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            data.pointerEnter = target;
            data.rawPointerPress = target;
            var world = WorldCollider(target);
            if (world != null)
            {
                Physics.pressed = world;
                Input.pressed = true;
                Input.pressFrame = Time.frameCount + 1;
            }
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerEnterHandler);
            var down = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            data.pointerPress = down ?? clickHandler;
            var frames = holdFrames > 0 ? holdFrames : world != null ? WorldTapFrames : 0;
            if (frames > 0) EngineLoop.RunFrames(frames);
            if (world != null)
            {
                Input.pressed = false;
                Input.releaseFrame = Time.frameCount + 1;
            }
            var up = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            bool clicked = clickHandler != null && ExecuteEvents.Execute(clickHandler, data, ExecuteEvents.pointerClickHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerExitHandler);
            if (world != null)
            {
                EngineLoop.RunFrames(1);
                Physics.pressed = null;
            }
            return clicked || down != null || up != null || world != null;
        }

        // An object of the world, pressed with the mouse for a few frames (a tap) or FRAMES frames (a hold): one with a
        // collider, or one that shows no UI graphic and that no UI handler answers for (a blank one carries a collider).
        const int WorldTapFrames = 5;
        static Collider WorldCollider(GameObject target)
        {
            var collider = target.GetComponents<Collider>().FirstOrDefault();
            if (collider != null || target.GetComponents<Graphic>().Length > 0) return collider;
            var handled = ExecuteEvents.GetEventHandler<IPointerDownHandler>(target) ?? ExecuteEvents.GetEventHandler<IPointerUpHandler>(target)
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            return handled == null ? target.GetComponent<Collider>() : null;
        }

        // Typing TEXT into the active InputField NAME (each character through onValidateInput, then onEndEdit);
        // a number typed on a Slider is where the hand drags it to (its value, with onValueChanged).
        public static bool Type(string name, string text)
        {
            foreach (var g in FindActive(name))
            {
                var slider = g.GetComponents<Slider>().FirstOrDefault();
                if (slider != null && float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value))
                {
                    if (slider.IsInteractable()) slider.value = value;
                    return true;
                }
                var field = g.GetComponent<InputField>() ?? g.GetComponentInChildren<InputField>();
                if (field != null) { field.TypeText(text); return true; }
                var other = g.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetProperty("text")?.CanWrite == true);
                if (other != null) { other.GetType().GetProperty("text").SetValue(other, text); return true; }
            }
            Debug.LogWarning("type: no active input field named " + name);
            return false;
        }

        // The active hierarchy, one object a line, indented, with each Text's text and each Button/Toggle state.
        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (var r in World.Roots()) DumpNode(r, 0, sb);
            return sb.ToString();
        }
        static void DumpNode(GameObject g, int depth, StringBuilder sb)
        {
            if (!g.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(g.name);
            foreach (var c in g.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text t: sb.Append(" [Text \"").Append((t.text ?? "").Replace("\n", "\\n")).Append("\"]"); break;
                    case Button b: sb.Append(b.IsInteractable() ? " [Button]" : " [Button disabled]"); break;
                    case Toggle tg: sb.Append(tg.isOn ? " [Toggle on]" : " [Toggle off]"); break;
                    case InputField f: sb.Append(" [InputField \"").Append(f.text).Append("\"]"); break;
                }
            }
            sb.Append('\n');
            foreach (var c in g.transform.children.ToArray()) DumpNode(c.gameObject, depth + 1, sb);
        }
    }
}
