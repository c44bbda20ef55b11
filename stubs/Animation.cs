// Stand-in for UnityEngine's Animator and StateMachineBehaviour: parameters only; a parameter that changes
// value enters a state, which calls OnStateEnter of the behaviours the host gave the animator.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        internal readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object value) ? (int)value : 0;
        public void SetBool(string name, bool value) => Set(name, value, GetBool(name));
        public void SetInteger(string name, int value) => Set(name, value, GetInteger(name));

        private void Set(string name, object value, object old)
        {
            parameters[name] = value;
            if (!value.Equals(old))
            {
                foreach (StateMachineBehaviour behaviour in behaviours.ToArray())
                {
                    // Behaviours receive an empty AnimatorStateInfo and layer 0 in this stub,
                    // whereas Unity passes the entered state's info and its layer.
                    behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
                }
            }
        }
    }
}
