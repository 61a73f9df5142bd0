/*
 * Starts a routine on a MonoBehaviour by wrapping it in a Task, which is passed to StartCoroutine
 * and so must itself be an IEnumerator. Ninja holds two distinct shared objects whose value is
 * their reference identity.
 */
using UnityEngine;
using System.Collections;

namespace CielaSpike
{
    public static class Ninja
    {
        public static readonly object JumpToUnity = new object();
        public static readonly object JumpBack = new object();
    }
    public static class ThreadNinjaMonoBehaviourExtensions
    {
        public static Coroutine StartCoroutineAsync (this MonoBehaviour behaviour, IEnumerator routine, out Task task)
        {
            task = new Task (routine);
            return behaviour.StartCoroutine (task);
        }

        /// <summary>
        /// Convenience overload for callers that do not need the Task; it forwards to the out
        /// overload and discards the wrapper.
        /// </summary>
        public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
        {
            Task task;
            return behaviour.StartCoroutineAsync (routine, out task);
        }
    }
}
