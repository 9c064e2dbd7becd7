// Helper of the library stand-ins (ads, web-request results): a hidden engine object, kept across
// scenes, whose coroutines carry work that a real library would finish on a later frame.
using System;
using System.Collections;
using UnityEngine;

namespace StubSupport
{
    internal class StubRunner : MonoBehaviour
    {
        private static StubRunner instance;

        internal static StubRunner Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("~StubRunner");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<StubRunner>();
                }
                return instance;
            }
        }

        /// <summary>Runs the action on the next frame of the engine loop.</summary>
        internal static void NextFrame(Action action)
        {
            Instance.StartCoroutine(Later(action));
        }

        private static IEnumerator Later(Action action)
        {
            yield return null;
            action();
        }
    }
}
