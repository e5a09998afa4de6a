// Stand-ins for UnityEngine.SceneManagement (scenes that the host registers), UnityEngine.Analytics
// (events go to standard error), UnityEngine.SocialPlatforms.Impl (imported only), DOTween (DG.Tweening:
// a move goes straight to its target) and the Dynamic Fog & Mist asset's FOG_TYPE enum.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; public int buildIndex; }

    public static class SceneManager
    {
        // Build index -> (name, builder that creates the scene's objects).
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int active = -1, pending = -1;
        static AsyncOperation op;
        public static Scene GetActiveScene() => new Scene { name = active < 0 ? "" : scenes[active].name, buildIndex = active };
        public static void LoadScene(int index) => LoadSceneAsync(index);
        public static void LoadScene(string name) => LoadSceneAsync(name);
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(scenes.FindIndex(s => s.name == name));
        public static AsyncOperation LoadSceneAsync(int index)
        {
            if (index < 0 || index >= scenes.Count) throw new ArgumentException("Scene not in build: " + index);
            pending = index;
            return op = new AsyncOperation();
        }

        // At the end of the frame: the old scene's objects go (static fields stay), the new scene's wake up.
        internal static void Finish()
        {
            if (pending < 0) return;
            int i = pending; pending = -1;
            foreach (var r in Engine.roots.ToList()) Engine.Kill(r);
            Engine.roots.Clear(); Engine.invokes.Clear(); Engine.coroutines.Clear(); Engine.toStart.Clear();
            active = i;
            Engine.live = false; Engine.building = true;
            try { scenes[i].build(); }
            finally { Engine.live = true; Engine.building = false; }
            foreach (var r in Engine.roots.ToList()) if (r.active) Engine.Propagate(r, true);
            Engine.RunStarts();
            op.isDone = true;
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string name, IDictionary<string, object> data)
        {
            Console.Error.WriteLine("Analytics " + name + ": " + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.SocialPlatforms.Impl { }

namespace DG.Tweening
{
    public class Tweener { }
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform t, float to, float duration, bool snapping = false)
        { var p = t.localPosition; p.x = to; t.localPosition = p; return new Tweener(); }
        public static Tweener DOLocalMoveY(this Transform t, float to, float duration, bool snapping = false)
        { var p = t.localPosition; p.y = to; t.localPosition = p; return new Tweener(); }
    }
}

namespace DynamicFogAndMist
{
    public enum FOG_TYPE { DesktopFogPlusWithSkyHaze, MobileFogSimple, MobileFogBasic, MobileFogOrthogonal, DesktopFogPlusOrthogonal }
}
