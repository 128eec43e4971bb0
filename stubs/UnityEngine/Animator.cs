// Stand-in for Unity's UnityEngine.Animator (the engine can't be had here): parameters only, no clips.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, float> parameters;
        float enabledTime;

        // Made on first use, so copies of a prefab never share one.
        Dictionary<string, float> Parameters => parameters ?? (parameters = new Dictionary<string, float>());

        private void OnEnable()
        {
            enabledTime = Time.time;
        }

        public void SetBool(string name, bool value) => Parameters[name] = value ? 1f : 0f;

        public bool GetBool(string name) => GetFloat(name) != 0f;

        public float GetFloat(string name) => Parameters.TryGetValue(name, out var value) ? value : 0f;

        // One play of every state lasts a second.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = Time.time - enabledTime };
        }
    }
}
