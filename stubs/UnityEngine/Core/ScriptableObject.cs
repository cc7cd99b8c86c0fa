// Stand-in for Unity's ScriptableObject (UnityEngine): a data object outside the scene; CreateInstance sends Awake and OnEnable.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            o.name = "";
            Messages.Call(o, "Awake");
            Messages.Call(o, "OnEnable");
            return o;
        }

        internal override void DestroyNow()
        {
            Messages.Call(this, "OnDisable");
            Messages.Call(this, "OnDestroy");
            destroyed = true;
        }
    }
}
