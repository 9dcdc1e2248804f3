// Stand-in for the Unity engine's Animator: a plain state machine read from a controller file, no animation.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    /// <summary>
    /// A script on an animator state (or on a sub-state machine, where it hears every state inside
    /// it and the machine's own enter and exit).
    /// </summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
        }

        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash)
        {
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        /// <summary>
        /// The time argument is dropped. This struct keeps only the state name and has none of the
        /// normalizedTime, length or hash values that Unity's AnimatorStateInfo gives.
        /// </summary>
        internal AnimatorStateInfo(string name, float time)
        {
            _name = name;
        }

        public bool IsName(string name)
        {
            // Only the bare state name, or that name after "Base Layer.", matches here. Unity also
            // matches the state's full path, so a path through a sub-state machine or through a
            // layer of another name never matches in this stub.
            return name == _name || name == "Base Layer." + _name;
        }
    }

    /// <summary>
    /// A controller file (JSON): "parameters" (initial bools and numbers), "default" (the first
    /// state), "states" (name → {"behaviours": [type names], "machine": sub-machine name}),
    /// "machines" (name → [type names]) and "transitions" ([{"from": state or "Any", "to", "when":
    /// conditions, "exitTime": seconds in the state}]). A condition is "Name" (trigger set or bool
    /// true), "!Name", or "Name&gt;1", "Name&lt;1", "Name==1", "Name!=1".
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal JObject Parameters = new JObject();
        internal string DefaultState;
        internal readonly Dictionary<string, string[]> StateBehaviours = new Dictionary<string, string[]>();
        internal readonly Dictionary<string, string> StateMachineOf = new Dictionary<string, string>();
        internal readonly Dictionary<string, string[]> MachineBehaviours = new Dictionary<string, string[]>();
        internal readonly List<Transition> Transitions = new List<Transition>();

        internal class Transition
        {
            public string From;
            public string To;
            public string[] When;
            public float ExitTime;
        }

        internal static RuntimeAnimatorController Parse(string name, string json)
        {
            JObject root = JObject.Parse(json);
            RuntimeAnimatorController controller = new RuntimeAnimatorController { name = name };
            controller.Parameters = (JObject)root["parameters"] ?? new JObject();
            controller.DefaultState = (string)root["default"];
            foreach (JProperty state in ((JObject)root["states"] ?? new JObject()).Properties())
            {
                controller.StateBehaviours[state.Name] = (state.Value["behaviours"] ?? new JArray()).ToObject<string[]>();
                if (state.Value["machine"] != null)
                {
                    controller.StateMachineOf[state.Name] = (string)state.Value["machine"];
                }
            }
            foreach (JProperty machine in ((JObject)root["machines"] ?? new JObject()).Properties())
            {
                controller.MachineBehaviours[machine.Name] = machine.Value.ToObject<string[]>();
            }
            foreach (JToken t in (JArray)root["transitions"] ?? new JArray())
            {
                controller.Transitions.Add(new Transition
                {
                    From = (string)t["from"],
                    To = (string)t["to"],
                    When = (t["when"] ?? new JArray()).ToObject<string[]>(),
                    ExitTime = (float?)t["exitTime"] ?? 0f
                });
            }
            return controller;
        }
    }

    /// <summary>
    /// Holds the parameters the game sets and moves between the controller's states once a frame,
    /// calling the state behaviours' enter, update and exit.
    /// </summary>
    public class Animator : Behaviour
    {
        private RuntimeAnimatorController _controller;
        private readonly Dictionary<string, float> _numbers = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private readonly HashSet<string> _triggers = new HashSet<string>();
        private readonly Dictionary<string, List<StateMachineBehaviour>> _stateBehaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        private readonly Dictionary<string, List<StateMachineBehaviour>> _machineBehaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        private string _state;
        private float _stateTime;

        public float speed = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return hash;
            }
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set
            {
                DestroyBehaviours();
                _controller = value;
                _state = null;
                _numbers.Clear();
                _bools.Clear();
                _triggers.Clear();
                _stateBehaviours.Clear();
                _machineBehaviours.Clear();
                if (_controller == null)
                {
                    return;
                }
                foreach (JProperty p in _controller.Parameters.Properties())
                {
                    if (p.Value.Type == JTokenType.Boolean)
                    {
                        _bools[p.Name] = (bool)p.Value;
                    }
                    else
                    {
                        _numbers[p.Name] = (float)p.Value;
                    }
                }
                foreach (KeyValuePair<string, string[]> state in _controller.StateBehaviours)
                {
                    _stateBehaviours[state.Key] = state.Value.Select(Create).ToList();
                }
                foreach (KeyValuePair<string, string[]> machine in _controller.MachineBehaviours)
                {
                    _machineBehaviours[machine.Key] = machine.Value.Select(Create).ToList();
                }
            }
        }

        private static StateMachineBehaviour Create(string typeName)
        {
            return (StateMachineBehaviour)Activator.CreateInstance(Resources.FindType(typeName), true);
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            return _stateBehaviours.Values.Concat(_machineBehaviours.Values).SelectMany(l => l).OfType<T>().ToArray();
        }

        /// <summary>
        /// These setters store any name, even one the controller's parameters lack, and the getters
        /// read it back. Unity warns that such a parameter does not exist and keeps nothing.
        /// Integers and floats also share one store here, so a value set with SetInteger reads back
        /// through GetFloat.
        /// </summary>
        public void SetTrigger(string name) { _triggers.Add(name); }
        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { bool v; return _bools.TryGetValue(name, out v) && v; }
        public void SetInteger(string name, int value) { _numbers[name] = value; }
        public int GetInteger(string name) { return (int)GetFloat(name); }
        public void SetFloat(string name, float value) { _numbers[name] = value; }
        public float GetFloat(string name) { float v; return _numbers.TryGetValue(name, out v) ? v : 0f; }

        /// <summary>
        /// The layer index is ignored because this stub runs a single layer, whereas Unity returns
        /// the state of the layer asked for.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(_state, _stateTime);
        }

        internal override void EngineUpdate()
        {
            if (_controller == null)
            {
                return;
            }
            if (_state == null && _controller.DefaultState != null)
            {
                Enter(_controller.DefaultState);
            }
            _stateTime += Time.deltaTime * speed;
            // Each transition switches state at once with no blend. In Unity a transition has a
            // duration during which both states play.
            for (int step = 0; step < 8 && _state != null; step++)
            {
                RuntimeAnimatorController.Transition next = _controller.Transitions.FirstOrDefault(IsReady);
                if (next == null)
                {
                    break;
                }
                foreach (string condition in next.When)
                {
                    _triggers.Remove(condition.TrimStart('!'));
                }
                Enter(next.To);
            }
            if (_state != null)
            {
                AnimatorStateInfo info = new AnimatorStateInfo(_state, _stateTime);
                foreach (StateMachineBehaviour b in BehavioursOf(_state))
                {
                    b.OnStateUpdate(this, info, 0);
                }
            }
        }

        private bool IsReady(RuntimeAnimatorController.Transition t)
        {
            bool fromHere = t.From == _state || t.From == "Any";
            return fromHere && _stateTime >= t.ExitTime && t.When.All(Holds);
        }

        private bool Holds(string condition)
        {
            foreach (string op in new[] { "==", "!=", ">", "<" })
            {
                int at = condition.IndexOf(op, StringComparison.Ordinal);
                if (at > 0)
                {
                    float left = GetFloat(condition.Substring(0, at));
                    float right = float.Parse(condition.Substring(at + op.Length), CultureInfo.InvariantCulture);
                    switch (op)
                    {
                        case "==": return left == right;
                        case "!=": return left != right;
                        case ">": return left > right;
                        default: return left < right;
                    }
                }
            }
            if (condition.StartsWith("!"))
            {
                return !GetBool(condition.Substring(1));
            }
            return _triggers.Contains(condition) || GetBool(condition);
        }

        /// <summary>The state's behaviours, after those of the sub-state machine holding it (outer first).</summary>
        private IEnumerable<StateMachineBehaviour> BehavioursOf(string state)
        {
            List<StateMachineBehaviour> own;
            IEnumerable<StateMachineBehaviour> result = _stateBehaviours.TryGetValue(state, out own) ? own : Enumerable.Empty<StateMachineBehaviour>();
            string machine = MachineOf(state);
            List<StateMachineBehaviour> machineBehaviours;
            if (machine != null && _machineBehaviours.TryGetValue(machine, out machineBehaviours))
            {
                result = machineBehaviours.Concat(result);
            }
            return result.ToArray();
        }

        private string MachineOf(string state)
        {
            string machine;
            return state != null && _controller.StateMachineOf.TryGetValue(state, out machine) ? machine : null;
        }

        private void Enter(string next)
        {
            string previous = _state;
            string fromMachine = MachineOf(previous);
            string toMachine = MachineOf(next);
            if (previous != null)
            {
                AnimatorStateInfo exitInfo = new AnimatorStateInfo(previous, _stateTime);
                foreach (StateMachineBehaviour b in BehavioursOf(previous))
                {
                    EngineLoop.Guard(() => b.OnStateExit(this, exitInfo, 0));
                }
                if (fromMachine != null && fromMachine != toMachine && _machineBehaviours.ContainsKey(fromMachine))
                {
                    foreach (StateMachineBehaviour b in _machineBehaviours[fromMachine])
                    {
                        EngineLoop.Guard(() => b.OnStateMachineExit(this, StringToHash(fromMachine)));
                    }
                }
            }
            _state = next;
            _stateTime = 0f;
            if (toMachine != null && fromMachine != toMachine && _machineBehaviours.ContainsKey(toMachine))
            {
                foreach (StateMachineBehaviour b in _machineBehaviours[toMachine])
                {
                    EngineLoop.Guard(() => b.OnStateMachineEnter(this, StringToHash(toMachine)));
                }
            }
            AnimatorStateInfo info = new AnimatorStateInfo(next, 0f);
            foreach (StateMachineBehaviour b in BehavioursOf(next))
            {
                EngineLoop.Guard(() => b.OnStateEnter(this, info, 0));
            }
        }

        internal void DestroyBehaviours()
        {
            foreach (StateMachineBehaviour b in _stateBehaviours.Values.Concat(_machineBehaviours.Values).SelectMany(l => l))
            {
                Messages.Call(b, "OnDestroy");
                b._destroyed = true;
            }
        }
    }
}
