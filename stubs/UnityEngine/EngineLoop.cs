// Stand-in for the Unity engine's frame loop and Time, not the engine itself. The host (the
// example or a test) steps the loop as the engine would run its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FixedStep = 0.02f;
        // Float time sums drift, so a wait counts as due this close to its end.
        const double Tolerance = 1e-5;

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
        static int frame;
        static double now;

        /// <summary>
        /// Runs fixed steps of 0.02 seconds for the given time.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FixedStep); i > 0; i--)
            {
                Step(FixedStep);
            }
        }

        /// <summary>
        /// One frame: Start once for behaviours not yet started, then FixedUpdate, Update, the
        /// coroutines that are due and LateUpdate, each on the enabled behaviours of active
        /// GameObjects; then the destroys that are due.
        /// </summary>
        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            Time.time = (float)now;
            Each("Start");
            Each("FixedUpdate");
            Each("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutines.Contains(coroutine))
                {
                    continue;
                }
                // A coroutine goes on while its behaviour is disabled, but ends with its GameObject.
                if (coroutine.owner.IsDestroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.frame < frame && now + Tolerance >= coroutine.resumeAt)
                {
                    Advance(coroutine);
                }
            }
            Each("LateUpdate");
            foreach (var destroy in destroys.ToArray())
            {
                if (now + Tolerance >= destroy.at)
                {
                    destroys.Remove(destroy);
                    if (destroy.target is GameObject gameObject)
                    {
                        gameObject.MarkDestroyed();
                    }
                    else
                    {
                        destroy.target.destroyed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Forgets every object, coroutine and setting, as a fresh start of the engine.
        /// </summary>
        public static void Reset()
        {
            behaviours.Clear();
            coroutines.Clear();
            destroys.Clear();
            frame = 0;
            now = 0;
            Time.time = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            PlayerPrefs.DeleteAll();
            Input.Reset();
            Application.isMobilePlatform = false;
            SceneManager.LoadScene(string.Empty);
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
        }

        internal static void Destroy(Object target, float t)
        {
            destroys.Add((target, now + t));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            coroutines.RemoveAll(which);
        }

        // Runs the routine to its next yield: null resumes next step, WaitForSeconds after that
        // much scaled time.
        static void Advance(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.frame = frame;
            coroutine.resumeAt = now + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        // Lifecycle methods are private and found by name, as the engine does. Start runs only on
        // behaviours not yet started, the others only on started ones.
        static void Each(string method)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.IsDestroyed || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy || behaviour.started != (method != "Start"))
                {
                    continue;
                }
                behaviour.started = true;
                behaviour.GetType().GetMethod(method, Object.Members, null, Type.EmptyTypes, null)?
                    .Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
