// Stand-in only: drives the stand-in engine (frames, keys, pause, reset) for the host and the tests.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StubEngine
    {
        internal static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();
        internal static int FrameCount;

        // Lets other stand-ins clear their statics on ResetWorld.
        internal static event Action OnReset;

        public static void PressKey(KeyCode pKey) => _pressed.Add(pKey);

        // One frame: Start, Update, coroutines, LateUpdate, camera calls, then the queued destroys.
        public static void Step(float pSeconds)
        {
            FrameCount++;
            Time.unscaledDeltaTime = pSeconds;
            Time.deltaTime = pSeconds * Time.timeScale;
            Time._time += Time.deltaTime;
            Time._unscaledTime += pSeconds;
            _down.Clear();
            _down.UnionWith(_pressed);
            _pressed.Clear();
            SceneManager.FinishLoads();

            List<Behaviour> pending;
            while ((pending = World.Behaviours.FindAll(b => b._on && !b._started)).Count > 0)
            {
                foreach (Behaviour b in pending)
                {
                    if (!b._on || b._started) continue;
                    b._started = true;
                    if (World.Call(b, "Start") is System.Collections.IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
                }
            }
            // No FixedUpdate pass runs here; the engine calls FixedUpdate on its own fixed
            // timestep before Update.
            Each("Update");
            foreach (Coroutine c in World.Coroutines.ToArray())
            {
                if (!c._done && c._frame != FrameCount && c.Ready) c.Tick();
            }
            World.Coroutines.RemoveAll(c => c._done);
            Each("LateUpdate");
            foreach (Behaviour cam in World.Behaviours.ToArray())
            {
                if (cam is Camera && cam._on)
                {
                    foreach (Behaviour b in cam.GetComponents<Behaviour>())
                    {
                        if (b._on) { World.Call(b, "OnPreCull"); World.Call(b, "OnPreRender"); World.Call(b, "OnPostRender"); }
                    }
                }
            }
            // Queued destroys run after the camera calls here; the engine finishes them before
            // rendering.
            World.DestroyQueued();
            _down.Clear();
        }

        private static void Each(string pMethod)
        {
            foreach (Behaviour b in World.Behaviours.ToArray())
            {
                if (b._on && b._started) World.Call(b, pMethod);
            }
        }

        public static void SendApplicationPause(bool pPaused)
        {
            foreach (Behaviour b in World.Behaviours.ToArray())
            {
                if (b._awoken && b._go.activeInHierarchy) World.Call(b, "OnApplicationPause", pPaused);
            }
        }

        // Destroys every object and resets the engine's statics, then raises OnReset.
        public static void ResetWorld()
        {
            foreach (GameObject go in World.GameObjects.ToArray())
            {
                if (go.transform._parent == null) World.DestroyNow(go);
            }
            World.GameObjects.Clear();
            World.Behaviours.Clear();
            World.Coroutines.Clear();
            World.DestroyQueue.Clear();
            _pressed.Clear();
            _down.Clear();
            Time.Reset();
            Input.multiTouchEnabled = true;
            Application.Reset();
            PlayerPrefs.DeleteAll();
            RemoteSettings.Reset();
            SceneManager.Reset();
            Random.Reset();
            FrameCount = 0;
            OnReset?.Invoke();
        }
    }
}
