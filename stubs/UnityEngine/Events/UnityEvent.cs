// Part of the stand-in for the Unity engine: UnityAction and UnityEvent (the listeners are kept in a list).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { if (call != null) listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        /// <summary>A click on the button: every listener runs, in the order added.</summary>
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}
