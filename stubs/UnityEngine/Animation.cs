// Stand-in for Unity's Animator: keeps parameters and the current state; an animation event the host registers
// for a state is sent by method name to the Animator's object on the frame after Play(state), whatever the time scale.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        internal static List<(Animator anim, string state, int frame)> pending = new List<(Animator, string, int)>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<(string state, string method)> events = new List<(string, string)>();
        string state = "";

        public void AddEvent(string state, string method) { events.Add((state, method)); }

        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        public void Play(string stateName)
        {
            state = stateName;
            pending.Add((this, stateName, Time.frameCount));
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }

        internal static void FireEvents()
        {
            foreach (var p in pending.Where(p => p.frame < Time.frameCount).ToArray())
            {
                pending.Remove(p);
                if (!p.anim || !p.anim.gameObject.activeInHierarchy) continue;
                foreach (var e in p.anim.events.Where(e => e.state == p.state)) Engine.SendToObject(p.anim.gameObject, e.method);
            }
        }
    }
}
