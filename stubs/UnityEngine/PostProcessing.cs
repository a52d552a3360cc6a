// Stand-in for the post-processing package's profile and effect settings, written for this project
// (not the maker's code); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessProfile
    {
        readonly Dictionary<Type, PostProcessEffectSettings> settings = new Dictionary<Type, PostProcessEffectSettings>();

        public T GetSetting<T>() where T : PostProcessEffectSettings, new()
        {
            if (!settings.TryGetValue(typeof(T), out PostProcessEffectSettings s))
            {
                settings[typeof(T)] = s = new T();
            }
            return (T)s;
        }
    }

    public class BoolParameter
    {
        public bool value = true;
    }

    public class PostProcessEffectSettings
    {
        public BoolParameter enabled = new BoolParameter();
    }

    public class AmbientOcclusion : PostProcessEffectSettings
    {
    }

    public class MotionBlur : PostProcessEffectSettings
    {
    }

    public class ColorGrading : PostProcessEffectSettings
    {
    }
}
