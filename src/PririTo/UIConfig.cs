/*
 * Looks up per-UI-type settings (in and out effects, a mask flag and the type) in a static
 * dictionary keyed by the UIObject subclass; GetUIConfig returns null for any type that has no
 * entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PririTo
{
    public class UIConfig
    {
        static Dictionary<Type, UIConfigData> m_uiConfigDict = new Dictionary<Type, UIConfigData>();

        public static UIConfigData GetUIConfig<T>() where T : UIObject
        {
            if (m_uiConfigDict.ContainsKey(typeof(T)))
            {
                return m_uiConfigDict[typeof(T)];
            }
            return null;
        }
    }

    public class UIConfigData
    {
        public UIConfigData(List<eUIEffect> inEff, List<eUIEffect> outEff, bool mask, Type type)
        {
            // AddRange copies the given effect lists into the object's own lists, and it throws if
            // either list is null.
            m_inEffects.AddRange(inEff);
            m_outEffects.AddRange(outEff);
            m_mask = mask;
            m_type = type;
        }
        public bool m_mask;
        public List<eUIEffect> m_inEffects = new List<eUIEffect>();
        public List<eUIEffect> m_outEffects = new List<eUIEffect>();
        public Type m_type;
    }
}
