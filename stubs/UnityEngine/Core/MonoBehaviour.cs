// Stand-in for the Unity engine: MonoBehaviour (not the real engine).
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines and Invoke run on EngineLoop. Unlike Unity, there is no InvokeRepeating, no
    /// CancelInvoke(string), and no StopCoroutine that takes a name or a Coroutine.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartRoutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = EngineLoop.Message(this, methodName) as IEnumerator;
            if (routine != null) return StartCoroutine(routine);
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopRoutines(c => ReferenceEquals(c.owner, this) && c.root == routine); }

        public void StopAllCoroutines() { EngineLoop.StopRoutines(c => ReferenceEquals(c.owner, this)); }

        public void Invoke(string methodName, float time) { EngineLoop.Invoke(this, methodName, time); }

        public void CancelInvoke() { EngineLoop.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }

        public static void print(object message) { Debug.Log(message); }
    }
}
