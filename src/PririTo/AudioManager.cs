/*
 * Plays looping music and short sounds from AudioClips that the asset manager loads synchronously
 * from Resources. Init creates a persistent listener object, "ear", and a persistent parent,
 * "soundRoot", when they are not already in the scene, and new sound objects are parented under
 * soundRoot. Music keeps one looping AudioSource per name in musicSources. Sounds are pooled per
 * name through PoolManager, up to MAX_SOUND_POOL_SIZE, and are throttled per name by SOUND_CD
 * using soundPlayTime. When autoDestroy is set, each sound is returned after its clip length. The
 * playSound switch gates both kinds of playback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PririTo
{
    public class AudioManager:IAudioManager, IMgr
    {
        /// <summary>
        /// Gates PlayMusic and PlaySound only, and StopMusic still works when it is false.
        /// </summary>
        public bool playSound=true;
        /// <summary>
        /// Minimum gap in seconds between two plays of the same sound name.
        /// </summary>
        public const float SOUND_CD=0.1f;
        public const int MAX_SOUND_POOL_SIZE=5;
        private GameObject ear;
        private GameObject soundRoot;
        /// <summary>
        /// Set to 1 or 0 from the saved settings, or to any value via SetVol. Only GetVol reads it
        /// back, and new sources use the caller's v instead.
        /// </summary>
        private float audioVol=1f;
        private IAssetManager assetMgr;
        private ISaveManager saveMgr; 

        /// <summary>
        /// Holds music sources, and also the most recently spawned source for each sound name, so
        /// StopMusic can stop either.
        /// </summary>
        private Dictionary<string, AudioSource> musicSources=new Dictionary<string, AudioSource>();
        
        /// <summary>
        /// Last Time.time at which each sound name started playing, used by IsSoundCDOK.
        /// </summary>
        Dictionary<string, float> soundPlayTime = new Dictionary<string, float>();

        public AudioManager(IAssetManager _assetMgr,ISaveManager _saveMgr)
        {
            assetMgr=_assetMgr;
            saveMgr=_saveMgr;
        }
            
        public void Init()
        {
            // ear and soundRoot are assigned only when this call creates them.
            if ( GameObject.Find("ear") == null)
            {
                ear = new GameObject("ear");
                ear.transform.position = Vector3.zero;
                ear.AddComponent<AudioListener>();
                ear.AddComponent<DontDestroyCom>();
            }
            if (GameObject.Find("soundRoot") == null)
            {
                soundRoot = new GameObject("soundRoot");
                soundRoot.transform.position = Vector3.zero;
                soundRoot.AddComponent<DontDestroyCom>();
            }
        }


        public bool CanSkip()
        {
            return false;
        }

        public bool IsInited()
        {
            return assetMgr.IsInited()&&saveMgr.IsInited();
        }

        public void Dispose()
        {
            UnityEngine.Object.Destroy(ear);
            UnityEngine.Object.Destroy(soundRoot);
        }
    
        void RefreshVol(){
            // Reloads the saved settings on every play call: sound on gives 1, and off gives 0.
            SettingInfo info=saveMgr.Load<SettingInfo>();
            audioVol=info.sound?1f:0f;

        }


        public void PlayMusic(string name, float v)
        {
            if(!playSound){return;}
            RefreshVol();
            AudioSource m_musicSource;
            
            // A name that is already playing is left alone and not restarted.
            if (!musicSources.ContainsKey(name))
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(soundRoot.transform, false);
                m_musicSource = go.AddComponent<AudioSource>();
                m_musicSource.Stop();
                // GetClip runs synchronously, so by the check below the source is already
                // registered if a clip was found.
                GetClip(name, (clip)=> {
                    m_musicSource.clip = clip;
                    m_musicSource.loop = GetIsLoop(name);
                    m_musicSource.volume = v;
                    m_musicSource.Play();
                    musicSources.Add(name, m_musicSource);
                });
                // No clip was found, so the callback never ran and the empty holder object is
                // destroyed.
                if (!musicSources.ContainsKey(name))
                {
                    UnityEngine.Object.Destroy(go);
                }
            
            } 
        }

        /// <summary>
        /// The callback runs only when the clip exists, and a missing clip produces no callback at
        /// all.
        /// </summary>
        void GetClip(string name,Action<AudioClip> cb){
            AudioClip clip = assetMgr.LoadFromResource<AudioClip>(eAssetType.Audio,name);
            if (clip != null && cb!=null) { cb(clip);}

        }

        bool GetIsLoop(string name){
            return true;
        }


        public void StopMusic(string name)
        {
            if(musicSources != null && musicSources.ContainsKey(name))
            {
                // The dictionary entry is removed even when its AudioSource was already destroyed
                // elsewhere.
                if (UnityUtils.NotNull(musicSources[name]))
                {
                    musicSources[name].Stop();
                    UnityEngine.Object.Destroy(musicSources[name].gameObject);
                }
                musicSources.Remove(name);
            }
        }
        public  void SetEnable(bool flag)
        {
            playSound = flag;
        }
        public  void PlaySound(string name, float v, bool autoDestroy = true)
        {
            if(!playSound) return;
            RefreshVol();
            // Cooldown check, for example: last play at 3.00s and a call at 3.05s gives 3.00 + 0.1
            // < 3.05, which is false, so the call is skipped. A call at 3.11s plays.
            if (!IsSoundCDOK(name)) return;
            // On the first play of a name, the new object becomes the pool template with room for
            // up to five copies.
            if(!PoolManager.inst.HasPool(name))
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(soundRoot.transform,false);
                AudioSource m_musicSource = go.AddComponent<AudioSource>();

                GetClip(name, clip =>
                {
                    m_musicSource.clip = clip;
                    go.SetActive(false);
                    PoolManager.inst.AddPool(name, m_musicSource.gameObject, MAX_SOUND_POOL_SIZE);
                    Transform soundObj = PoolManager.inst.Spawn(name);
                    
                    soundObj.name = name;
                    soundObj.gameObject.SetActive(true);
                    AudioSource source = soundObj.gameObject.GetComponent<AudioSource>();
                    source.volume=v;
                    if(musicSources.ContainsKey(name))
                        musicSources.Remove(name);
                    musicSources.Add(name, source);
                    // Any old AutoDestroyCom on the spawned object is removed before a fresh one,
                    // timed to the clip length, is optionally added.
                    if (soundObj.GetComponent<AutoDestroyCom>() != null)
                    {
                        UnityEngine.Object.DestroyImmediate(soundObj.GetComponent<AutoDestroyCom>());
                    }
                    if (autoDestroy)
                    {
                        var autoDestroyCom=(soundObj.gameObject).GetMissingComponent<AutoDestroyCom>();
                        autoDestroyCom.duration=clip.length;
                        autoDestroyCom.Reset();
                    }
                    soundObj.GetComponent<AudioSource>().Play();
                    // The cooldown clock starts only when a sound actually plays.
                    AddSoundPlayTime(name, Time.time);
                });
                // No clip was found, so no pool was created and the unused template is destroyed.
                if (!PoolManager.inst.HasPool(name))
                {
                    UnityEngine.Object.Destroy(go);
                }

            }

                
            else
            {
                // A pooled copy already has its clip, so later plays skip GetClip entirely.
                GameObject go=PoolManager.inst.Spawn(name).gameObject;
                go.transform.SetParent(soundRoot.transform);
                go.name = name;
                go.SetActive(true);
                go.GetComponent<AudioSource>().Play();
                go.GetComponent<AudioSource>().volume=v;
                AddSoundPlayTime(name, Time.time);
                if (autoDestroy)
                {
                    AutoDestroyCom autoDestroyCom=go.GetMissingComponent<AutoDestroyCom>();
                    autoDestroyCom.duration=go.GetComponent<AudioSource>().clip.length;
                    // Restarts the return timer to the full clip length for this reuse.
                    go.GetComponent<AutoDestroyCom>().Reset();
                }
            }
        }
        public  void AddSoundPlayTime(string s, float t)
        {
            if (soundPlayTime.ContainsKey(s))
            {
                soundPlayTime[s] = t;
            }
            else
                soundPlayTime.Add(s, t);
        }

        public  bool IsSoundCDOK(string s)
        {
            // A name that has never played passes. After that the name passes only once more than
            // SOUND_CD seconds have gone by.
            if (!soundPlayTime.ContainsKey(s) || soundPlayTime[s] + SOUND_CD < Time.time)
                return true;
            else
                return false;
        }
        public virtual void SetVol(float v){
            audioVol=v;
            // Overwrites the volume of every AudioSource in the scene at call time, including ones
            // this manager did not create.
            var sources=UnityEngine.Object.FindObjectsOfType<AudioSource>();
            foreach(var s in sources){
                s.volume=v;
            }

        }
        public float GetVol(){
            return audioVol;
        }
        
    }
}
