// Stand-in for Unity's Animator and its types (UnityEngine, AnimationModule): records parameters and the played state; plays nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => state != null && (name == state || name.EndsWith("." + state));
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, AnimatorControllerParameterType> types = new Dictionary<string, AnimatorControllerParameterType>();
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        [NonSerialized] AnimatorStateInfo current;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool isInitialized => true;
        public AnimatorControllerParameter[] parameters =>
            types.Select(p => new AnimatorControllerParameter { name = p.Key, type = p.Value }).ToArray();

        void Set(string name, AnimatorControllerParameterType type, float value) { types[name] = type; values[name] = value; }
        float Get(string name) => values.TryGetValue(name, out float v) ? v : 0f;

        public void SetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, 1f);
        public void ResetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, 0f);
        public void SetBool(string name, bool value) => Set(name, AnimatorControllerParameterType.Bool, value ? 1f : 0f);
        public bool GetBool(string name) => Get(name) != 0f;
        public void SetInteger(string name, int value) => Set(name, AnimatorControllerParameterType.Int, value);
        public void SetFloat(string name, float value) => Set(name, AnimatorControllerParameterType.Float, value);
        public float GetFloat(string name) => Get(name);

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            current = new AnimatorStateInfo { state = stateName, normalizedTime = normalizedTime };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => current;
    }
}
