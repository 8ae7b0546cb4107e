// Stand-in for Unity's Behaviour and MonoBehaviour: enabling, coroutines and Invoke, written for
// this project; the frame loop that drives them is in Engine.cs.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;
        internal bool awoken, live, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (value) Engine.Wake(this);
                else Engine.Sleep(this, false);
            }
        }

        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;

        /// <summary>The engine's own work for this component, once a frame after the scripts.</summary>
        internal virtual void Tick() { }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now and the rest on later frames.</summary>
        public void StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        /// <summary>Starts the routine that this script's method of that name returns.</summary>
        public void StartCoroutine(string methodName) => StartCoroutine(
            (IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null), methodName);

        void StartCoroutine(IEnumerator routine, string methodName)
        {
            var started = new Engine.Routine { owner = this, steps = routine, method = methodName };
            if (Engine.Advance(started)) Engine.routines.Add(started);
        }

        /// <summary>Stops this script's routines that were started by that method name.</summary>
        public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.method == methodName);

        public bool IsInvoking(string methodName) => Engine.invokes.Exists(r => r.owner == this && r.method == methodName);

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add(new Engine.Routine { owner = this, method = methodName, at = Engine.time + time });
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
