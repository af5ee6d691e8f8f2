// Stand-in for UnityEngine.AnimationCurve: linear between keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float pTime, float pValue) { time = pTime; value = pValue; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] pKeys) { keys = pKeys; }

        /// <summary>
        /// Joins keys with straight lines and ignores tangents; Unity's AnimationCurve evaluates a
        /// smooth curve through its keys.
        /// </summary>
        public float Evaluate(float pTime)
        {
            if (keys == null || keys.Length == 0) return 0;
            if (pTime <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (pTime <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (pTime - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
