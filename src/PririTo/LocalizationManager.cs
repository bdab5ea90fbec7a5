using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Diagnostics;
using DG.Tweening;

#if UNITY_EDITOR
using UnityEditor;
#endif

using Debug = UnityEngine.Debug;

namespace PririTo
{
    public class LocalizationManager : ILocalizationManager
    {
        private IAssetManager assetMgr;
        private Dictionary<SystemLanguage, SystemLanguage> defaultLanguages = new Dictionary<SystemLanguage, SystemLanguage>();
        private Dictionary<string, string> languageDic = new Dictionary<string, string>();
        private Dictionary<SystemLanguage, string> languageFileDic = new Dictionary<SystemLanguage, string>();
        private Font font;
        private eUIType uiType;
        private SystemLanguage finalDefaultLange = SystemLanguage.English;

        public LocalizationManager(IAssetManager _assetMgr, eUIType _uiType)
        {
            assetMgr = _assetMgr;
            uiType = _uiType;
            InitlanguageFileDic();
        }

        private void InitlanguageFileDic()
        {
            languageFileDic.Add(SystemLanguage.English, "en");
            languageFileDic.Add(SystemLanguage.German, "de");
            languageFileDic.Add(SystemLanguage.Spanish, "es");
            languageFileDic.Add(SystemLanguage.French, "fr");
            languageFileDic.Add(SystemLanguage.Italian, "it");
            languageFileDic.Add(SystemLanguage.Japanese, "ja");
            languageFileDic.Add(SystemLanguage.Korean, "ko");
            languageFileDic.Add(SystemLanguage.Portuguese, "pt");
            languageFileDic.Add(SystemLanguage.Russian, "ru");
            languageFileDic.Add(SystemLanguage.ChineseSimplified, "zh");
            languageFileDic.Add(SystemLanguage.ChineseTraditional, "zh-HK");

        }

        private string GetFileByLang(SystemLanguage lang)
        {
            if (languageFileDic.ContainsKey(lang))
            {
                return languageFileDic[lang];
            }
            return "";
        }

        private void InitDefault()
        {
            defaultLanguages.Add(SystemLanguage.Chinese, SystemLanguage.ChineseTraditional);
            defaultLanguages.Add(SystemLanguage.ChineseTraditional, SystemLanguage.English);
            finalDefaultLange = SystemLanguage.ChineseSimplified;
        }

        public void Init()
        {
            InitDefault();
            InitDic(GetFinalLang(SystemLanguage.ChineseSimplified));
        }

        public SystemLanguage GetFinalLang(SystemLanguage langType)
        {
            if (assetMgr.IsExsit<TextAsset>(eAssetType.Localization, GetFileByLang(langType)))
            {
                return langType;
            }
            else
            {
                foreach (var item in defaultLanguages)
                {
                    if (langType == item.Key)
                    {
                        return GetFinalLang(item.Value);
                    }
                }
                return finalDefaultLange;
            }
        }

        public bool CanSkip()
        {
            return false;
        }

        public Dictionary<string, string> GetCurDic()
        {
            return languageDic;
        }

        public string GetStr(string key)
        {
            return languageDic[key];
        }

        public Font GetFont()
        {
            return font;
        }

        private void InitDic(SystemLanguage langType)
        {
            TextAsset ta = assetMgr.LoadFromResource<TextAsset>(eAssetType.Localization, GetFileByLang(langType));
            if (ta != null)
            {
                string[] lines = ta.text.Split(new char[] { '\n' });
                foreach (string line in lines)
                {
                    string l = line;
                    if (l != null && !string.IsNullOrEmpty(l))
                    {
                        string pattern = "\\s*#tb=s[0-9]+";
                        Regex r = new Regex(pattern);
                        if (r.IsMatch(l))
                        {
                            l = r.Replace(l, "");
                        }
                        string[] s = l.Split(new char[] { '=' }, 2);
                        if (s.Length < 2)
                        {
                            continue;
                        }
                        s[1] = s[1].Replace(@"\n", "\n");

                        languageDic.Add(s[0], s[1]);
                    }
                }
            }
        }

        public bool IsInited()
        {
            return assetMgr.IsInited();
        }

        public void Dispose()
        {
        }
    }
}
