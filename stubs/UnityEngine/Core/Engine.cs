// Stand-in for the Unity engine's player loop: object registry, messages by name in Unity's order,
// activation, end-of-frame destruction, scene loading and the fixed-step frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly List<(Object obj, float time)> s_TimedDestroys = new List<(Object, float)>();
        private static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        private static readonly List<GameObject> s_Deferred = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static int s_DeferDepth;
        private static int s_Order;

        // Seconds a frame lasts, unscaled.
        internal const float FrameStep = 1f / 60f;

        internal static int FrameCount;
        internal static bool QuitRequested;

        // Exceptions thrown by scripts: logged and kept, the frame goes on (as in Unity).
        internal static readonly List<Exception> Exceptions = new List<Exception>();

        internal static event Action BeforeUpdate;
        internal static event Action AfterUpdate;

        internal static int Register(GameObject go)
        {
            s_Objects.Add(go);
            go.m_Scene = SceneManager.GetActiveScene();
            return s_Order++;
        }

        internal static IEnumerable<GameObject> LiveObjects() => s_Objects.Where(go => !go.m_Destroyed && !go.IsAsset).ToArray();

        internal static void Created(GameObject go)
        {
            if (s_DeferDepth > 0) s_Deferred.Add(go);
            else if (go.activeInHierarchy && !go.IsAsset) Activate(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            GameObject go = c.gameObject;
            if (s_DeferDepth > 0 && s_Deferred.Contains(go)) return;
            if (go.activeInHierarchy && !go.IsAsset) WakeUp(mb);
        }

        private sealed class DeferScope : IDisposable
        {
            public void Dispose()
            {
                if (--s_DeferDepth > 0) return;
                GameObject[] created = s_Deferred.ToArray();
                var waiting = new HashSet<GameObject>(created);
                s_Deferred.Clear();
                foreach (GameObject go in created) Cloner.FillDefaults(go);
                foreach (GameObject go in created)
                    if ((go.transform.parent == null || !waiting.Contains(go.transform.parent.gameObject)) && go.activeInHierarchy && !go.IsAsset)
                        Activate(go);
            }
        }

        // While a scope is open, new objects wait for Awake/OnEnable until it closes, as a scene's or prefab's
        // objects are all wired before the engine wakes them.
        internal static IDisposable Deferred()
        {
            s_DeferDepth++;
            return new DeferScope();
        }

        // Marks a root object as an asset (a prefab): never woken, never found, never unloaded.
        internal static T MakeAsset<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null)
            {
                Cloner.FillDefaults(obj);
                return obj;
            }
            go.m_IsAsset = true;
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) Cloner.FillDefaults(t.gameObject);
            return obj;
        }

        internal static void Activate(GameObject go)
        {
            if (go.IsAsset || (s_DeferDepth > 0 && s_Deferred.Contains(go))) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && go.activeInHierarchy && !mb.m_Destroyed) WakeUp(mb);
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        private static void WakeUp(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.m_OnEnableCalled && mb.gameObject.activeInHierarchy && !mb.m_Destroyed)
            {
                mb.m_OnEnableCalled = true;
                Send(mb, "OnEnable");
                if (!mb.m_Started && !s_PendingStart.Contains(mb)) s_PendingStart.Add(mb);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                Coroutines.StopAll(mb);
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Send(mb, "OnDisable");
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.activeInHierarchy || mb.gameObject.IsAsset || s_Deferred.Contains(mb.gameObject)) return;
            if (mb.enabled) WakeUp(mb);
            else if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void MarkForDestroy(Object obj)
        {
            if (obj.m_PendingDestroy) return;
            obj.m_PendingDestroy = true;
            s_DestroyQueue.Add(obj);
        }

        internal static void DestroyLater(Object obj, float time) => s_TimedDestroys.Add((obj, time));

        private static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    DestroyHierarchy(go);
                    go.transform.m_Parent?.m_Children.Remove(go.transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted.");
                    obj.m_PendingDestroy = false;
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) DestroyBehaviour(mb);
                    c.gameObject.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default:
                    // A ScriptableObject or other object outside a scene is only marked destroyed,
                    // with no message sent, whereas Unity also sends a ScriptableObject OnDisable
                    // and OnDestroy when it is destroyed.
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void DestroyHierarchy(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyHierarchy(child.gameObject);
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb) DestroyBehaviour(mb);
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        private static void DestroyBehaviour(MonoBehaviour mb)
        {
            Coroutines.StopAll(mb);
            if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Send(mb, "OnDisable");
            }
            if (mb.m_Awoken) Send(mb, "OnDestroy");
            s_PendingStart.Remove(mb);
        }

        internal static void UnloadScene(Scene scene)
        {
            // The scene argument is ignored: every live root object outside DontDestroyOnLoad is
            // destroyed at once, whichever scene it belongs to, unlike Unity's unloading of one
            // scene, which removes only that scene's objects.
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && !go.IsAsset && go.transform.parent == null && go.m_Scene != Scene.DontDestroyOnLoad)
                    DestroyNow(go);
        }

        internal static void SetRootIndex(GameObject go, int index)
        {
            s_Objects.Remove(go);
            s_Objects.Insert(Mathf.Clamp(index, 0, s_Objects.Count), go);
        }

        private static MethodInfo Find(Type type, string message)
        {
            if (s_Methods.TryGetValue((type, message), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && !m.IsGenericMethod);
                if (found != null) break;
            }
            s_Methods[(type, message)] = found;
            return found;
        }

        internal static bool Has(MonoBehaviour mb, string message) => Find(mb.GetType(), message) != null;

        // Calls a message method by name; an IEnumerator result runs as a coroutine, as Unity does for Start.
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), message);
            if (m == null) return;
            try
            {
                object[] callArgs = m.GetParameters().Length == 0 ? null : args;
                object result = m.Invoke(mb, callArgs);
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");
        }

        private static IEnumerable<MonoBehaviour> Running(string message)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.IsAsset || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Started && mb.enabled && !mb.m_Destroyed && go.activeInHierarchy && Has(mb, message))
                        yield return mb;
            }
        }

        private static void RunStarts()
        {
            while (true)
            {
                MonoBehaviour[] ready = s_PendingStart.Where(mb => !mb.m_Destroyed && mb.isActiveAndEnabled && !PendingDestroy(mb)).ToArray();
                if (ready.Length == 0) return;
                foreach (MonoBehaviour mb in ready)
                {
                    s_PendingStart.Remove(mb);
                    if (mb.m_Started || mb.m_Destroyed || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            }
        }

        // Destroyed this frame (itself or its object, or a parent): Unity never starts it.
        private static bool PendingDestroy(MonoBehaviour mb)
        {
            if (mb.m_PendingDestroy) return true;
            for (Transform t = mb.transform; t != null; t = t.parent)
                if (t.gameObject.m_PendingDestroy) return true;
            return false;
        }

        // One frame of the player loop.
        internal static void Step()
        {
            FrameCount++;
            Time.Advance(FrameStep);
            Input.BeginFrame();
            BeforeUpdate?.Invoke();
            RunStarts();
            // FixedUpdate and the 2D physics step run exactly once per frame with the frame's
            // delta here, whereas Unity runs them as many times as whole steps of
            // Time.fixedDeltaTime fit into the elapsed time, which can be zero or several per
            // frame.
            foreach (MonoBehaviour mb in Running("FixedUpdate")) Send(mb, "FixedUpdate");
            Physics2D.Simulate(Time.deltaTime);
            RunStarts();
            foreach (MonoBehaviour mb in Running("Update")) Send(mb, "Update");
            Coroutines.Resume();
            AfterUpdate?.Invoke();
            foreach (MonoBehaviour mb in Running("LateUpdate")) Send(mb, "LateUpdate");
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            foreach (var timed in s_TimedDestroys.Where(d => d.time <= Time.time).ToArray())
            {
                s_TimedDestroys.Remove(timed);
                MarkForDestroy(timed.obj);
            }
            while (s_DestroyQueue.Count > 0)
            {
                Object[] queue = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object obj in queue) DestroyNow(obj);
            }
            if (SceneManager.s_Pending != null)
            {
                string next = SceneManager.s_Pending;
                SceneManager.s_Pending = null;
                SceneManager.LoadNow(next);
                EndOfFrame();
            }
        }

        // Sends a message to every live, active behaviour that has it (OnApplicationFocus and the like).
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.IsAsset || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.enabled && !mb.m_Destroyed) Send(mb, message, args);
            }
        }

        // Forgets every object, scene and engine state: a fresh engine, as a new process would have.
        internal static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_DestroyQueue.Clear();
            s_TimedDestroys.Clear();
            s_PendingStart.Clear();
            s_Deferred.Clear();
            s_DeferDepth = 0;
            FrameCount = 0;
            QuitRequested = false;
            Exceptions.Clear();
            Coroutines.Clear();
            InputSystem.InputActionManager.Clear();
            Time.Reset();
            Random.InitState(0);
            Input.Reset();
            PlayerPrefs.Reload();
            Resources.Clear();
            Physics2D.Clear();
            DG.Tweening.Core.TweenManager.Clear();
            SceneManager.Reset();
            EventSystems.Pointer.Reset();
            Lean.Localization.LeanLocalization.Clear();
            Steamworks.Callback<Steamworks.GameOverlayActivated_t>.Clear();
            Steamworks.SteamUserStats.Reload();
        }
    }
}
